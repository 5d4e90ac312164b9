// Stand-in for the Google Play Games sign-in and leaderboard service: nothing goes online. A silent
// sign-in finds no account, a prompted one succeeds; either answers on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		readonly Dictionary<string, long> best = new Dictionary<string, long>();

		public ILocalUser localUser { get; } = new PlayGamesLocalUser();

		public static void Activate() { Social.Active = new PlayGamesPlatform(); }

		// Keeps the best score of each leaderboard.
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			best.TryGetValue(board, out long old);
			best[board] = Math.Max(old, score);
			Debug.Log("Play Games: score " + score + " posted to " + board);
			callback(true);
		}

		public void ShowLeaderboardUI(string board)
		{
			best.TryGetValue(board, out long top);
			Debug.Log("Play Games: leaderboard " + board + ", best " + top);
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback, bool silent)
		{
			Debug.Log(silent ? "Play Games: silent sign-in" : "Play Games: sign-in prompt");
			new GameObject("Play Games answer").AddComponent<Answer>().reply = () =>
			{
				authenticated = !silent;
				Debug.Log(authenticated ? "Play Games: signed in" : "Play Games: no account signed in");
				callback(authenticated);
			};
		}

		class Answer : MonoBehaviour
		{
			internal Action reply;
			bool waited;

			void Update()
			{
				if (!waited)
				{
					waited = true;
					return;
				}
				Destroy(gameObject);
				reply();
			}
		}
	}
}
