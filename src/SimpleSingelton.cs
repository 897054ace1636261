public class SimpleSingelton<T> where T : new()
{
  private static T instance;

  /// <summary>
  /// Made on first use.
  /// </summary>
  public static T Instance
  {
    get
    {
      if (instance == null)
      {
        instance = new T();
      }
      return instance;
    }
  }
}
