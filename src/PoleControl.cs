/*
 * Scores one point per pole; disabling the trigger stops the player's second collider from scoring
 * the same pole again.
 */
using UnityEngine;

public class PoleControl : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if (collider.enabled && other.CompareTag("Player"))
		{
			collider.enabled = false;
			GameController.instance.AddPoint();
		}
	}
}
