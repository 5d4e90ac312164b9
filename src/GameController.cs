/*
 * Runs one round of play. It pre-creates a pool of five poles, starts play on the first press, and
 * keeps placing poles ahead of the player. It counts points and, on game over, awards a medal,
 * saves the best score and freezes the background. Other scripts reach it through the static
 * instance set in Awake. A restart reloads the whole scene, so all of this state starts fresh.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

   internal static GameController instance;
   public Transform PolePrefab;
   public BackgroundControl Background;

   private Transform[] poles = new Transform[5];
   private int points = 0;
   private Transform newestPole;

   public bool onTitle = true;

   public GameObject medal;
   public GameObject medalBG;
   public GameObject gameScoreLabel;
   public UILabel currentScoreLabel;
   public UILabel topScoreLabel;

   internal bool gameStarted = false;
   internal bool gameOver = false;

   internal bool canSkipGameOver = false;

   private bool spawnTop = true;

   private bool recording = false;

   void Awake()
   {
      instance = this;
      Application.targetFrameRate = 60;
   
      //Create 5 poles up front 
      for (int i = 0; i < poles.Length; i ++)
      {
         poles[i] = (Transform)Instantiate(PolePrefab);
         // Pooled poles wait far behind at x -1000, so GetOldPole hands them out before any pole
         // already in use.
         poles[i].position = new Vector3(-1000f, 0f, 0f);
      }

   }

	// Use this for initialization
	void Start () 
   {
      gameScoreLabel.SetActive(false);

		onTitle = true;

		SquirrelGameService.Init();

		PlayHavenManager.Instance.OpenNotification ();

		GameObject go = GameObject.Find ("PlayHavenContentRequester_always");

		// Use this, if your notification placement is to happen always (even if a placement has already happened today)
		go.SendMessage ("RequestPlayHavenContent");

		// Start runs again after each restart reload; this second request fires only when the
		// scene starts more than 10 seconds after the app launched.
		if (Time.realtimeSinceStartup > 10) {
			// Use this, if your notification placement should coalesce all notification placements requested in the first 10 seconds of game session
			GameObject go2 = GameObject.Find ("PlayHavenContentRequester_second");
			go2.SendMessage ("RequestPlayHavenContent");
		}
	}

   void FixedUpdate()
   {
      if (!gameStarted)
      {
         return;
      }

      // UserPressed spawns a pole before setting gameStarted, so newestPole is never null here. A
      // new pole is placed once the last one is less than 12.9 units ahead of the player.
      if ((newestPole.position.x - PlayerControl.instance.transform.position.x) < 12.9f) 
      {
         SpawnPole();
      }

   }

   void Update()
   {
	
      // Escape restarts after game over and quits on the title. During play it toggles pause
      // through Time.timeScale, which InputControl also checks.
      if (Input.GetKeyUp(KeyCode.Escape))
      {
         if (gameOver)
         {
            RestartLevel();
         }
         else
         {
            if (!gameStarted)
            {
               Application.Quit();
            }
            else
            {
               if (Time.timeScale == 0f)
               {
                  Time.timeScale = 1f;
               }
               else
               {
                  Time.timeScale = 0f;
               }
            }
         }
      }
   }

   public void OnClickPlay()
   {
      onTitle = false;
      GameUIControl.instance.HideTitle();
   }

	public void OnClickScores () {
		SquirrelGameService.ShowLeaderBoards();
	}

   public void OnClickReview()
   {
		Application.OpenURL("market://details?id=com.nordatra.fatsquirrel");
   }

   //Get a fresh pole
   void SpawnPole()
   {
      float topSpawn = 6.2f; 
      if (newestPole != null)
      {
         // The next pole may sit at most 10.7 above the last one and never above 6.2. After a pole
         // at y -5 the range is -6.2 to 5.7; after one at -2 it is -6.2 to 6.2.
         topSpawn = newestPole.position.y + 10.7f;
         if (topSpawn > 6.2f) topSpawn = 6.2f;
      }

      newestPole = GetOldPole();
      newestPole.position = new Vector3(PlayerControl.instance.transform.position.x + 20f, UnityEngine.Random.Range(-6.2f, topSpawn));
      newestPole.collider.enabled = true;
      
   }

   //Find the pole which has traveled the furthest from the player, so this is a good one to recycle
   private Transform farthestBackPole;
   Transform GetOldPole()
   {
      // Returns the pole with the smallest x, keeping the earliest one on ties.
      farthestBackPole = poles[0];
      for (int i = 0; i < poles.Length; i ++)
      {
         if (poles[i].position.x < farthestBackPole.position.x)
         {
            farthestBackPole = poles[i];
         }
      }
      return farthestBackPole;

   }

   public void AddPoint()
   {
      if (gameOver)
         return;

      points ++;
      GameUIControl.instance.ShowPoints(points);

      PlayerControl.instance.PlayRandomVoicePoint();

   }

   internal void UserPressed()
   {
      // Only the first press starts the round; InputControl still passes every press on to the
      // player's jump.
      if (gameStarted)
      {
         return;
      }

      SpawnPole();

      gameStarted = true;
      this.gameScoreLabel.SetActive(true);

      PlayerControl.instance.GameStarted();
      GameUIControl.instance.GameStarted();
   }

   public void RestartLevel()
   {
      this.StopRecording();
      Application.LoadLevel(Application.loadedLevelName);
   }

   internal void GameOver()
   {
      gameOver = true;
      this.gameScoreLabel.SetActive(false);

      // Add medal
      if (points > 9) {
		medal.SetActive(true);
		medalBG.SetActive(true);

		tk2dSprite medalSprite = medal.GetComponent<tk2dSprite>();

		// Medal tiers by points are bronze for 10 to 19, silver for 20 to 49, gold for 50 to 99
		// and platinum for 100 and up; under 10 the medal is hidden.
		if (points > 9 && points < 20)
		{
			medalSprite.SetSprite("Medal_Bronze");
		}
		else if (points > 19 && points < 50)
		{
			medalSprite.SetSprite("Medal_Silver");
		}
		else if (points > 45 && points < 100)
		{
			medalSprite.SetSprite("Medal_Gold");
		}
		else
		{
			medalSprite.SetSprite("Medal_Platinum");
		}
      }
      else {
      	medal.SetActive(false);
      	medalBG.SetActive(false);
      }


      // The best score is kept in PlayerPrefs under "topscore" and is posted to the leaderboard
      // only when beaten.
      int topScore = PlayerPrefs.GetInt("topscore", 0);
      if (points > topScore)
      {
		 SquirrelGameService.PostScore(points);

         topScore = points;
         PlayerPrefs.SetInt("topscore", points);
      }

      this.currentScoreLabel.text = "" + points;
      this.topScoreLabel.text = "" + topScore;

      //Freeze the background
      Background.enabled = false;

		

      GameUIControl.instance.GameOver();

      // Skipping the game-over screen becomes allowed one second later.
      this.Invoke("SetCanSkipGameOver", 1f);
   }

   void SetCanSkipGameOver()
   {
      this.canSkipGameOver = true;
   }

   public void ShowKamcordShare()
   {
   }

   private void StopRecording()
   {
   }
}
