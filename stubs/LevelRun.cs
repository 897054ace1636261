// Stand-in for the level, the hero and the run, which these sources don't hold: a run starts on
// "OnRestartGame", and Crash ends it as the hero's death would.
using UnityEngine;

public class LevelRun : MonoBehaviour
{
  private bool isRunning;

  private void Start()
  {
    Messenger.AddListener<bool>("OnRestartGame", this.OnRestartGame);
  }

  private void OnRestartGame(bool isQuickStart)
  {
    this.isRunning = true;
    Debug.Log(isQuickStart ? "Run started (quick start)" : "Run started");
  }

  /// <summary>
  /// Outside a run this does nothing.
  /// </summary>
  public void Crash(float distance)
  {
    if (!this.isRunning)
    {
      return;
    }
    this.isRunning = false;
    this.GetComponent<BaseDataLevel>().isTutorialComplete = true;
    Messenger.Broadcast<AttemptStatInfo>("OnHeroDiedStats", new AttemptStatInfo { Distance = distance });
  }
}
