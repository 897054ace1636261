/*
 * One option in the control-type chooser; Init finds the child images named Back and Icon, and the
 * write-only IsActive changes their look.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlBtn : MonoBehaviour, ILifeCycle
{
  private Image Back;
  private Image Icon;

  public void Init()
  {
    this.Back = this.transform.Find("Back").gameObject.GetComponent<Image>();
    this.Icon = this.transform.Find("Icon").gameObject.GetComponent<Image>();
  }

  public void WhenShowScreen()
  {
  }

  public void WhenCloseScreen()
  {
  }

  public bool IsActive
  {
    set
    {
      // Selected shows the backing with a black icon; unselected hides the backing and turns the
      // icon white.
      if (value)
      {
        this.Back.enabled = true;
        this.Icon.color = Color.black;
      }
      else
      {
        this.Back.enabled = false;
        this.Icon.color = Color.white;
      }
    }
  }
}
