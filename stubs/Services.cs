// Stand-ins for the outside services that the scripts call: the ad service (ADManager), the
// GameAnalytics SDK, the Prime31 store and Flurry plug-ins, and the anti-cheat toolkit's obscured
// types. The services only write to the log; an ad counts as watched to the end.
using System;
using UnityEngine;

public static class ADManager
{
  public enum ADType
  {
    RewardedVideo
  }

  public enum RewardType
  {
    Coin,
    Boost
  }

  public static event Action<RewardType> RewardRequested;
#pragma warning disable CS0067
  public static event Action AdDeclined;
#pragma warning restore CS0067

  /// <summary>
  /// False: a video is loaded.
  /// </summary>
  public static bool RequestAdIfNeed(ADType type)
  {
    return false;
  }

  public static void ShowAD(RewardType reward)
  {
    Debug.Log("Ad: rewarded video for " + reward + " watched");
    RewardRequested?.Invoke(reward);
  }
}

namespace GameAnalyticsSDK
{
  public static class GA_Resource
  {
    public enum GAResourceFlowType
    {
      GAResourceFlowTypeSource,
      GAResourceFlowTypeSink
    }
  }

  public static class GameAnalytics
  {
    public static void NewDesignEvent(string eventName)
    {
      Debug.Log("GameAnalytics: design event " + eventName);
    }

    public static void NewResourceEvent(GA_Resource.GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
    {
      Debug.Log("GameAnalytics: resource event " + flowType + " " + amount + " " + currency + " " + itemType + " " + itemId);
    }
  }
}

namespace Prime31
{
  public static class EtceteraAndroid
  {
    public static void openReviewPageInPlayStore(bool openInBrowser)
    {
      Debug.Log("Store: review page opened");
    }
  }

  public static class FlurryAnalytics
  {
    public static void logEvent(string eventName, bool isTimed)
    {
      Debug.Log("Flurry: event " + eventName);
    }
  }
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
  /// <summary>
  /// Kept XOR-ed with a random key.
  /// </summary>
  public struct ObscuredInt
  {
    public int key;
    public int hidden;

    public static implicit operator ObscuredInt(int value)
    {
      int key = Random.Shared.Next();
      return new ObscuredInt { key = key, hidden = value ^ key };
    }

    public static implicit operator int(ObscuredInt value) => value.hidden ^ value.key;
  }

  /// <summary>
  /// Kept as its bits XOR-ed with a random key.
  /// </summary>
  public struct ObscuredFloat
  {
    public int key;
    public int hidden;

    public static implicit operator ObscuredFloat(float value)
    {
      int key = Random.Shared.Next();
      return new ObscuredFloat { key = key, hidden = BitConverter.SingleToInt32Bits(value) ^ key };
    }

    public static implicit operator float(ObscuredFloat value) => BitConverter.Int32BitsToSingle(value.hidden ^ value.key);
  }
}
