/*
 * Counts down to the next free gift, read from the PlayerPrefs key shared with CenterPopBtn, and
 * when time runs out hides its children and asks CenterPopBtn to show the gift button.
 * WhenShowScreen decides whether the timer is visible and starts the countdown coroutine, and
 * WhenCloseScreen stops it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GiftTimer : MonoBehaviour, ILifeCycle
{
  public CenterPopBtn centerPopBtn;
  private Text label;
  private DateTime nextTime;
  private bool isInit;

  public void Init()
  {
    this.label = this.GetComponentInChildren<Text>();
    this.isInit = true;
  }

  /// <summary>
  /// Refreshes the label at once on regaining focus, since the coroutine may be in the middle of a
  /// 60 second wait; isInit keeps label from being used before Init.
  /// </summary>
  private void OnApplicationFocus(bool focusStatus)
  {
    if (!this.isInit || !focusStatus)
      return;
    this.ViewTimer();
  }

  public void WhenShowScreen()
  {
    // The timer stays hidden during the zero-tutorial launch.
    if (PlayerPrefs.HasKey(CenterPopBtn.NEXT_FREE_GIFT_DATETIME) && SimpleSingelton<SaveDataFile>.Instance.Data.LaunchType != SaveData.TypeLaunch.ZeroTutorial)
    {
      this.nextTime = DateTime.Parse(PlayerPrefs.GetString(CenterPopBtn.NEXT_FREE_GIFT_DATETIME));
      if (this.nextTime > DateTime.Now)
      {
        this.SetActiveChildren(true);
        if (this.gameObject.activeInHierarchy)
          this.StartCoroutine(this.CountingTimer());
        else
          Debug.LogWarning("Can`t strat coroutine Counting Gift Timer because gameobject dont active");
      }
      else
        this.SetActiveChildren(false);
    }
    else
      this.SetActiveChildren(false);
  }

  public void WhenCloseScreen()
  {
    this.StopAllCoroutines();
  }

  private void SetActiveChildren(bool value)
  {
    for (int i = 0; i < this.transform.childCount; ++i)
      this.transform.GetChild(i).gameObject.SetActive(value);
  }

  private IEnumerator CountingTimer()
  {
    // Example: with 10 minutes left the label shows hours and minutes, refreshed every 60 seconds;
    // once 2 minutes or less remain it also shows seconds, refreshed every second.
    while (this.nextTime > DateTime.Now.AddMinutes(2.0))
    {
      this.ViewTimer();
      yield return new WaitForSeconds(60f);
    }
    while (this.nextTime > DateTime.Now)
    {
      this.ViewTimerSec();
      yield return new WaitForSeconds(1f);
    }
    this.ViewGiftReady();
  }

  private void ViewTimer()
  {
    TimeSpan timeSpan = this.nextTime.Subtract(DateTime.Now);
    // TimeSpan.Hours holds only 0 to 23, so whole days are dropped: 25 hours left shows as 01.
    this.label.text = string.Format("{0:00}:{1:00}", timeSpan.Hours, timeSpan.Minutes);
  }

  private void ViewTimerSec()
  {
    TimeSpan timeSpan = this.nextTime.Subtract(DateTime.Now);
    this.label.text = string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
  }

  private void ViewGiftReady()
  {
    this.SetActiveChildren(false);
    this.centerPopBtn.ViewPrize();
  }
}
