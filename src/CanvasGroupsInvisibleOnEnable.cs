/*
 * StartInvisible sets the alpha of every CanvasGroup on this object and below it to 0.
 */
using UnityEngine;

public class CanvasGroupsInvisibleOnEnable : MonoBehaviour
{
  public void StartInvisible()
  {
    foreach (var group in this.GetComponentsInChildren<CanvasGroup>())
    {
      group.alpha = 0;
    }
  }
}
