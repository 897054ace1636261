/// <summary>
/// A GameScreen that adds one static flag, isTopScore, shared by all instances.
/// </summary>
public class BestResultScreen : GameScreen
{
  public static bool isTopScore;
}
