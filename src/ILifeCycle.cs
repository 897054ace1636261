/// <summary>
/// A part of a screen that the screen initializes once and tells when it shows and closes.
/// </summary>
public interface ILifeCycle
{
  void Init();
  void WhenShowScreen();
  void WhenCloseScreen();
}
