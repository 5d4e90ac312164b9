// The start: builds the scene as the editor's scene would hold it, then runs the engine stand-in's
// frame loop on commands typed one a line, printing what is on the screen after each.
using System;
using System.Globalization;
using System.Linq;
using SmoothMoves;
using UnityEngine;

public static class Example
{
	public const string Level = "Game";
	// A point in the play area, away from every widget.
	public static readonly Vector3 PlayArea = new Vector3(700f, 300f);
	static GameUIControl ui;

	static void Main()
	{
		Load(Environment.TickCount);
		Console.WriteLine(Status());
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			Do(line);
			Console.WriteLine(Status());
		}
	}

	public static void Load(int seed)
	{
		Engine.Register(Level, Build);
		Engine.Start(Level, seed);
		Engine.Frame();
	}

	public static void Do(string command)
	{
		string[] words = command.Trim().Split(' ', 2);
		GameObject widget = words[0] == "click" && words.Length > 1 ? GameObject.Find(words[1]) : null;
		switch (words[0])
		{
			case "click" when widget != null:
				Touch(widget.transform.position, TouchPhase.Began);
				Touch(widget.transform.position, TouchPhase.Ended);
				break;
			case "press": Touch(PlayArea, TouchPhase.Began); break;
			case "release": Touch(PlayArea, TouchPhase.Ended); break;
			case "tap":
				Touch(PlayArea, TouchPhase.Began);
				Touch(PlayArea, TouchPhase.Ended);
				break;
			case "escape":
				Input.Set(true);
				Engine.Frame();
				break;
			case "wait" when words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
				for (int frames = (int)Math.Round(seconds * Application.targetFrameRate); frames > 0 && !Engine.quit; frames--)
					Engine.Frame();
				break;
			default:
				Console.WriteLine("Commands: click NAME, press, release, tap, escape, wait SECONDS");
				break;
		}
	}

	static void Touch(Vector3 at, TouchPhase phase)
	{
		Input.Set(false, new Touch { position = new Vector2(at.x, at.y), phase = phase });
		Engine.Frame();
	}

	// One line of what is on the screen.
	public static string Status()
	{
		Vector3 squirrel = PlayerControl.instance.transform.position;
		Transform pole = UnityEngine.Object.FindObjectsOfType<PoleControl>().Select(p => p.transform)
			.Where(p => p.position.x > squirrel.x).OrderBy(p => p.position.x).FirstOrDefault();
		tk2dSprite medal = ui.GameOverMedal;
		string gameOver = ui.GameOverText.activeSelf
			? ui.GameOverScoreValue.text + "," + ui.GameOverHighScoreValue.text + "," + (medal.gameObject.activeSelf ? medal.spriteName : "none") : "off";
		return "t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " title=" + OnOff(ui.TitleText) + " tutorial=" + OnOff(ui.TutorialText)
			+ " score=" + (ui.score.gameObject.activeSelf ? ui.score.text : "off") + " paused=" + (Time.timeScale == 0f ? "yes" : "no")
			+ " gameover=" + gameOver + " squirrel=" + Point(squirrel) + " pole=" + (pole == null ? "none" : Point(pole.position));
	}

	static string Point(Vector3 at)
	{
		return at.x.ToString("0.0", CultureInfo.InvariantCulture) + "," + at.y.ToString("0.0", CultureInfo.InvariantCulture);
	}

	static string OnOff(GameObject panel) { return panel.activeSelf ? "on" : "off"; }

	// The level: what the editor's scene holds, with the inspector fields the scripts read.
	static void Build()
	{
		Transform prefabs = Node("Prefabs", null);
		prefabs.gameObject.SetActive(false);

		// A pole: the trigger fills the gap, 12 high; the boxes above and below it are the pole.
		Transform pole = Node("Pole", prefabs);
		Box(pole, 1f, 12f).isTrigger = true;
		pole.gameObject.AddComponent<PoleControl>();
		Box(Node("Top", pole, 0f, 16f), 1f, 20f).gameObject.tag = "Pole";
		Box(Node("Bottom", pole, 0f, -16f), 1f, 20f).gameObject.tag = "Pole";

		Transform squirrel = Node("Squirrel Body", prefabs);
		Node("Body", squirrel);
		Node("Head", squirrel, 0.6f, 0.4f);
		squirrel.gameObject.AddComponent<BoneAnimation>().clips = new[] {
			new BoneAnimationClip { name = "Idle", length = 1f, loop = true },
			new BoneAnimationClip { name = "Single Flap", length = 0.4f, userTriggers = new[] { 0.35f } },
			new BoneAnimationClip { name = "Multi Flap", length = 0.3f, loop = true },
			new BoneAnimationClip { name = "DEAD", length = 1f } };

		GameObject player = Node("Player", null).gameObject;
		player.AddComponent<Rigidbody>();
		player.AddComponent<AudioSource>();
		PlayerControl control = player.AddComponent<PlayerControl>();
		control.forwardSpeed = 2f;
		control.SquirrelBody = squirrel.gameObject;
		control.pointVoiceSounds = Clips("point voice 1", "point voice 2");
		control.deadVoiceSounds = Clips("dead voice");
		control.multiflapVoiceSounds = Clips("multiflap voice");
		AudioClip[] effects = Clips("dead fx", "hit fx", "multiflap fx", "singleflap fx");
		control.deadFXSound = effects[0];
		control.hitObjectFXSound = effects[1];
		control.multiflapFXSound = effects[2];
		control.singleflapFXSound = effects[3];

		Node("Main Camera", null).gameObject.AddComponent<CameraControl>();

		BackgroundControl background = Node("Background", null).gameObject.AddComponent<BackgroundControl>();
		Layer(background, "sky", "sky", 3, 500f, 1152f);
		Layer(background, "buildings", "buildings", 3, 350f, 828f);
		Layer(background, "bgPoles", "bgPole", 4, 240f, 580f);
		Layer(background, "midPoles", "midPole", 3, 300f, 980f);

		GameObject controller = Node("GameController", null).gameObject;
		controller.AddComponent<InputControl>();
		GameController game = controller.AddComponent<GameController>();
		game.PolePrefab = pole;
		game.Background = background;

		// The UI, in screen pixels of an 800 x 480 screen.
		Transform camera = Node("UI Camera", null);
		camera.gameObject.AddComponent<UICamera>();
		ui = camera.gameObject.AddComponent<GameUIControl>();
		ui.score = Label("Score", camera, 400f, 420f, "0");
		ui.TitleImages = Node("TitleImages", camera).gameObject;
		Sprite("TitleLogo", ui.TitleImages, 400f, 330f);
		Sprite("Nordatra", ui.TitleImages, 400f, 30f);
		ui.TitleText = Node("TitleText", camera).gameObject;
		Button("Play", ui.TitleText, 300f, 100f, controller, "OnClickPlay");
		Button("Rate", ui.TitleText, 400f, 100f, controller, "OnClickReview");
		Button("Scores", ui.TitleText, 500f, 100f, controller, "OnClickScores");
		ui.TutorialImages = Node("TutorialImages", camera).gameObject;
		Sprite("GetReady", ui.TutorialImages, 400f, 330f);
		Sprite("TutorialImage", ui.TutorialImages, 400f, 250f);
		ui.TutorialText = Node("TutorialText", camera).gameObject;
		Label("TAP", ui.TutorialText.transform, 300f, 200f, "TAP");
		Label("TAPAndHold", ui.TutorialText.transform, 500f, 200f, "TAP AND HOLD");
		ui.PauseButton = Box(Node("PauseButton", camera, 40f, 440f), 60f, 60f).gameObject;
		ui.PauseButton.AddComponent<PauseButtonControl>();

		ui.GameOverGameObject = Node("GameOver", camera).gameObject;
		ui.GameOverImage = Sprite("GameOverImage", ui.GameOverGameObject, 400f, 380f);
		ui.GameOverBG = Sprite("GameOverBG", ui.GameOverGameObject, 400f, 260f);
		ui.GameOverMedalBG = Sprite("MedalBG", ui.GameOverGameObject, 330f, 260f);
		ui.GameOverMedal = Sprite("Medal", ui.GameOverGameObject, 330f, 260f);
		ui.GameOverMedal.Collection.spriteNames = new[] { "Medal_Bronze", "Medal_Silver", "Medal_Gold", "Medal_Platinum" };
		ui.GameOverText = Node("GameOverText", camera).gameObject;
		Transform text = ui.GameOverText.transform;
		ui.GameOverScore = Label("ScoreTitle", text, 450f, 290f, "SCORE");
		ui.GameOverScoreValue = Label("ScoreValue", text, 450f, 270f, "0");
		ui.GameOverBest = Label("Best", text, 450f, 250f, "BEST");
		ui.GameOverHighScoreValue = Label("BestValue", text, 450f, 230f, "0");
		ui.GameOverShare = Label("Share", text, 450f, 190f, "SHARE");
		UIButton ok = Button("Ok", ui.GameOverText, 300f, 150f, controller, "RestartLevel");
		ok.enabled = false;
		ui.GameOverOk = ok.GetComponent<UILabel>();
		Share("Twitter", text, 400f, SocialShareButtonControl.SocialType.Twitter);
		Share("Facebook", text, 500f, SocialShareButtonControl.SocialType.Facebook);

		game.medal = ui.GameOverMedal.gameObject;
		game.medalBG = ui.GameOverMedalBG.gameObject;
		game.gameScoreLabel = ui.score.gameObject;
		game.currentScoreLabel = ui.GameOverScoreValue;
		game.topScoreLabel = ui.GameOverHighScoreValue;

		Node("PlayHavenContentRequester_always", null).gameObject.AddComponent<PlayHavenContentRequester>().placement = "always";
		Node("PlayHavenContentRequester_second", null).gameObject.AddComponent<PlayHavenContentRequester>().placement = "second";
	}

	static Transform Node(string name, Transform parent, float x = 0f, float y = 0f)
	{
		Transform node = new GameObject(name).transform;
		node.parent = parent;
		node.localPosition = new Vector3(x, y);
		return node;
	}

	static BoxCollider Box(Transform node, float width, float height)
	{
		BoxCollider box = node.gameObject.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 1f);
		return box;
	}

	static UILabel Label(string name, Transform parent, float x, float y, string text)
	{
		UILabel label = Node(name, parent, x, y).gameObject.AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UIButton Button(string name, GameObject parent, float x, float y, GameObject target, string functionName)
	{
		UIButton button = Box(Label(name, parent.transform, x, y, name.ToUpperInvariant()).transform, 80f, 40f).gameObject.AddComponent<UIButton>();
		button.target = target;
		button.functionName = functionName;
		return button;
	}

	static void Share(string name, Transform parent, float x, SocialShareButtonControl.SocialType type)
	{
		Box(Node(name, parent, x, 150f), 80f, 40f).gameObject.AddComponent<SocialShareButtonControl>().type = type;
	}

	static tk2dSprite Sprite(string name, GameObject parent, float x, float y)
	{
		return Node(name, parent.transform, x, y).gameObject.AddComponent<tk2dSprite>();
	}

	static AudioClip[] Clips(params string[] names)
	{
		return names.Select(name => new AudioClip { name = name }).ToArray();
	}

	// A background layer and its pieces, the first one already due to wrap.
	static void Layer(BackgroundControl background, string layer, string piece, int count, float trigger, float increment)
	{
		Transform parent = Node(layer, background.transform);
		typeof(BackgroundControl).GetField(layer).SetValue(background, parent);
		for (int i = 1; i <= count; i++)
			typeof(BackgroundControl).GetField(piece + i).SetValue(background, Node(piece + i, parent, 1f - trigger + (i - 1) * increment / count));
	}
}
