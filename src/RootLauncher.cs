/*
 * Owns the screen array and moves between screens. Start gives each screen a reference back and
 * calls its Init, subscribes to "OnHeroDiedStats", then opens control selection on a first launch
 * or the retry screen otherwise. RestartGame closes the open screens and broadcasts
 * "OnRestartGame". OnHeroDiedStats updates the best distance and the attempt count, writes both
 * files and reopens the retry screen.
 */
using UnityEngine;

/// <summary>
/// Started by the engine: it sets up the screens, opens the first one and switches between them.
/// </summary>
public class RootLauncher : MonoBehaviour
{
#pragma warning disable CS0649
  /// <summary>
  /// In ScreensUI order.
  /// </summary>
  [SerializeField]
  private GameScreen[] screens;
#pragma warning restore CS0649

  private void Start()
  {
    foreach (var screen in this.screens)
    {
      // Parent must be set before any Show, because screens such as SettingsScreen call
      // Parent.ShowScreen.
      screen.Parent = this;
      screen.Init();
    }
    Messenger.AddListener<AttemptStatInfo>("OnHeroDiedStats", this.OnHeroDiedStats);
    // The first launch begins with the choice of control.
    if (SimpleSingelton<SaveDataFile>.Instance.Data.LaunchType == SaveData.TypeLaunch.ZeroTutorial)
    {
      SelectControllScreen.isFirstShow = true;
      this.ShowScreen(ScreensUI.SelectControllScreen, null);
    }
    else
    {
      this.ShowScreen(ScreensUI.RetryScreen, null);
    }
  }

  public void ShowScreen(ScreensUI screen, GameScreen returnScreen)
  {
    // Indexes the array by the enum value, so an array shorter than ScreensUI throws
    // IndexOutOfRangeException here.
    this.screens[(int)screen].Show(returnScreen);
  }

  public void CloseScreensAll()
  {
    foreach (var screen in this.screens)
    {
      // Only active screens are closed, so hidden ones get no WhenCloseScreen. Close(false) does
      // not reopen a return screen.
      if (screen.gameObject.activeSelf)
      {
        screen.Close(false);
      }
    }
  }

  public void RestartGame(bool isQuickStart)
  {
    this.CloseScreensAll();
    SelectControllScreen.isFirstShow = false;
    Messenger.Broadcast<bool>("OnRestartGame", isQuickStart);
  }

  public void OpenShop(bool isReturn)
  {
    // With isReturn false the shop keeps whatever return screen it had before, because Show
    // ignores null.
    this.ShowScreen(ScreensUI.ShopScreen, isReturn ? this.screens[(int)ScreensUI.RetryScreen] : null);
  }

  public void OpenGravityLottery(bool isHero)
  {
    GravityLotteryScreen.isHero = isHero;
    this.ShowScreen(ScreensUI.GravityLotteryScreen, this.screens[(int)ScreensUI.RetryScreen]);
  }

  private void OnHeroDiedStats(AttemptStatInfo info)
  {
    var saveFile = SimpleSingelton<SaveDataFile>.Instance;
    var statFile = SimpleSingelton<StatisticDataFile>.Instance;
    // For example, with a best of 120, a run of 150 is saved and a run of 90 leaves 120.
    if (info.Distance > saveFile.Data.BestDistance)
    {
      saveFile.Data.BestDistance = info.Distance;
    }
    ++statFile.Data.CountTotalAttempts;
    // Both files are written after every death, even when the best was not beaten.
    saveFile.Save();
    statFile.Save();
    this.ShowScreen(ScreensUI.RetryScreen, null);
    RetryScreen.BeginFadeBack();
  }
}
