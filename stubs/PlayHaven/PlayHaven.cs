// Stand-in for the PlayHaven ad service: nothing goes online or is shown; it prints what it would do.
using UnityEngine;

public class PlayHavenManager : MonoBehaviour
{
	static PlayHavenManager instance;

	// Made on first use where the scene has none.
	public static PlayHavenManager Instance
	{
		get
		{
			if (instance == null || instance.gameObject.destroyed)
				instance = new GameObject("PlayHavenManager").AddComponent<PlayHavenManager>();
			return instance;
		}
	}

	public void OpenNotification() { Debug.Log("PlayHaven: notification opened"); }
}

public class PlayHavenContentRequester : MonoBehaviour
{
	public string placement;

	public void RequestPlayHavenContent() { Debug.Log("PlayHaven: content requested for placement " + placement); }
}
