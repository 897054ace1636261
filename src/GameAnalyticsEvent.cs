/// <summary>
/// The names of the game's own analytics design events.
/// </summary>
public static class GameAnalyticsEvent
{
  public const string ViewedAdForGold = "ViewedAdForGold";
  public const string ViewedAdForHyperJump = "ViewedAdForHyperJump";
}
