/*
 * Drives the on-screen UI with HOTween tweens in three stages that GameController calls in order.
 * HideTitle fades the title out and the tutorial in, and GameStarted swaps the tutorial for the
 * live score and pause button. GameOver slides in the result panel and fades in its parts, while
 * ShowPoints pulses the score on each point. Awake hides the in-game and tutorial pieces and
 * builds the reusable score tween. Delayed steps use Invoke, so they run on scaled time.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

public class GameUIControl : MonoBehaviour
{
   internal static GameUIControl instance;
   public UILabel score;

   public GameObject TutorialText;
   public GameObject TutorialImages;
   public GameObject GameOverGameObject;
   public GameObject GameOverText;
   public GameObject TitleImages;
   public GameObject TitleText;
   public GameObject PauseButton;
   
   public Transform scoreTransform;

   private Tweener scoreTweener;

   public UILabel GameOverBest;
   public UILabel GameOverHighScoreValue;
   public UILabel GameOverOk;
   public UILabel GameOverScore;
   public UILabel GameOverScoreValue;
   public UILabel GameOverShare;

   public tk2dSprite GameOverImage;
   public tk2dSprite GameOverBG;
   public tk2dSprite GameOverMedal;
   public tk2dSprite GameOverMedalBG;

   void Awake()
   {
      this.score.gameObject.SetActive(false);

      this.GameOverGameObject.SetActive(false);
      this.GameOverText.SetActive(false);


      this.TutorialText.SetActive(false);
      this.TutorialImages.SetActive(false);
      this.PauseButton.SetActive(false);
      
      instance = this;
      scoreTransform = score.transform;

      // Scales the score up to 1.5 over 0.25 s, and the two yoyo loops bring it back, 0.5 s in
      // all.
      scoreTweener = HOTween.To(
         scoreTransform, .25f,
         new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f, 1.5f)).Loops(2, LoopType.Yoyo));

      // The tween is kept alive after finishing, so ShowPoints can Restart the same tween for
      // every point.
      scoreTweener.autoKillOnComplete = false;

   }

   internal void HideTitle()
   {
      Transform t = TitleImages.transform.Find("TitleLogo");
      tk2dSprite s = t.GetComponent<tk2dSprite>();
		
      // TitleImages is hidden when the logo fade ends. The Nordatra sprite fades over the same
      // 0.5s, so it is fully faded by then.
      HOTween.To(s, 0.5f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).OnComplete(
         delegate { TitleImages.SetActive(false); }));

      t = TitleImages.transform.Find("Nordatra");
      s = t.GetComponent<tk2dSprite>();

      HOTween.To(s, 0.5f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)));

      Transform t1 = TitleText.transform.Find("Play");
      // Colliders go off first, so the title buttons cannot be tapped while they fade.
      t1.collider.enabled = false;
      UILabel l1 = t1.GetComponent<UILabel>();
      HOTween.To(l1, 0.5f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).OnComplete(
         delegate { TitleText.SetActive(false); }));

      t1 = TitleText.transform.Find("Rate");
      t1.collider.enabled = false;
      l1 = t1.GetComponent<UILabel>();
      HOTween.To(l1, 0.5f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)));

      t1 = TitleText.transform.Find("Scores");
      t1.collider.enabled = false;
      l1 = t1.GetComponent<UILabel>();
      HOTween.To(l1, 0.5f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)));

      // The tutorial pieces below are switched on at alpha 0. They start fading in 0.25 s later,
      // halfway through the 0.5 s title fade, so the two screens cross-fade.
      Invoke("FadeInTutorial", 0.25f);

      TutorialImages.SetActive(true);

      t = TutorialImages.transform.Find("GetReady");
      s = t.GetComponent<tk2dSprite>();
      s.color = new Color(1f, 1f, 1f, 0f);

      t = TutorialImages.transform.Find("TutorialImage");
      s = t.GetComponent<tk2dSprite>();
      s.color = new Color(1f, 1f, 1f, 0f);

      TutorialText.SetActive(true);

      t1 = TutorialText.transform.Find("TAP");
      l1 = t1.GetComponent<UILabel>();
      l1.color = new Color(1f, 1f, 1f, 0f);

      t1 = TutorialText.transform.Find("TAPAndHold");
      l1 = t1.GetComponent<UILabel>();
      l1.color = new Color(1f, 1f, 1f, 0f);
   }

   /// <summary>
   /// Tweens each tutorial sprite and label from the transparent color set in HideTitle to opaque
   /// white over 0.5 s.
   /// </summary>
   private void FadeInTutorial()
   {
      Transform t = TutorialImages.transform.Find("GetReady");
      tk2dSprite s = t.GetComponent<tk2dSprite>();
   
      HOTween.To(s, 0.5f, new TweenParms().Prop("color", Color.white));

      t = TutorialImages.transform.Find("TutorialImage");
      s = t.GetComponent<tk2dSprite>();

      HOTween.To(s, 0.5f, new TweenParms().Prop("color", Color.white));

      Transform t1 = TutorialText.transform.Find("TAP");
      UILabel l1 = t1.GetComponent<UILabel>();

      HOTween.To(l1, 0.5f, new TweenParms().Prop("color", Color.white));

      t1 = TutorialText.transform.Find("TAPAndHold");
      l1 = t1.GetComponent<UILabel>();

      HOTween.To(l1, 0.5f, new TweenParms().Prop("color", Color.white));
   }

   internal void ShowPoints(int points)
   {
      // Sets the number, then replays the pulse from its start even if the last pulse is still
      // running.
      score.text = points.ToString();
      scoreTweener.Restart();
   }

   internal void GameStarted()
   {
      this.score.gameObject.SetActive(true);

      this.TutorialText.SetActive(false);
      this.TutorialImages.SetActive(false);
      this.PauseButton.SetActive(true);

   }

   internal void GameOver()
   {
      this.PauseButton.SetActive(false);

      this.GameOverGameObject.SetActive(true);

      Transform t = this.GameOverImage.transform;
      // The panel image starts at z -12, and only its z is tweened, to 1.85 over 0.5 s.
      t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, -12f);
      HOTween.To(t, 0.5f, new TweenParms().Prop("localPosition", new PlugVector3Z(1.85f)));

      this.GameOverBG.color = new Color(1f, 1f, 1f, 0f);
      // Medal sprites are made transparent only when active, since GameController shows them only
      // for 10 or more points.
      if (GameOverMedal.gameObject.activeSelf) this.GameOverMedal.color = new Color(1f, 1f, 1f, 0f);
      if (GameOverMedalBG.gameObject.activeSelf) this.GameOverMedalBG.color = new Color(1f, 1f, 1f, 0f);

      this.Invoke("FadeInTheRestOfGameOver", 0.25f);

      this.GameOverText.SetActive(true);

      Destroy(this.GameOverShare.gameObject);

      // Each label keeps its color and only its alpha drops to 0, so FadeInTheRestOfGameOver can
      // fade it back to the same color.
      GameOverBest.color = new Color(GameOverBest.color.r, GameOverBest.color.g, GameOverBest.color.b, 0f);
      GameOverHighScoreValue.color = new Color(GameOverHighScoreValue.color.r, GameOverHighScoreValue.color.g, GameOverHighScoreValue.color.b, 0f);
      GameOverOk.color = new Color(GameOverOk.color.r, GameOverOk.color.g, GameOverOk.color.b, 0f);
      GameOverScore.color = new Color(GameOverScore.color.r, GameOverScore.color.g, GameOverScore.color.b, 0f);
      GameOverScoreValue.color = new Color(GameOverScoreValue.color.r, GameOverScoreValue.color.g, GameOverScoreValue.color.b, 0f);
   }

   private void FadeInTheRestOfGameOver()
   {
      HOTween.To(GameOverBest, 0.5f, new TweenParms().Prop("color", new Color(GameOverBest.color.r, GameOverBest.color.g, GameOverBest.color.b, 1f)));
      HOTween.To(GameOverHighScoreValue, 0.5f, new TweenParms().Prop("color", new Color(GameOverHighScoreValue.color.r, GameOverHighScoreValue.color.g, GameOverHighScoreValue.color.b, 1f)));
      HOTween.To(GameOverOk, 0.5f, new TweenParms().Prop("color", new Color(GameOverOk.color.r, GameOverOk.color.g, GameOverOk.color.b, 1f)));
      HOTween.To(GameOverScore, 0.5f, new TweenParms().Prop("color", new Color(GameOverScore.color.r, GameOverScore.color.g, GameOverScore.color.b, 1f)));
      HOTween.To(GameOverScoreValue, 0.5f, new TweenParms().Prop("color", new Color(GameOverScoreValue.color.r, GameOverScoreValue.color.g, GameOverScoreValue.color.b, 1f)));
      // This fires just after the 0.5 s fades end, so the buttons come alive only once the text is
      // fully shown, about 0.8 s after GameOver began.
      Invoke("GameOverColorTweensDone", .55f);

      HOTween.To(GameOverBG,0.5f, "color", Color.white);
      HOTween.To(GameOverMedal,0.5f, "color", Color.white);
      HOTween.To(GameOverMedalBG,0.5f, "color", Color.white);
   }

   private void GameOverColorTweensDone()
   {
      // GetComponentsInChildren without arguments skips inactive children, so only buttons on
      // active objects get enabled.
      UIButton[] buttons = GameOverText.GetComponentsInChildren<UIButton>();
      foreach (UIButton button in buttons)
      {
         button.enabled = true;
      }
   }


}
