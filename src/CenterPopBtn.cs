/*
 * Chooses which single promotional button, if any, appears in the middle of the retry screen:
 * rate, gift, lottery, or a rewarded-video offer for coins or quick starts. ViewNormal tries the
 * Check methods in priority order, and most of them flip a private toggle on every call, so the
 * same offer tends to alternate between screens. StartView then turns on only the chosen button
 * and hides the whole panel when nothing was chosen. Init must run first, because it caches the
 * save and stat data and builds allBtns. Ad rewards arrive through ADManager events that are added
 * just before an ad is shown and removed on reward or decline.
 */
using System;
using GameAnalyticsSDK;
using UnityEngine;

public class CenterPopBtn : MonoBehaviour, ILifeCycle
{
  /// <summary>
  /// Despite the key's text, the stored value is read as the time the next gift becomes available.
  /// GiftTimer reads the same key.
  /// </summary>
  public const string NEXT_FREE_GIFT_DATETIME = "LAST_PICKED_BONUS_DATETIME";
  private const string IS_USER_RATED_GAME = "IS_USER_RATED_GAME";
#pragma warning disable CS0649
  [SerializeField]
  GameObject adMoneyCenterBtn;
  [SerializeField]
  GameObject giftCenterBtn;
  [SerializeField]
  GameObject lotteryCenterButton;
  [SerializeField]
  GameObject adQuickCenterBtn;
  [SerializeField]
  GameObject rateCenterBtn;
  [SerializeField]
  HeroesCollection heroesCollection;
  [SerializeField]
  PlayBtn playBtn;
#pragma warning restore CS0649
  private GameObject[] allBtns;
  private bool isViewLottery;
  private bool isViewGift;
  private bool isViewAd;
  private bool isViewRate;
  private SaveData _saveData;
  private StatData _statData;

  private CanvasGroupsInvisibleOnEnable[] allAnimationBtns;

  public void Init()
  {
    this._saveData = SimpleSingelton<SaveDataFile>.Instance.Data;
    this._statData = SimpleSingelton<StatisticDataFile>.Instance.Data;
    // StartView matches by reference, so the order of this array does not matter.
    this.allBtns = new GameObject[5] { this.adMoneyCenterBtn, this.giftCenterBtn, this.lotteryCenterButton, this.adQuickCenterBtn, this.rateCenterBtn };
    ADManager.RequestAdIfNeed(ADManager.ADType.RewardedVideo);
    this.allAnimationBtns = this.GetComponentsInChildren<CanvasGroupsInvisibleOnEnable>();
  }

  public void WhenShowScreen()
  {
    foreach (var anim in this.allAnimationBtns)
    {
      anim.StartInvisible();
    }
  }

  public void ViewPrize()
  {
    this.StartView(this.giftCenterBtn);
  }

  public void ViewLottery()
  {
    this.StartView(this.lotteryCenterButton);
  }

  /// <summary>
  /// Offline, only gift and lottery are tried. Online, the sequence repeats gift, lottery and video
  /// after the first pass, so a check that failed only because its toggle flipped off gets a second
  /// call that flips it back on.
  /// </summary>
  public void ViewNormal()
  {
    GameObject btnView = null;
    if (!CheckInternet.IsConnectedToInternet)
    {
      if (btnView == null)
        btnView = this.CheckGift();
      if (btnView == null)
        btnView = this.CheckLottery();
      this.StartView(btnView);
    }
    else
    {
      btnView = this.CheckRate();
      if (btnView == null)
        btnView = this.CheckGift();
      if (btnView == null)
        btnView = this.CheckLottery();
      if (btnView == null)
        btnView = this.CheckVideo();
      if (btnView == null)
        btnView = this.CheckGift();
      if (btnView == null)
        btnView = this.CheckLottery();
      if (btnView == null)
        btnView = this.CheckVideo();
      this.StartView(btnView);
    }
  }

  private void StartView(GameObject btnView)
  {
    // A null choice hides the panel, and the loop below also hides every button, since none equals
    // null.
    this.gameObject.SetActive(btnView != null);
    for (int i = 0; i < this.allBtns.Length; ++i)
    {
      GameObject btn = this.allBtns[i];
      btn.SetActive(btn == btnView);
    }
  }

  public void WhenCloseScreen()
  {
    this.gameObject.SetActive(false);
  }

  /// <summary>
  /// False when the key was never stored; DateTime.Parse throws if the stored text is not a valid
  /// date.
  /// </summary>
  private bool IsBonusGameMinutesPassed
  {
    get
    {
      if (PlayerPrefs.HasKey(NEXT_FREE_GIFT_DATETIME))
        return DateTime.Now > DateTime.Parse(PlayerPrefs.GetString(NEXT_FREE_GIFT_DATETIME));
      return false;
    }
  }

