/*
 * Shows either the quick-start button with its remaining count or the retry button, each opened
 * with the Open trigger. WhenCloseScreen plays the close animation on both, and
 * WhenFinishedClosing deactivates them, to be called once that animation is over. OnQuickStart
 * spends one quick start and restarts the game.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;

public class PlayBtn : MonoBehaviour, ILifeCycle
{
  private const string OpenTriger = "Open";
  private const string CloseTriger = "Close";

  public RootLauncher root;
  public GameObject retryBtn;
  public GameObject quickBtn;
  public Text quickTxt;
  public Animator quickBtnAnimator;
  public Animator retryBtnAnimator;
  private SaveData _saveData;

  public void Init()
  {
    this._saveData = SimpleSingelton<SaveDataFile>.Instance.Data;
  }

  public void WhenShowScreen()
  {
  }

  public void StartView()
  {
    bool hasQuickStarts = this._saveData.CountQuickStart > 0;
    if (hasQuickStarts)
      this.quickTxt.text = this._saveData.CountQuickStart.ToString();
    if (hasQuickStarts)
    {
      this.quickBtn.SetActive(true);
      this.quickBtnAnimator.SetTrigger(OpenTriger);
    }
    else
    {
      this.retryBtn.SetActive(true);
      this.retryBtnAnimator.SetTrigger(OpenTriger);
    }
  }

  public void WhenCloseScreen()
  {
    this.quickBtnAnimator.SetTrigger(CloseTriger);
    this.retryBtnAnimator.SetTrigger(CloseTriger);
  }

  public void WhenFinishedClosing()
  {
    this.quickBtn.SetActive(false);
    this.retryBtn.SetActive(false);
  }

  public void OnRetry()
  {
    this.root.RestartGame(false);
  }

  public void OnQuickStart()
  {
    // The decrement is saved before the restart.
    --this._saveData.CountQuickStart;
    SimpleSingelton<SaveDataFile>.Instance.Save();
    GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink, "HyperJump", 1f, "RoundItem", "RoundId");
    this.root.RestartGame(true);
  }
}
