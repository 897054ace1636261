/// <summary>
/// The RootLauncher's screens, in the order that it holds them.
/// </summary>
public enum ScreensUI
{
  RetryScreen,
  SettingsScreen,
  SelectControllScreen,
  BestResultScreen,
  ShopScreen,
  GravityLotteryScreen
}
