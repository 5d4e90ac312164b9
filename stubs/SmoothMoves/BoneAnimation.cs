// Stand-in for the SmoothMoves bone-animation kit: named clips with a length and user triggers are
// timed and reported; no bone moves and nothing is drawn.
using System.Linq;
using UnityEngine;

namespace SmoothMoves
{
	public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);

	public class UserTriggerEvent
	{
		public string animationName;
	}

	public class BoneAnimationClip
	{
		public string name;
		public float length;
		public bool loop;
		public float[] userTriggers = new float[0];
	}

	public class BoneAnimation : MonoBehaviour
	{
		public BoneAnimationClip[] clips;
		BoneAnimationClip playing;
		float time;
		UserTriggerDelegate userTrigger;

		public void Play(string clipName)
		{
			playing = clips.First(clip => clip.name == clipName);
			time = 0f;
			Debug.Log(gameObject.name + " plays " + clipName);
		}

		public void Stop() { playing = null; }

		public Transform GetBoneTransform(string boneName)
		{
			return gameObject.Tree().First(go => go.name == boneName).transform;
		}

		public void RegisterUserTriggerDelegate(UserTriggerDelegate d) { userTrigger += d; }

		void Update()
		{
			BoneAnimationClip clip = playing;
			if (clip == null)
				return;
			float before = time;
			time += Time.deltaTime;
			foreach (float at in clip.userTriggers)
			{
				if (before < at && time >= at)
				{
					userTrigger?.Invoke(new UserTriggerEvent { animationName = clip.name });
					if (playing != clip)
						return;
				}
			}
			if (clip.loop && time >= clip.length)
				time -= clip.length;
		}
	}
}
