/*
 * Swaps the skinned mesh for one chosen by the camera's distance to this object's root.
 */
using UnityEngine;

public class LOD : MonoBehaviour {

    #region ExternalObjs
    public Transform transformCamera;
    public Mesh[] lodLevel;
    public float[] lodLevelDistance;
    #endregion

    #region PrivateFields
    private Transform tr;
    private SkinnedMeshRenderer skinMeshrender;
    private int currentLodIndex;
    #endregion

    private void Start() {
        tr = transform.root;
        skinMeshrender = GetComponent<SkinnedMeshRenderer>();
        // -1 forces a mesh assignment on the first LateUpdate.
        currentLodIndex = -1;
    }

    private void LateUpdate() {
        float dis = (transformCamera.position - tr.position).sqrMagnitude;
        int lodIndex = -1;

        // Takes the first threshold that covers the distance, comparing squares; beyond the last
        // threshold, the last mesh is used. With thresholds 10, 30 and 60, a distance of 20 picks
        // index 1 and 80 picks index 2.
        for (int i = 0; i < lodLevelDistance.Length; i++) {
            if (dis <= lodLevelDistance[i] * lodLevelDistance[i]) {
                lodIndex = i;
                break;
            }
            else {
                if (i == lodLevelDistance.Length - 1) {
                    lodIndex = lodLevelDistance.Length - 1;
                    break;
                }
            }
        }
        if (lodIndex != currentLodIndex) {
            currentLodIndex = lodIndex;
            skinMeshrender.sharedMesh = lodLevel[currentLodIndex];
        }

    }
}
