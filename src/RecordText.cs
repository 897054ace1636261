/*
 * Once Init has subscribed, each OnHeroDiedStats message writes that attempt's distance into
 * TextField.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordText : MonoBehaviour, ILifeCycle
{
  public Text TextField;

  public void Init()
  {
    Messenger.AddListener<AttemptStatInfo>("OnHeroDiedStats", this.OnHeroDiedStats);
  }

  public void WhenShowScreen()
  {
  }

  public void WhenCloseScreen()
  {
  }

  private void OnHeroDiedStats(AttemptStatInfo info)
  {
    this.TextField.text = info.Distance.ToString();
  }
}
