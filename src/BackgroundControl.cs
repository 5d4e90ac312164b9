/*
 * Scrolls four background layers at different speeds and recycles their pieces so the scenery
 * keeps repeating. Each frame LateUpdate slides each layer's parent left at its own speed, from
 * the sky at 2 to the mid poles at 20 units per second. ResetPos then moves any child piece that
 * has fallen far enough behind the player forward.
 */
using System;
using UnityEngine;

public class BackgroundControl : MonoBehaviour
{

	const float SKY_SPEED = 2f;
	const float BUILDINGS_SPEED = 7f;
	const float BGPOLES_SPEED = 10f;
	const float MIDPOLES_SPEED = 20f;

	public Transform sky;
	public Transform sky1;
	public Transform sky2;
	public Transform sky3;

	public Transform buildings;
	public Transform buildings1;
	public Transform buildings2;
	public Transform buildings3;

	public Transform bgPoles;
	public Transform bgPole1;
	public Transform bgPole2;
	public Transform bgPole3;
	public Transform bgPole4;

	public Transform midPoles;
	public Transform midPole1;
	public Transform midPole2;
	public Transform midPole3;

	void LateUpdate()
	{
		buildings.transform.position = new Vector3 (buildings.position.x - BUILDINGS_SPEED * Time.deltaTime, buildings.transform.position.y, buildings.transform.position.z);

		ResetPos(buildings1, 350f, 828f);

		ResetPos(buildings2, 350f, 828f);

		ResetPos(buildings3, 350f, 828f);


		sky.transform.position = new Vector3 (sky.position.x - SKY_SPEED * Time.deltaTime, sky.transform.position.y, sky.transform.position.z);

		ResetPos(sky1, 500f, 1152f);

		ResetPos(sky2, 500f, 1152f);

		ResetPos(sky3, 500f, 1152f);

		bgPoles.transform.position = new Vector3 (bgPoles.position.x - BGPOLES_SPEED * Time.deltaTime, bgPoles.transform.position.y, bgPoles.transform.position.z);
	
		// The jump for background poles is drawn between 560 and 600, so their spacing varies; a
		// value is drawn every frame but used only when a jump fires.
		ResetPos(bgPole1, 240f, UnityEngine.Random.Range(560f, 600f));

		ResetPos(bgPole2, 240f, UnityEngine.Random.Range(560f, 600f));

		ResetPos(bgPole3, 240f, UnityEngine.Random.Range(560f, 600f));

		ResetPos(bgPole4, 240f, UnityEngine.Random.Range(560f, 600f));

		midPoles.transform.position = new Vector3 (midPoles.position.x - MIDPOLES_SPEED * Time.deltaTime, midPoles.transform.position.y, midPoles.transform.position.z);

		ResetPos(midPole1, 300f, UnityEngine.Random.Range(960f, 1000f));

		ResetPos(midPole2, 300f, UnityEngine.Random.Range(960f, 1000f));

		ResetPos(midPole3, 300f, UnityEngine.Random.Range(960f, 1000f));
	}

	/// <summary>
	/// Moves a piece forward by incrementPos once the player is more than triggerPos units ahead of
	/// it. For example, a building at x 0 with the player at x 351 passes the 350 trigger and lands
	/// at x 828. It makes at most one jump per call.
	/// </summary>
	void ResetPos(Transform trans, float triggerPos, float incrementPos)
	{
		if (PlayerControl.instance.transform.position.x - trans.position.x > triggerPos)
		{
			trans.position = new Vector3 (trans.position.x + incrementPos, trans.position.y, trans.position.z);
		}
	}
}
