/*
 * Once enabled, the first camera rides just above and ahead of the car's pivot with the car's
 * rotation. After 1.5 s the second camera takes over, following 10 units ahead of the car in z
 * while its field of view eases toward 60.
 */
using UnityEngine;

public class CameraForDeath : MonoBehaviour {
	public Camera cam1;
	public Camera cam2;
	
	Transform target;
	Transform tr;
	
	private float timer;
	
	void OnEnable() {
		target        = GameController.selectedCarTransfrom;
		tr            = transform;
		cam1.enabled = true;
		
	}
	
	void Update ()
	{
		timer += Time.deltaTime;
		if(timer > 1.5f) {
			if(cam1.enabled) {
				cam1.enabled = false;
				cam2.enabled = true;
			}
			cam2.fieldOfView = Mathf.Lerp(cam2.fieldOfView, 60, Time.deltaTime);
		}
	}
			
	void LateUpdate ()
	{
		if(cam2.enabled) {
			Vector3 temp = tr.position;
			temp.z       = target.position.z + 10f;
			tr.position  = temp;
		}
		else {
			Vector3 temp             = target.position;
			temp.y                   = target.position.y + 0.417f;
			temp.z                   = target.position.z + 0.5f;
			cam1.transform.position = temp;
			cam1.transform.rotation = target.rotation;
		}
	}
}
