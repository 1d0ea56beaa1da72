/*
 * Lays out a row of coins each time the row is enabled, each coin 2 units ahead of the one before.
 * While the magnet is on, it pulls nearby coins to the car; otherwise it spins them in step.
 */
using UnityEngine;

public class CoinManager : MonoBehaviour 
{

	public Transform[] coins;

    private Transform tr;
    private Vector3 origin;

    void Awake()
    {
        tr = transform;
        origin = tr.localPosition;
    }
	void OnEnable ()
    {
        // The integer Random.Range gives a lane offset of -3 to 2 each time the row is reused,
        // taken from the row's place in its map segment.
        tr.localPosition = origin + Vector3.left * Random.Range(-3, 3);
        coins[0].position = tr.position;
        coins[0].gameObject.SetActive(true);
        for (int i = 1; i < coins.Length; i++)
        {
            coins[i].position = coins[i - 1].position + Vector3.forward*2;
            coins[i].gameObject.SetActive(true);
        }
    }

    void Update()
    {
        if (CarStats.isMagnet)
        {
            for (int i = 0; i < coins.Length; i++)
            {
                // Any coin less than 20 units ahead, including coins already behind the car, moves
                // to it at 40 units per second.
                if (coins[i].position.z - GameController.selectedCarTransfrom.position.z < 20)
                {
                    coins[i].position = Vector3.MoveTowards(coins[i].position, GameController.selectedCarTransfrom.position, 40 * Time.deltaTime);
                }
            }
        }
        else
        {
            // Only the first coin is rotated, at 90 degrees per second; the rest copy its rotation
            // so the row stays in step.
            coins[0].Rotate(Vector3.up * 90 * Time.deltaTime);
            for (int i = 1; i < coins.Length; i++)
            {
                coins[i].rotation = coins[0].rotation;
            }
        }
    }
}
