/*
 * Recycles three map segments. Each call moves the current one ahead to nextMapIndex × 162.2 on z
 * (first 486.6), then cycles to the next segment.
 */
using UnityEngine;

public class MapManager : MonoBehaviour {
    #region PrivateFiels
    private int currentMap = 0;
    private int nextMapIndex = 3;
    [SerializeField]
    private Transform[] maps;
    #endregion

    public void ChangeNextMap() {        
        maps[currentMap].position = nextMapIndex * 162.2f * Vector3.forward;
        nextMapIndex++;
        currentMap++;
        currentMap %= 3;
    }
}
