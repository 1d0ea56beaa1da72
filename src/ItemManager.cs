/*
 * Shows one random item with a particle effect each time the object is enabled, and hides them all
 * on disable so every reuse starts clean.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour {
    #region External Objs
    public GameObject[] items;
    public GameObject par;
    #endregion
    #region PrivateFields
    private ParticleSystem eff;
    #endregion
    #region Unity Behaviour
    void Awake() {
        eff = par.GetComponent<ParticleSystem>();
    }
    private void OnEnable() {
        // Integer Range excludes the upper bound, so any index from 0 to Length - 1 can be picked.
        int selectedIndex = Random.Range(0, items.Length);
        for (int i = 0; i < items.Length; i++) {
            if (i == selectedIndex) {
                items[i].SetActive(true);
                break;
            }
        }        
        par.SetActive(true);
        eff.Play();
    }
    private void OnDisable() {        
        for (int i = 0; i < items.Length; i++) {
            items[i].SetActive(false);            
        }
        par.SetActive(false);
    }    
    #endregion
}
