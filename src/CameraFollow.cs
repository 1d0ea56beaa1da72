/*
 * Keeps the camera behind the selected car at a fixed height of 3.5, a z gap of distance, and an x
 * eased toward three quarters of the car's x. During the start scene the camera holds still until
 * the car pulls distance ahead, then shows the gameplay GUI. After that, distance eases down to
 * 3.3, and when head start is on it waits for a total score of 250 first. Static AddShake arms a
 * shake that LateUpdate decays.
 */
using System;
using UnityEngine;

public class CameraFollow : ExtendBehaviour {
	public float distance = 5f;
	
	public GameObject zombieStartScene;
	public static bool  flagStartScene;
	
	GameObject leftFire;
	GameObject rightFire;
	
	Transform target;
	
	public override void Awake ()
	{
		base.Awake ();
	}
	
	static float shake;
	static float shakeAmount;
	bool startShakeFlag;

	void Start () {
		target         = GameController.selectedCarTransfrom;
		flagStartScene = true;		
		shake          = 0;
		shakeAmount    = 0.35f;
		
		// Fire Left and Fire Right must be direct children of the car; they stay visible until
		// distance settles at 3.3.
		leftFire       = target.FindChild("Fire Left").gameObject;
		rightFire      = target.FindChild("Fire Right").gameObject;
		
		if(GameData.isHeadStartEnable) {
			zombieStartScene.SetActive(true);
			leftFire.SetActive(true);
			rightFire.SetActive(true);
		}
	}
	
	
	void LateUpdate () {
		if(Time.timeScale == 0) {
			return;
		}
		
		if(target.position.z >= 0) {
			zombieStartScene.SetActive(false);
		}
		
		if(flagStartScene) { // CAR START
			if(target.position.z >= transform.position.z + distance) {
				GameController.Instance.gamePlayGUI.SetActive(true);
				flagStartScene = false;
			}
			else {
				return;
			}
		}
		else { // DASH BOARD
			if(GameData.isHeadStartEnable) {
				if(CarStats.totalScore.Value >= 250 && distance > 3.3f) {
					// Lerp by deltaTime only nears 3.3 without reaching it, so the 3.32 check
					// snaps it; e.g. from 5 with a 0.02 s frame, distance becomes 5 - 1.7*0.02 =
					// 4.966.
					distance = Mathf.Lerp(distance, 3.3f, Time.deltaTime);
					if(distance <= 3.32f) {
						distance = 3.3f;
						leftFire.SetActive(false);
						rightFire.SetActive(false);
						GameData.isHeadStartEnable = false;
					}
				}
			}
			else {
				if(distance > 3.3f) {
					distance = Mathf.Lerp(distance, 3.3f, Time.deltaTime);
					if(distance <= 3.32f) {
						distance = 3.3f;
						leftFire.SetActive(false);
						rightFire.SetActive(false);
					}
				}
			}
		}
		
	
		Vector3 temp = transform.position;
				
		temp.z = target.position.z - distance;
		temp.x = Mathf.Lerp(temp.x, target.position.x * 0.75f, 3*Time.deltaTime);
	
		// AddShake sets shake to 1 and each frame subtracts deltaTime, so shaking lasts about 0.84
		// s while the offset amount fades toward zero; then both reset to their defaults.
		if (shake > 0.1567f) 
		{
		  temp += UnityEngine.Random.insideUnitSphere * shakeAmount;
		  shakeAmount = Mathf.Lerp(shakeAmount,0f,3*Time.deltaTime);
		  shake -= Time.deltaTime;
		}
		else
		{
		  shake = 0;
		  shakeAmount = 0.35f;
		}
		
		temp.y = 3.5f;
		transform.position = temp;
	}
	
	
	public static void AddShake(float shakeForce)
	{
		shake = 1;
		shakeAmount = shakeForce;
	}
	
	public static void AddShake()
	{
		shake = 1;
		shakeAmount = 0.35f;
	}
}
