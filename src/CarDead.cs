/*
 * Runs the car's death when the component is enabled. It plays the explosion, hides the gameplay
 * GUI, doubles the kill count under double reward and swaps two object sets. Outside night mode it
 * also switches to the death camera. It then turns off movement and stats and hands the rigidbody
 * to physics with upward, forward and random explosion forces plus spin. After 5.5 s Update fills
 * the offer panel with one of four random items and shows the game-over GUI, and destroying the
 * object restores normal time scale.
 */
using System;
using UnityEngine;

public class CarDead : ExtendBehaviour {
	
	public Animator     mayCua;
	public GameObject[] gameObjDisableWhenDead;
	public GameObject[] gameObjEnableWhenDead;
	
	CarMovement    carControl;
	CarStats       carStats;
	private float  timer;

	public override void Awake ()
	{
		base.Awake ();
		
		carControl     = GetComponent<CarMovement>();
		carStats       = GetComponent<CarStats>();
	}
	
	void OnEnable ()
	{
		//Play sound of exploding
		GameController.Instance.PlaySfxSound(GameController.SfxSoundType.explosion);
		
		GameController.Instance.gamePlayGUI.SetActive(false);
		
		if(GameData.isDoubleReward) {
			CarStats.totalKillZombie.Value *= 2;
		}
		
		if(mayCua) {
			mayCua.enabled   = false;
		}
		for(int i = 0; i < gameObjDisableWhenDead.Length; i++) {
			gameObjDisableWhenDead[i].SetActive(false);
		}
		for(int i = 0; i < gameObjEnableWhenDead.Length; i++) {
			gameObjEnableWhenDead[i].SetActive(true);
		}
		if(GameData.isNightMode == false) {
			// Set Camera
			GameController.Instance.mainCamera.SetActive(false);
			GameController.Instance.deathCamera.SetActive(true);
		}
		
		// Disabled components stop receiving Update calls, so the car no longer runs its own
		// movement or stats once dead.
		carControl.enabled             = false;
		carStats.enabled               = false;		
	
		// Set rigidbody for lying down on the ground
		rigidbody.constraints          = RigidbodyConstraints.None;
		// The second assignment replaces the first, leaving only X position frozen so the car
		// tumbles without sliding sideways along X.
		rigidbody.constraints          = RigidbodyConstraints.FreezePositionX;
		rigidbody.isKinematic          = false;
		rigidbody.useGravity           = true;
		rigidbody.maxAngularVelocity   = 20;
		rigidbody.angularDrag          = 1;		
		// Horizontal and vertical forces
		rigidbody.AddForce(0, 300, 1000);
		// The explosion centre sits a random 1 to 3 units to a randomly chosen side (Sign of value
		// minus 0.5 gives -1 or 1), one unit below and three behind the car; radius 50 keeps the
		// car well inside it.
		rigidbody.AddExplosionForce(500f, transform.position
			+new Vector3(UnityEngine.Random.Range(1f, 3f)*Mathf.Sign(UnityEngine.Random.value - 0.5f), -1, -3), 50);
		rigidbody.AddExplosionForce(200f, transform.position
			+new Vector3(UnityEngine.Random.Range(-3f, 2f)*Mathf.Sign(UnityEngine.Random.value - 0.5f), 1, 0), 50);
		// a bit of a spin
		rigidbody.AddTorque(Quaternion.Euler(UnityEngine.Random.Range(30f, 100f), 
			UnityEngine.Random.Range(-30f, 30f), 
			UnityEngine.Random.Range(-30f, 30f)) * Vector3.forward);
	}
	
	void Update ()
	{
		timer += Time.deltaTime;
		if(timer > 5.5f) { // after 5.5s, show offer gui
			// Once the game-over GUI is active this check fails, so the offer is picked only once
			// even though the timer keeps running.
			if(GameController.Instance.gameoverGUI.activeSelf == false) {
				// With int arguments Range excludes the upper bound, giving offer 0 to 3, one per
				// case.
				int offer = UnityEngine.Random.Range(0,4);
				switch(offer) {
					case 0:
						GameController.Instance.recommendSprite.spriteName = "Re_Headstart";
						GameController.Instance.recommendName.text         = "Head Start";
						GameController.Instance.recommendDescription.text  = "400M unstoppable";
						GameController.Instance.offerCountItem.text        = ProfileManager.userProfile.numberHeadStart.ToString();
						break;
					case 1:
						GameController.Instance.recommendSprite.spriteName = "Re_HP";
						GameController.Instance.recommendName.text         = "Health Potion";
						GameController.Instance.recommendDescription.text  = "Bonus 100HP";
						GameController.Instance.offerCountItem.text        = ProfileManager.userProfile.numberHealthPotion.ToString();
						break;
					case 2:
						GameController.Instance.recommendSprite.spriteName = "Re_Missile";
						GameController.Instance.recommendName.text         = "Big Bullet Box";
						GameController.Instance.recommendDescription.text  = "Bonus 50 missiles";
						GameController.Instance.offerCountItem.text        = ProfileManager.userProfile.numberMissileBox.ToString();
						break;
					case 3:
						GameController.Instance.recommendSprite.spriteName = "Re_X2";
						GameController.Instance.recommendName.text         = "Double Reward";
						GameController.Instance.recommendDescription.text  = "Double zombie point";
						GameController.Instance.offerCountItem.text        = ProfileManager.userProfile.numberDoubleReward.ToString();
						break;
					default:
						GameController.Instance.recommendSprite.spriteName = "Re_Headstart";
						GameController.Instance.recommendName.text         = "Head Start";
						GameController.Instance.recommendDescription.text  = "400M unstoppable";
						GameController.Instance.offerCountItem.text        = ProfileManager.userProfile.numberHeadStart.ToString();
						break;
				}
				GameController.Instance.gamePlayGUI.SetActive(false);
				GameController.Instance.gameoverGUI.SetActive(true);
			}
		}
	}
	
	void OnDestroy ()
	{
		Time.timeScale = 1;
	}
}
