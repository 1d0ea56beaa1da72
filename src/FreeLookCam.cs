using UnityEngine;

/// <summary>
/// The shop's preview camera; it turns to look at the car or at the gun.
/// </summary>
public class FreeLookCam : MonoBehaviour {
	public Transform car;
	public Transform gun;

	public void changeTargetToCar() {
		transform.LookAt(car.position);
	}

	public void changeTargetToGun() {
		transform.LookAt(gun.position);
	}
}
