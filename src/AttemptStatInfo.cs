/// <summary>
/// What one run ended with.
/// </summary>
public class AttemptStatInfo
{
  public float Distance;
}
