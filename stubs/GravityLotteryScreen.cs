// Stand-in for the game's lottery screen, which these sources don't hold: it names its draw, and
// closing it moves a special launch on as that launch's draw would.
using UnityEngine.UI;

public class GravityLotteryScreen : GameScreen
{
  public static bool isHero;
  public Text title;

  public override void WhenShowScreen()
  {
    base.WhenShowScreen();
    this.title.text = isHero ? "Hero lottery" : "Gift lottery";
  }

  public override void Close(bool isReturn)
  {
    var saveFile = SimpleSingelton<SaveDataFile>.Instance;
    if (saveFile.Data.LaunchType == SaveData.TypeLaunch.FirstPrize100 || saveFile.Data.LaunchType == SaveData.TypeLaunch.SecondLottery)
    {
      ++saveFile.Data.LaunchType;
      saveFile.Save();
    }
    base.Close(isReturn);
  }
}