  private GameObject CheckRate()
  {
    if (PlayerPrefs.HasKey(IS_USER_RATED_GAME) && PlayerPrefs.GetInt(IS_USER_RATED_GAME) == 1)
      return null;
    // Example: 2 heroes bought with a best distance of 350 and 25 attempts earns the prompt, while
    // 2 heroes, best 200 and 25 attempts does not.
    bool isRateEarned = this._saveData.CountBoughtHeroes >= 4 || this._saveData.BestDistance >= 300f;
    isRateEarned &= this._statData.CountTotalAttempts >= 20;
    // The toggle flips even when the prompt is not earned, so at most every other call offers the
    // rating.
    this.isViewRate = !this.isViewRate;
    if (isRateEarned && this.isViewRate)
      return this.rateCenterBtn;
    return null;
  }

  public void OnRateClick()
  {
    this.rateCenterBtn.SetActive(false);
    Prime31.EtceteraAndroid.openReviewPageInPlayStore(false);
    // Once this flag is 1, CheckRate returns null at its first line from then on.
    PlayerPrefs.SetInt(IS_USER_RATED_GAME, 1);
    PlayerPrefs.Save();
  }

  private GameObject CheckGift()
  {
    this.isViewGift = !this.isViewGift;
    if (this.isViewGift && this.IsBonusGameMinutesPassed)
      return this.giftCenterBtn;
    return null;
  }

  private GameObject CheckLottery()
  {
    // With every hero bought the lottery is never offered, and the toggle is left unchanged.
    if (SimpleSingelton<SaveDataFile>.Instance.Data.CountBoughtHeroes >= this.heroesCollection.getMaxHeroes())
      return null;
    this.isViewLottery = !this.isViewLottery;
    if (this.isViewLottery && SimpleSingelton<SaveDataFile>.Instance.Data.Coins >= 100)
      return this.lotteryCenterButton;
    return null;
  }

  private GameObject CheckVideo()
  {
    // A true result from this call suppresses any video offer.
    if (ADManager.RequestAdIfNeed(ADManager.ADType.RewardedVideo))
      return null;
    // Example: best distance 260 and 0 quick starts makes successive calls alternate between the
    // quick-start and money buttons; with any quick starts left, only the money button is offered.
    if (SimpleSingelton<SaveDataFile>.Instance.Data.BestDistance >= 250f && this._saveData.CountQuickStart < 1)
    {
      this.isViewAd = !this.isViewAd;
      return this.isViewAd ? this.adQuickCenterBtn : this.adMoneyCenterBtn;
    }
    return this.adMoneyCenterBtn;
  }

  public void ShowAdForGold()
  {
    // The panel is hidden before the connection check, so a click while offline just closes it.
    this.gameObject.SetActive(false);
    if (!CheckInternet.FastCheckInternetConnection)
      return;
    // Handlers are added before the ad starts so the reward or decline callback is not missed.
    this.AddAdEvents();
    ADManager.ShowAD(ADManager.RewardType.Coin);
  }

  public void ShowAdForQuickStart()
  {
    this.gameObject.SetActive(false);
    if (!CheckInternet.FastCheckInternetConnection)
      return;
    this.AddAdEvents();
    ADManager.ShowAD(ADManager.RewardType.Boost);
  }

  private void OnRewardRequested(ADManager.RewardType reward)
  {
    // Both handlers are removed first, so each subscription grants at most one reward.
    this.OnAdDeclined();
    if (reward == ADManager.RewardType.Coin)
    {
      this._saveData.Coins += 20;
      // Sends the new total and the amount added, 20.
      Messenger.Broadcast<int, int>("OnIncreaseCountCoins", this._saveData.Coins, 20);
      SimpleSingelton<SaveDataFile>.Instance.Save();
      GameAnalytics.NewDesignEvent(GameAnalyticsEvent.ViewedAdForGold);
      GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, "Coin", 20.0f, "ViewAdItem", "ViewAdId");
      Prime31.FlurryAnalytics.logEvent("ViewedAdForCoins", false);
    }
    else if (reward == ADManager.RewardType.Boost)
    {
      this._saveData.CountQuickStart += 5;
      SimpleSingelton<SaveDataFile>.Instance.Save();
      // The play buttons are only rebuilt while the parent screen is visible; closing first and
      // then StartView lets the quick-start button show the new count.
      if (this.transform.parent.gameObject.activeInHierarchy)
      {
        this.playBtn.WhenFinishedClosing();
        this.playBtn.StartView();
      }
      GameAnalytics.NewDesignEvent(GameAnalyticsEvent.ViewedAdForHyperJump);
      GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, "HyperJump", 5.0f, "ViewAdItem", "ViewAdId");
      Prime31.FlurryAnalytics.logEvent("ViewedAdForHyperJump", false);
    }
  }

  private void AddAdEvents()
  {
    ADManager.RewardRequested += this.OnRewardRequested;
    ADManager.AdDeclined += this.OnAdDeclined;
  }

  private void OnAdDeclined()
  {
    ADManager.RewardRequested -= this.OnRewardRequested;
    ADManager.AdDeclined -= this.OnAdDeclined;
  }
}
