using UnityEngine;

public class HeroInputDetector : MonoBehaviour
{
  public enum ControlType
  {
    Swipe,
    Tap,
    SmartTap,
    FollowTouch,
    Gamepad
  }

  /// <summary>
  /// Kept in the save, which is written when the choice is confirmed.
  /// </summary>
  public ControlType Control
  {
    get { return SimpleSingelton<SaveDataFile>.Instance.Data.Control; }
    set { SimpleSingelton<SaveDataFile>.Instance.Data.Control = value; }
  }
}
