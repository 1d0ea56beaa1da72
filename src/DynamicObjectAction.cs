/*
 * When the player enters its trigger, shows an explosion and pushes its rigidbody toward x = 0
 * with a force of 30 per unit of x. After 1.5 seconds it shakes the camera and shows smoke.
 * Disabling hides both effects.
 */
using System.Collections;
using UnityEngine;

public class DynamicObjectAction : ExtendBehaviour
{
	//Our GameObject references
	public GameObject explosion;
	public GameObject smoke;
    private WaitForSeconds delayTime;

    public override void Awake()
    {
        base.Awake();
        // One wait object is created here and reused for every explosion delay.
        delayTime = new WaitForSeconds(1.5f);
    }
    
    
	//Our on collision event
	void OnTriggerEnter (Collider other)
    {
		if(other.CompareTag("Player")) {
			//Play explode animation			
			explosion.SetActive(true);

			//Apply and explosion force
            rigidbody.AddForce(-transform.position.x * 30, 0, 0);
            StartCoroutine(DelayShakeCamera());
		}
	}

    void OnDisable()
    {
        explosion.SetActive(false);

        smoke.SetActive(false);

        StopCoroutine(DelayShakeCamera());
    }

    IEnumerator DelayShakeCamera()
    {
        yield return delayTime;
        CameraFollow.AddShake();
        smoke.SetActive(true);
    }
}
