using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class SaveData
{
  /// <summary>
  /// The launches after the tutorial move on one member at a time.
  /// </summary>
  public enum TypeLaunch
  {
    ZeroTutorial,
    FirstPrize100,
    SecondLottery,
    Normal
  }

  public TypeLaunch LaunchType;
  public int CountBoughtHeroes;
  public ObscuredFloat BestDistance;
  public ObscuredInt Coins;
  public int CountQuickStart;
  public HeroInputDetector.ControlType Control;
}

[Serializable]
public class StatData
{
  public int CountTotalAttempts;
}
