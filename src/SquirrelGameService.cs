/*
 * A static wrapper over Unity's Social API backed by Google Play Games. Init activates the
 * platform once and attempts a sign-in with noPrompt set. PostScore does nothing while signed out.
 * Asking for the leaderboard while signed out starts a sign-in and defers the UI until
 * SignInComplete reports success.
 */
using UnityEngine;

public class SquirrelGameService {
	const string scoreID =  "YOUR_LEADERBOARD_ID";

	static bool initialized;
	static bool showLeaderBoardsAfterSignIn;

	public static bool signedIn
	{
  	get
		{
    	return UnityEngine.Social.localUser.authenticated;
  	}
	}

	public static void Init()
	{
		if (initialized)
			return;

		GooglePlayGames.PlayGamesPlatform.Activate();

		initialized = true;

		SignIn(true);
	}

	public static void SignIn(bool noPrompt = false)
	{
		if (signedIn)
			return;

    ((GooglePlayGames.PlayGamesLocalUser)UnityEngine.Social.localUser).Authenticate(SignInComplete, noPrompt);
  }

	static System.Action<bool> signInCompleteAction;
	static void SignInComplete(bool success)
	{
		// A failed sign-in leaves the flag set, so a later successful sign-in still opens the
		// leaderboard.
		if (success && showLeaderBoardsAfterSignIn) 
		{
			showLeaderBoardsAfterSignIn = false;
			ShowLeaderBoards();
		}
	}
	
	public static void PostScore(long value)
	{
		if (!signedIn)
			return;

		// The report's success result is discarded.
		UnityEngine.Social.ReportScore(value, scoreID, (bool success) => {});
	}

	internal static void ShowLeaderBoards()
	{
		if (!signedIn)
		{
			SignIn();
			showLeaderBoardsAfterSignIn = true;
			return;
		}

		((GooglePlayGames.PlayGamesPlatform)UnityEngine.Social.Active).ShowLeaderboardUI(scoreID);
	}
}
