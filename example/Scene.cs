/*
 * Creates the whole scene by hand: game objects, their components, private serialized fields set
 * through reflection, animator trigger-to-state tables and button listeners. Objects are made
 * before anything that refers to them, such as SetField calls and click lambdas. The screen array
 * must follow ScreensUI order. Every object is created active and the screens are switched off
 * last. Build returns the level's LevelRun, and Engine.Start is meant to follow.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene as the engine would load it: objects, components, serialized fields,
/// animator controllers and button wiring. The screens start inactive.
/// </summary>
public static class Scene
{
  /// <summary>
  /// Returns the level stand-in, which ends runs.
  /// </summary>
  public static LevelRun Build()
  {
    // Engine.SendMessage visits objects in creation order, so RootLauncher.Start runs before the
    // Start of the LevelRun on Level.
    var launcher = Add("Root").AddComponent<RootLauncher>();
    var hero = Add("Hero").AddComponent<HeroInputDetector>();
    var level = Add("Level");
    var baseDataLevel = level.AddComponent<BaseDataLevel>();
    var heroesObject = Add("Heroes");
    var heroes = heroesObject.AddComponent<HeroesCollection>();
    // Creates six inactive children, Hero1 to Hero6, so getMaxHeroes returns 6.
    heroes.heroes = Enumerable.Range(1, 6).Select(i => Add("Hero" + i, heroesObject, false)).ToArray();

    var retryObject = Add("RetryScreen");
    var retry = retryObject.AddComponent<RetryScreen>();
    // The arguments come in trigger-then-state pairs, for example "Open" moves to
    // "RetryScreenOpen". An odd count would throw at index i + 1.
    AddAnimator(retryObject, "Open", "RetryScreenOpen", "OpenSpecial", "RetryScreenOpenSpecial", "Close", "RetryScreenClose");
    var background = Add("Background", retryObject).AddComponent<Image>();
    // A default Color is all zeros, so this is black at alpha 0.8.
    background.color = new Color { a = 0.8f };
    var record = Add("Record", retryObject);
    // The Text and the RecordText share the Record object, and the RecordText's field points at
    // that same Text.
    record.AddComponent<RecordText>().TextField = record.AddComponent<Text>();
    var giftObject = Add("GiftTimer", retryObject);
    var gift = giftObject.AddComponent<GiftTimer>();
    Add("Label", giftObject).AddComponent<Text>();

    var centerObject = Add("CenterPopBtn", retryObject);
    var center = centerObject.AddComponent<CenterPopBtn>();
    // Each offer is a button with a CanvasGroup, which
    // CanvasGroupsInvisibleOnEnable.StartInvisible can fade to alpha 0.
    GameObject Offer(string name, Action onClick)
    {
      var offer = AddButton(name, centerObject, onClick);
      offer.AddComponent<CanvasGroup>();
      offer.AddComponent<CanvasGroupsInvisibleOnEnable>();
      return offer;
    }
    SetField(center, "adMoneyCenterBtn", Offer("AdMoney", center.ShowAdForGold));
    SetField(center, "giftCenterBtn", Offer("Gift", () => retry.OpenLottery(false)));
    SetField(center, "lotteryCenterButton", Offer("Lottery", () => retry.OpenLottery(true)));
    SetField(center, "adQuickCenterBtn", Offer("AdQuickStart", center.ShowAdForQuickStart));
    SetField(center, "rateCenterBtn", Offer("Rate", center.OnRateClick));
    SetField(center, "heroesCollection", heroes);

    var playObject = Add("PlayBtn", retryObject);
    var play = playObject.AddComponent<PlayBtn>();
    play.root = launcher;
    play.retryBtn = AddButton("Retry", playObject, play.OnRetry);
    // The Retry and QuickStart buttons start inactive, so "click Retry" finds nothing until
    // something activates them.
    play.retryBtn.SetActive(false);
    play.retryBtnAnimator = AddAnimator(play.retryBtn, "Open", "PlaybtnRetryOpen", "Close", "PlaybtnRetryInit");
    play.quickBtn = AddButton("QuickStart", playObject, play.OnQuickStart);
    play.quickBtn.SetActive(false);
    play.quickBtnAnimator = AddAnimator(play.quickBtn, "Open", "PlaybtnQuickStartOpen", "Close", "PlaybtnQuickStartInit");
    play.quickTxt = Add("Count", play.quickBtn).AddComponent<Text>();
    // This can only be set once play exists, because CenterPopBtn needs the PlayBtn.
    SetField(center, "playBtn", play);
    gift.centerPopBtn = center;

    AddButton("Settings", retryObject, retry.OnSettings);
    AddButton("Leaderboard", retryObject, retry.onShowLeaderboard);
    AddButton("Achievements", retryObject, retry.onShowAchievments);
    AddButton("Share", retryObject, retry.onSharePopUp);
    AddButton("Shop", retryObject, retry.OpenHeroesShop);
    SetField(retry, "centerPopBtn", center);
    SetField(retry, "playBtn", play);
    SetField(retry, "baseDataLevel", baseDataLevel);
    SetField(retry, "backImg", background);

    var settingsObject = Add("SettingsScreen");
    var settings = settingsObject.AddComponent<SettingsScreen>();
    AddButton("Controls", settingsObject, settings.OnSelectControl);
    AddButton("Back", settingsObject, () => settings.Close(true));

    var selectObject = Add("SelectControllScreen");
    var select = selectObject.AddComponent<SelectControllScreen>();
    ControlBtn AddControl(string name, Action onClick)
    {
      var control = AddButton(name, selectObject, onClick);
      Add("Back", control).AddComponent<Image>();
      Add("Icon", control).AddComponent<Image>();
      return control.AddComponent<ControlBtn>();
    }
    select.inputer = hero;
    select.swipeBtn = AddControl("Swipe", select.OnChangeControlToSwipe);
    select.tapBtn = AddControl("Tap", select.OnChangeControlToTap);
    select.gamepad = AddControl("Gamepad", select.OnChangeControlGamepad);
    AddButton("SmartTap", selectObject, select.OnChangeControlToSmartTap);
    AddButton("FollowTouch", selectObject, select.OnChangeControlToFollowTouch);
    select.backBtn = AddButton("Back", selectObject, select.OnOk);
    // UnityEvent runs its listeners in the order they were added, so select.OnOk runs before the
    // restart.
    select.playBtn = AddButton("Play", selectObject, select.OnOk, () => launcher.RestartGame(false));

    var bestObject = Add("BestResultScreen");
    var best = bestObject.AddComponent<BestResultScreen>();
    AddButton("Continue", bestObject, () => launcher.RestartGame(false));

    var shopObject = Add("ShopScreen");
    var shop = shopObject.AddComponent<GameScreen>();
    Add("Title", shopObject).AddComponent<Text>().text = "Heroes shop";
    AddButton("Back", shopObject, () => shop.Close(true));

    var lotteryObject = Add("GravityLotteryScreen");
    var lottery = lotteryObject.AddComponent<GravityLotteryScreen>();
    lottery.title = Add("Title", lotteryObject).AddComponent<Text>();
    AddButton("Back", lotteryObject, () => lottery.Close(true));

    // RootLauncher indexes this array by (int)ScreensUI, so the order must match the enum. For
    // example, ShopScreen is 4 and gives shop.
    var screens = new GameScreen[] { retry, settings, select, best, shop, lottery };
    SetField(launcher, "screens", screens);
    foreach (var screen in screens)
    {
      // Switching the screens off after their children exist leaves the children active themselves
      // but inactive in the hierarchy. Engine.Start therefore skips them.
      screen.gameObject.SetActive(false);
    }
    // LevelRun is added after BaseDataLevel on the same object, so its GetComponent<BaseDataLevel>
    // call finds that component.
    return level.AddComponent<LevelRun>();
  }

  private static GameObject Add(string name, GameObject parent = null, bool active = true)
  {
    var gameObject = new GameObject(name);
    // A null parent passes null, which leaves the object as a root.
    gameObject.transform.SetParent(parent?.transform);
    gameObject.SetActive(active);
    return gameObject;
  }

  /// <summary>
  /// Zero or more listeners are added in the order given.
  /// </summary>
  private static GameObject AddButton(string name, GameObject parent, params Action[] onClick)
  {
    var button = Add(name, parent);
    var clicked = button.AddComponent<Button>().onClick;
    foreach (var call in onClick)
    {
      clicked.AddListener(call);
    }
    return button;
  }

  private static Animator AddAnimator(GameObject gameObject, params string[] triggersAndStates)
  {
    var animator = gameObject.AddComponent<Animator>();
    for (int i = 0; i < triggersAndStates.Length; i += 2)
    {
      animator.controller[triggersAndStates[i]] = triggersAndStates[i + 1];
    }
    return animator;
  }

  /// <summary>
  /// Sets a serialized field, private ones too, as the engine's loader does.
  /// </summary>
  private static void SetField(object target, string field, object value)
  {
    // GetField searches only the runtime type's own private fields, not private fields of a base
    // class. A name that doesn't match returns null, so SetValue then throws
    // NullReferenceException.
    target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
  }
}
