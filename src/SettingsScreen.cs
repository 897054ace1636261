/// <summary>
/// Closes itself and opens control selection with itself as the return screen, so closing that
/// screen with return comes back here.
/// </summary>
public class SettingsScreen : GameScreen
{
  public void OnSelectControl()
  {
    this.Close(false);
    this.Parent.ShowScreen(ScreensUI.SelectControllScreen, this);
  }
}
