using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts the example's scene as the host does, with a data folder of its own, and types
/// the host's commands. They share static state, so they stay in this one class, one at a time.
/// </summary>
public class GameTests
{
  /// <summary>
  /// Collects all console output, including output from launches; it is never cleared, so a test
  /// that starts twice searches the text of both runs.
  /// </summary>
  private readonly StringWriter log = new StringWriter();
  /// <summary>
  /// Temporary folder of the latest start, used as the persistent data path; it is not deleted
  /// afterwards.
  /// </summary>
  private string data;

  /// <summary>
  /// With a save, it is past the tutorial unless the preparation says otherwise.
  /// </summary>
  private void Start(Action<SaveData> save = null, int attempts = 0, string prefs = null)
  {
    // Static state would otherwise carry over between starts and tests: the engine's roots, the
    // messenger's listeners and the cached file singletons are all reset through reflection.
    Engine.Clear();
    ((IDictionary)typeof(Messenger).GetField("listeners", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    foreach (var singleton in new[] { typeof(SimpleSingelton<SaveDataFile>), typeof(SimpleSingelton<StatisticDataFile>) })
    {
      // Nulling the cached instance means no data loaded from an earlier folder is reused.
      singleton.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }
    BestResultScreen.isTopScore = false;
    Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    // Each start gets a fresh empty folder, so without a save callback no save file exists and the
    // game sees a new player.
    Application.persistentDataPath = this.data = Directory.CreateTempSubdirectory().FullName;
    if (save != null)
    {
      var saveFile = new SaveDataFile();
      // Normal is set before the callback, so the callback can still choose another launch type.
      saveFile.Data.LaunchType = SaveData.TypeLaunch.Normal;
      save(saveFile.Data);
      saveFile.Save();
    }
    // The statistics file is written on every start, with the attempt count given (0 by default).
    var statFile = new StatisticDataFile();
    statFile.Data.CountTotalAttempts = attempts;
    statFile.Save();
    if (prefs != null)
    {
      // The prefs text is written as given; GiftDue builds one with a gift time.
      File.WriteAllText(Path.Combine(this.data, "prefs.json"), prefs);
    }
    // The output is redirected before the launch, so messages printed while launching are captured
    // too.
    Console.SetOut(this.log);
    ConsoleHost.Launch();
  }

  private static void Do(params string[] commands)
  {
    foreach (var command in commands)
    {
      ConsoleHost.Step(command);
    }
  }

  /// <summary>
  /// Leaving the retry screen and coming back makes it pick its center offer again, which the offer
  /// tests step through.
  /// </summary>
  private static void Reshow() => Do("click Settings", "click Back");

  /// <summary>
  /// The first path segment names a root object, and each later segment names a child of the one
  /// before, so every segment must exist.
  /// </summary>
  private static GameObject Find(string path)
  {
    var names = path.Split('/');
    var transform = Engine.Roots.First(root => root.name == names[0]).transform;
    foreach (var name in names.Skip(1))
    {
      transform = transform.Find(name);
    }
    return transform.gameObject;
  }

  /// <summary>
  /// activeInHierarchy also counts an object as hidden when any parent is inactive.
  /// </summary>
  private static bool Shown(string path) => Find(path).activeInHierarchy;
  private static string Text(string path) => Find(path).GetComponent<Text>().text;
  /// <summary>
  /// Each read loads the file from disk, so changes that exist only in memory do not appear until
  /// the game saves them.
  /// </summary>
  private static SaveData Saved => new SaveDataFile().Data;
  /// <summary>
  /// A negative number of seconds puts the gift time in the past; for example, GiftDue(-60) means
  /// the gift became due a minute ago.
  /// </summary>
  private static string GiftDue(double seconds) => "{\"LAST_PICKED_BONUS_DATETIME\":\"" + DateTime.Now.AddSeconds(seconds).ToString("s") + "\"}";

  private static string Offer()
  {
    var center = Find("RetryScreen/CenterPopBtn").transform;
    // The names of the visible offers are joined in child order, and the result is empty when no
    // offer is shown.
    return string.Join(",", Enumerable.Range(0, center.childCount).Select(center.GetChild).Where(offer => offer.gameObject.activeInHierarchy).Select(offer => offer.gameObject.name));
  }

  [Fact]
  public void StartsWithControlSelectionOnlyForANewPlayer()
  {
    this.Start();
    Assert.True(Shown("SelectControllScreen/Play"));
    Assert.False(Shown("SelectControllScreen/Back"));
    this.Start(save => { });
    Assert.True(Shown("RetryScreen"));
    Assert.False(Shown("SelectControllScreen"));
  }

  [Fact]
  public void ControlSelectionHighlightsTheChoiceAndSavesItOnOk()
  {
    this.Start(save => { });
    // Picking SmartTap marks the Tap entry, as the asserts below check.
    Do("click Settings", "click Controls", "click Tap", "click SmartTap");
    Assert.True(Shown("SelectControllScreen/Back"));
    Assert.False(Shown("SelectControllScreen/Play"));
    foreach (var control in new[] { "Swipe", "Tap", "Gamepad" })
    {
      Assert.Equal(control == "Tap", Find("SelectControllScreen/" + control + "/Back").GetComponent<Image>().enabled);
      Assert.Equal(control == "Tap" ? Color.black : Color.white, Find("SelectControllScreen/" + control + "/Icon").GetComponent<Image>().color);
    }
    // Nothing is saved until Back, so the disk still holds Swipe.
    Assert.Equal(HeroInputDetector.ControlType.Swipe, Saved.Control);
    Do("click Back");
    Assert.Equal(HeroInputDetector.ControlType.SmartTap, Saved.Control);
    Assert.True(Shown("SettingsScreen"));
    Do("click Back");
    Assert.True(Shown("RetryScreen"));
  }

  [Fact]
  public void ACrashAfterTheTutorialShowsTheDistanceAndTheGift()
  {
    this.Start();
    // A new player's first run goes from control selection straight to a crash at 120.
    Do("click Play", "crash 120", "wait 1");
    Assert.Equal("120", Text("RetryScreen/Record"));
    Assert.Equal(120f, (float)Saved.BestDistance);
    Assert.Equal(1, new StatisticDataFile().Data.CountTotalAttempts);
    Assert.Equal(0.8f, Find("RetryScreen/Background").GetComponent<Image>().color.a);
    Assert.Equal(SaveData.TypeLaunch.FirstPrize100, Saved.LaunchType);
    Assert.Equal("Gift", Offer());
    Assert.False(Shown("RetryScreen/PlayBtn/Retry"));
  }

  [Fact]
  public void QuickStartOrRetryBeginsARun()
  {
    this.Start(save => save.CountQuickStart = 2);
    Assert.Equal("2", Text("RetryScreen/PlayBtn/QuickStart/Count"));
    Assert.False(Shown("RetryScreen/PlayBtn/Retry"));
    Do("click QuickStart");
    Assert.Equal(1, Saved.CountQuickStart);
    Assert.Contains("Run started (quick start)", this.log.ToString());
    Assert.False(Shown("RetryScreen"));

    // A run of 50 leaves the best of 120 in place.
    this.Start(save => save.BestDistance = 120);
    Do("click Retry", "crash 50");
    Assert.Equal("50", Text("RetryScreen/Record"));
    Assert.Equal(120f, (float)Saved.BestDistance);
  }

  [Fact]
  public void TheSpecialLaunchesLeadThroughTheLotteriesToTheNormalScreen()
  {
    // The launch types step from FirstPrize100 through SecondLottery to Normal, one lottery screen
    // at a time.
    this.Start(save => save.LaunchType = SaveData.TypeLaunch.FirstPrize100);
    Do("click Gift");
    Assert.Equal("Gift lottery", Text("GravityLotteryScreen/Title"));
    Do("click Back");
    Assert.Equal(SaveData.TypeLaunch.SecondLottery, Saved.LaunchType);
    Assert.Equal("Lottery", Offer());
    Do("click Lottery");
    Assert.Equal("Hero lottery", Text("GravityLotteryScreen/Title"));
    Do("click Back");
    Assert.Equal(SaveData.TypeLaunch.Normal, Saved.LaunchType);
    Assert.True(Shown("RetryScreen/PlayBtn/Retry"));
  }

  [Fact]
  public void TheCenterOfferFollowsItsRules()
  {
    // With a best of 300 and 20 attempts, the offer alternates between Rate and AdQuickStart on
    // each reshow.
    this.Start(save => save.BestDistance = 300, 20);
    Assert.Equal("Rate", Offer());
    Reshow();
    Assert.Equal("AdQuickStart", Offer());
    Reshow();
    Assert.Equal("Rate", Offer());

    this.Start(save => { });
    Assert.Equal("AdMoney", Offer());
    Do("offline");
    Reshow();
    Assert.Equal("", Offer());
    // This changes only the in-memory data, which the next reshow reads.
    SimpleSingelton<SaveDataFile>.Instance.Data.Coins = 150;
    Reshow();
    Assert.Equal("Lottery", Offer());

    // With six bought heroes, 150 coins no longer bring up Lottery.
    this.Start(save => { save.Coins = 150; save.CountBoughtHeroes = 6; });
    Assert.Equal("AdMoney", Offer());

    this.Start(save => { }, 0, GiftDue(-60));
    Assert.Equal("Gift", Offer());
  }

  [Fact]
  public void AdsRewardCoinsAndQuickStartsOnlyOnline()
  {
    this.Start(save => { });
    // The AdMoney button is still visible until a reshow, but clicking it while offline pays
    // nothing.
    Do("offline", "click AdMoney");
    Assert.Equal(0, (int)Saved.Coins);
    Do("online");
    Reshow();
    Do("click AdMoney");
    Assert.Equal(20, (int)Saved.Coins);

    this.Start(save => save.BestDistance = 300);
    // Starting from no quick starts, the ad grants five.
    Do("click AdQuickStart");
    Assert.Equal(5, Saved.CountQuickStart);
    Assert.Equal("5", Text("RetryScreen/PlayBtn/QuickStart/Count"));
  }

  [Fact]
  public void RatingIsKeptAndNotOfferedAgain()
  {
    this.Start(save => save.BestDistance = 300, 20);
    Do("click Rate");
    Assert.Contains("\"IS_USER_RATED_GAME\":\"1\"", File.ReadAllText(Path.Combine(this.data, "prefs.json")));
    // Two reshows pass both steps of the alternation, so Rate would have come back if it were
    // still offered.
    Reshow();
    Reshow();
    Assert.NotEqual("Rate", Offer());
  }

  [Fact]
  public void TheGiftTimerCountsDownToTheGift()
  {
    this.Start(save => { }, 0, GiftDue(90 * 60 + 30));
    // About an hour and a half ahead, the label shows two fields, while near zero it shows three.
    Assert.Equal("01:30", Text("RetryScreen/GiftTimer/Label"));

    this.Start(save => { }, 0, GiftDue(2));
    // The range 0 to 2 allows for the time that passes between writing the prefs and reading the
    // label.
    Assert.Matches("^00:00:0[0-2]$", Text("RetryScreen/GiftTimer/Label"));
    Assert.Equal("AdMoney", Offer());
    // Once the due time has passed, the gift replaces AdMoney and the timer label hides, without
    // any reshow.
    Do("wait 2.5");
    Assert.Equal("Gift", Offer());
    Assert.False(Shown("RetryScreen/GiftTimer/Label"));
  }

  [Fact]
  public void TheRetryScreenLeadsToTheOtherScreensAndBack()
  {
    this.Start(save => { });
    Do("click Settings");
    Assert.False(Shown("RetryScreen"));
    Do("click Back", "click Shop");
    Assert.Equal("Heroes shop", Text("ShopScreen/Title"));
    Do("click Back", "click Continue");
    // Continue is not active here, so the host only logs this message and the screen stays as it
    // was.
    Assert.Contains("No active button named Continue", this.log.ToString());
    Assert.True(Shown("RetryScreen"));
    Do("click Share");
    Assert.True(Shown("BestResultScreen"));
    Assert.True(BestResultScreen.isTopScore);
    Assert.False(Shown("RetryScreen"));
  }

  [Fact]
  public void LeaderboardAndAchievementsReachTheSocialService()
  {
    this.Start(save => { });
    // Both clicks show up only as lines in the console log.
    Do("click Leaderboard", "click Achievements");
    Assert.Contains("leaderboard Distance", this.log.ToString());
    Assert.Contains("achievements shown", this.log.ToString());
  }
}
