/*
 * Lets the player pick the hero's control type: each handler sets inputer.Control, broadcasts
 * OnChangeControl and refreshes the highlighted button. isFirstShow decides whether the Back
 * button or the Play button is shown, and OnOk saves and closes with a return to the previous
 * screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectControllScreen : GameScreen
{
#pragma warning disable CS0649
  public HeroInputDetector inputer;
  public ControlBtn swipeBtn;
  public ControlBtn tapBtn;
  public ControlBtn gamepad;
#pragma warning restore CS0649
  List<ControlBtn> _btns;
  public GameObject backBtn;
  public GameObject playBtn;
  public static bool isFirstShow;

  public override void Init()
  {
    base.Init();
    // Init resets the flag, so setting it to true only has effect after Init.
    isFirstShow = false;
    // Enable matches by reference, so the order here does not matter.
    this._btns = new List<ControlBtn>() { swipeBtn, gamepad, tapBtn };
  }

  public override void WhenShowScreen()
  {
    base.WhenShowScreen();
    this.ViewBtns();
    this.backBtn.SetActive(!isFirstShow);
    this.playBtn.SetActive(isFirstShow); 
  }

  public void OnChangeControlToSwipe()
  {
    this.inputer.Control = HeroInputDetector.ControlType.Swipe;
    Messenger.Broadcast("OnChangeControl");
    this.ViewBtns();
  }

  public void OnChangeControlToTap()
  {
    this.inputer.Control = HeroInputDetector.ControlType.Tap;
    Messenger.Broadcast("OnChangeControl");
    this.ViewBtns();
  }

  public void OnChangeControlToSmartTap()
  {
    this.inputer.Control = HeroInputDetector.ControlType.SmartTap;
    Messenger.Broadcast("OnChangeControl");
    this.ViewBtns();
  }

  public void OnChangeControlToFollowTouch()
  {
    this.inputer.Control = HeroInputDetector.ControlType.FollowTouch;
    Messenger.Broadcast("OnChangeControl");
    this.ViewBtns();
  }

  public void OnChangeControlGamepad()
  {
    this.inputer.Control = HeroInputDetector.ControlType.Gamepad;
    Messenger.Broadcast("OnChangeControl");
    this.ViewBtns();
  }

  public void OnOk()
  {
    SimpleSingelton<SaveDataFile>.Instance.Save();
    this.Close(true);
  }

  private void Enable(ControlBtn btn)
  {
    // Exactly one listed button is highlighted when the given button is in the list; any other
    // value unhighlights all of them.
    for (int i = 0; i < this._btns.Count; ++i)
      this._btns[i].IsActive = btn == this._btns[i];
  }

  private void ViewBtns()
  {
    // SmartTap and FollowTouch have no button here, so choosing them leaves the previous highlight
    // in place.
    switch (this.inputer.Control)
    {
      case HeroInputDetector.ControlType.Tap:
        this.Enable(this.tapBtn);
        break;
      case HeroInputDetector.ControlType.Swipe:
        this.Enable(this.swipeBtn);
        break;
      case HeroInputDetector.ControlType.Gamepad:
        this.Enable(this.gamepad);
        break;
    }
  }
}
