/*
 * Keeps the camera 2.5 units ahead of the player on x, with y pinned at 0.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

	void LateUpdate () 
	{
		transform.position = new Vector3 (PlayerControl.instance.transform.position.x + 2.5f, 0, transform.position.z);
	}
}
