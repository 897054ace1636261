/*
 * Holds the hero objects; getMaxHeroes is the array's length.
 */
using UnityEngine;

public class HeroesCollection : MonoBehaviour
{
  public GameObject[] heroes;

  public int getMaxHeroes()
  {
    return this.heroes.Length;
  }
}
