/*
 * Flies a pooled missile straight ahead for 1.6 s, then deactivates it. Hitting an obstacle, a
 * solid DeadObj or a Giant triggers GameController's area explosion over a 6.5-unit sphere.
 */
using UnityEngine;

public class HomingMissile : MonoBehaviour {
    public LayerMask layers;
    private Transform tr;
    private float speed = 50f;
    private float lifeTime = 1.6f;
    private float timer;

    void Start() {
        // Missile3 (2) gives 80 units/s. Start runs once per object, while OnEnable resets the
        // timer on each reuse.
        speed = 50 + (int)GameData.missile * 15;
    }    

    private void OnEnable() {
        tr = transform;
        timer = 0f;
    }

    void Update() {
        timer += Time.deltaTime;
        if (timer > lifeTime) {
            gameObject.SetActive(false);
        }
        // Translate works in local space by default, so Vector3.forward moves along the missile's
        // own forward direction.
        tr.Translate(Vector3.forward * speed * Time.deltaTime);
    }

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Obs" || (other.tag == "DeadObj" && !other.isTrigger) || other.name.Contains("Giant")) {
            Collider[] hits = Physics.OverlapSphere(tr.position, 6.5f, layers.value);
            GameController.Instance.BombExplosionBlowAll(hits, tr.position);
            gameObject.SetActive(false);
        }
    }
}
