/*
 * Screen shown between runs. WhenShowScreen restores normal time, moves the launch type from
 * ZeroTutorial to FirstPrize100 once the tutorial is complete, and then picks the open animation
 * and the center content from the launch type. Each exit path fires the Close trigger and runs
 * ClosingScreen, which waits for the close animations, deactivates the screen and then opens the
 * shop, the lottery or the stored return screen. A static instance, set in Init, lets other code
 * start the background fade through BeginFadeBack.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Utils;

public class RetryScreen : GameScreen
{
  /// <summary>
  /// These hashes are compared against shortNameHash of the current animator states in
  /// ClosingScreen.
  /// </summary>
  private static int CloseStateHash = Animator.StringToHash("RetryScreenClose");
  private static int BtnRetryCloseStateHash = Animator.StringToHash("PlaybtnRetryInit");
  private static int BtnQuickCloseStateHash = Animator.StringToHash("PlaybtnQuickStartInit");

  private const string OpenTriger = "Open";
  private const string CloseTriger = "Close";
  private const string OpenSpecialTriger = "OpenSpecial";
  private const float TimeFadeToBackground = 0.5f;

#pragma warning disable CS0649
  [SerializeField]
  private CenterPopBtn centerPopBtn;

  [SerializeField]
  private PlayBtn playBtn;

  [SerializeField]
  private BaseDataLevel baseDataLevel;
#pragma warning restore CS0649

  private SaveData saveData;
  private Animator animator;

  private static RetryScreen instance;
  [SerializeField]
  private Image backImg;
  Color backColor;
  float alphaBackColor;

  /// <summary>
  /// The instance is set in Init, so this can only be used after Init has run.
  /// </summary>
  public static void BeginFadeBack()
  {
    instance.StartFadeBack();
  }

  public void StartFadeBack()
  {
    this.StartCoroutine(FadeBack());
  }

  IEnumerator FadeBack()
  {
    backColor.a = 0;
    backImg.color = backColor;
    // With linear easing the alpha grows in step with time: at t = 0.25 it is half of the stored
    // alpha.
    for (float t = 0; t <= TimeFadeToBackground; t += Time.deltaTime)
    {
      backColor.a = alphaBackColor * Easing.EaseIn((t / TimeFadeToBackground), EasingType.Linear);
      backImg.color = backColor;
      yield return null;
    }
    // The loop can end before t reaches 0.5, so the final alpha is set exactly here.
    backColor.a = alphaBackColor;
    backImg.color = backColor;
  }

  public override void Init()
  {
    base.Init();

    this.animator = GetComponent<Animator>();
    this.saveData = SimpleSingelton<SaveDataFile>.Instance.Data;
    instance = this;
    backColor = backImg.color;
    // The alpha set on the image at Init becomes the fade target.
    alphaBackColor = backImg.color.a;
  }

  public void OnSettings()
  {
    this.Close(false);
    this.Parent.ShowScreen(ScreensUI.SettingsScreen, this);
  }

  public override void WhenShowScreen()
  {
    Time.timeScale = 1;
    base.WhenShowScreen();

    // This move happens once; the new launch type is saved.
    if (this.baseDataLevel.isTutorialComplete && this.saveData.LaunchType == SaveData.TypeLaunch.ZeroTutorial)
    {
      this.saveData.LaunchType = SaveData.TypeLaunch.FirstPrize100;
      SimpleSingelton<SaveDataFile>.Instance.Save();
    }
    switch (this.saveData.LaunchType)
    {
      // Обучение
      case SaveData.TypeLaunch.ZeroTutorial:
        this.animator.SetTrigger(OpenTriger);
        this.playBtn.StartView();
        break;
      // Подарок после обучения с призом 100
      case SaveData.TypeLaunch.FirstPrize100:
        this.animator.SetTrigger(OpenSpecialTriger);
        this.centerPopBtn.ViewPrize();
        break;
      case SaveData.TypeLaunch.SecondLottery:
        this.animator.SetTrigger(OpenSpecialTriger);
        this.centerPopBtn.ViewLottery();
        break;
      default:
        this.animator.SetTrigger(OpenTriger);
        this.playBtn.StartView();
        this.centerPopBtn.ViewNormal();
        break;
    }
  }
  public void onShowLeaderboard()
  {
    SocialServices.SocialServiceBinder.Instance.ShowDefaultLeaderboard();
  }
  public void onShowAchievments()
  {
    SocialServices.SocialServiceBinder.Instance.ShowDefaultAchievementsUI();
  }
  public void onSharePopUp()
  {
    this.Parent.CloseScreensAll();
    BestResultScreen.isTopScore = true;
    this.Parent.ShowScreen(ScreensUI.BestResultScreen, null);
  }

  public void OpenHeroesShop()
  {
    this.WhenCloseScreen();
    this.animator.SetTrigger(CloseTriger);
    // The flags select the shop as the next screen.
    StartCoroutine(this.ClosingScreen(false, true, false, false));
  }

  public void OpenLottery(bool isHero = true)
  {
    this.WhenCloseScreen();
    this.animator.SetTrigger(CloseTriger);
    StartCoroutine(this.ClosingScreen(false, false, true, isHero));
  }

  public override void Close(bool isReturn)
  {
    // Coroutines cannot be started on an inactive object, so closing an already hidden screen does
    // nothing.
    if (!gameObject.activeInHierarchy)
      return;

    WhenCloseScreen();
    this.animator.SetTrigger(CloseTriger);
    StartCoroutine(this.ClosingScreen(isReturn, false, false, false));
  }

  private IEnumerator ClosingScreen(bool isReturn, bool isOpenShop, bool isOpenLottery, bool isHero)
  {
    // The conditions are joined with &&, so the wait ends as soon as any one of the three
    // animators reaches its close state.
    while (animator.GetCurrentAnimatorStateInfo(0).shortNameHash != CloseStateHash &&
        playBtn.retryBtnAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash != BtnRetryCloseStateHash &&
        playBtn.quickBtnAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash != BtnQuickCloseStateHash)
      yield return new WaitForEndOfFrame();
    //Wait for animations
    yield return new WaitForEndOfFrame();

    this.playBtn.WhenFinishedClosing();
    gameObject.SetActive(false);

    if (isOpenShop)
      this.playBtn.root.OpenShop(true);
    else if (isOpenLottery)
      this.playBtn.root.OpenGravityLottery(isHero);
    else if (isReturn && this._returnScreen != null)
    {
      this._returnScreen.Show(null);
      // Cleared so a later close does not reopen the same screen.
      this._returnScreen = null;
    }
  }
}
