/*
 * When pressed down, toggles between paused and running by flipping Time.timeScale between 0 and
 * 1; release calls are ignored.
 */
using UnityEngine;

public class PauseButtonControl : MonoBehaviour {

	void OnPress(bool down)
	{
		if (!down)
			return;

		if (Time.timeScale == 0)
			Time.timeScale = 1;
		else
			Time.timeScale = 0;
	}
}
