/*
 * When clicked, opens a prefilled share page in the browser: a tweet intent for Twitter, or a feed
 * dialog for Facebook, chosen by type.
 */
using UnityEngine;

public class SocialShareButtonControl : MonoBehaviour {

	public enum SocialType
	{
		Twitter,
		Facebook
	}

	public SocialType type;

	void OnClick()
	{
		if (type == SocialType.Twitter)
		{
			// The tweet text is URL-encoded in the query string, where %20 is a space and %23 is a
			// hash sign.
			Application.OpenURL("http://twitter.com/intent/tweet?text=Missing%20%23FlappyBird?%20Download%20%23FatSquirrel%20and%20play%20what%20everyone%27s%20raving%20about%20now!%20http://www.shareplay.example");
		}
		else if (type == SocialType.Facebook)
		{
			Application.OpenURL("https://m.facebook.com/dialog/feed?_path=feed&app_id=YOUR_FACEBOOK_APP_ID&redirect_uri=http://www.shareplay.example&display=touch&&link=http://www.shareplay.example");
		}
	}
}
