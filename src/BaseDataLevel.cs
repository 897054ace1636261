/*
 * Component on the level object that holds the tutorial-complete flag.
 */
using UnityEngine;

public class BaseDataLevel : MonoBehaviour
{
  public bool isTutorialComplete;
}
