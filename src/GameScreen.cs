using System;
using UnityEngine;

/// <summary>
/// A screen hands its life cycle on to the ILifeCycle parts of its child objects and keeps the
/// screen to return to when it closes.
/// </summary>
public class GameScreen : MonoBehaviour, ILifeCycle
{
  protected GameScreen _returnScreen;
  public RootLauncher Parent;

  public virtual void Init()
  {
    this.ForEachPart(part => part.Init());
  }

  public virtual void WhenShowScreen()
  {
    this.ForEachPart(part => part.WhenShowScreen());
  }

  public virtual void WhenCloseScreen()
  {
    this.ForEachPart(part => part.WhenCloseScreen());
  }

  /// <summary>
  /// A screen shown with a null returnScreen keeps the one it had.
  /// </summary>
  public void Show(GameScreen returnScreen)
  {
    this.gameObject.SetActive(true);
    this.WhenShowScreen();
    if (returnScreen != null)
    {
      this._returnScreen = returnScreen;
    }
  }

  public virtual void Close(bool isReturn)
  {
    this.WhenCloseScreen();
    this.gameObject.SetActive(false);
    if (isReturn && this._returnScreen != null)
    {
      this._returnScreen.Show(null);
      this._returnScreen = null;
    }
  }

  private void ForEachPart(Action<ILifeCycle> call)
  {
    foreach (var part in this.GetComponentsInChildren<ILifeCycle>())
    {
      if (part != this)
      {
        call(part);
      }
    }
  }
}
