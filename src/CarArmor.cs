/*
 * Holds a per-car list of armor GameObjects set in the inspector.
 */
using UnityEngine;

public class CarArmor : MonoBehaviour
{
	public GameObject[] armors;
}
