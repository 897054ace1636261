/*
 * Drives the game scene from a console. Launch builds the scene, sends Start to every active
 * behaviour, plays 0.2 seconds of frames and prints the tree. Each line then read from standard
 * input goes to Step until "quit" or end of input. Step hands the line to Run, plays another 0.2
 * seconds and prints again. The LevelRun returned by the build is kept in a static field so that
 * "crash" can reach it, so Launch must run before any Step.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part on a console: builds the scene, starts it, plays frames and takes typed
/// commands, printing the active objects after each.
/// </summary>
public static class ConsoleHost
{
  /// <summary>
  /// These are seconds, not frames: with Engine.FrameTime at 0.05, Play rounds 0.2 / 0.05 to 4
  /// frames.
  /// </summary>
  public const float FramesPerCommand = 0.2f;
  /// <summary>
  /// This is null until Launch sets it, so "crash" used before Launch throws.
  /// </summary>
  private static LevelRun level;

  public static void Main()
  {
    Launch();
    for (string line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
    {
      Step(line);
    }
  }

  /// <summary>
  /// Runs the command, plays its frames and prints the screen.
  /// </summary>
  public static void Step(string command)
  {
    Run(command);
    Engine.Play(FramesPerCommand);
    PrintScreen();
  }

  public static void Launch()
  {
    level = Scene.Build();
    // Start must follow Build so that each behaviour's Start sees the whole scene. The screens are
    // inactive at this point, so they get no Start; RootLauncher runs their Init instead.
    Engine.Start();
    Engine.Play(FramesPerCommand);
    PrintScreen();
  }

  public static void Run(string command)
  {
    // The split keeps at most two parts, so in "click A B" the argument is "A B". An empty line
    // gives words[0] "" and falls to the help text.
    var words = command.Trim().Split(' ', 2);
    var argument = words.Length > 1 ? words[1].Trim() : "";
    switch (words[0])
    {
      case "click":
        // The search covers inactive objects too, so the activeInHierarchy test is what picks the
        // right button. Several screens have a button named "Back", and only the one on the open
        // screen passes.
        var button = Engine.Roots.SelectMany(root => root.transform.GetComponentsInChildren<Button>())
          .FirstOrDefault(b => b.gameObject.name == argument && b.gameObject.activeInHierarchy);
        if (button == null)
        {
          Console.WriteLine("No active button named " + argument);
        }
        else
        {
          button.onClick.Invoke();
        }
        break;
      case "wait":
        // The invariant culture makes "0.5" parse the same under any locale. Text that is not a
        // number throws FormatException.
        Engine.Play(float.Parse(argument, CultureInfo.InvariantCulture));
        break;
      case "crash":
        level.Crash(float.Parse(argument, CultureInfo.InvariantCulture));
        break;
      case "focus":
        // Sends focus lost and then focus regained to every active MonoBehaviour that has an
        // OnApplicationFocus method.
        Engine.SendMessage("OnApplicationFocus", false);
        Engine.SendMessage("OnApplicationFocus", true);
        break;
      case "offline":
        // This overrides the machine's network state, which CheckInternet reads.
        Application.internetReachability = NetworkReachability.NotReachable;
        break;
      case "online":
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        break;
      default:
        Console.WriteLine("Commands: click NAME, wait SECONDS, crash METRES, focus, offline, online, quit");
        break;
    }
  }

  public static void PrintScreen()
  {
    Console.WriteLine("----");
    foreach (var root in Engine.Roots)
    {
      Print(root.transform, 0);
    }
  }

  private static void Print(Transform transform, int depth)
  {
    var gameObject = transform.gameObject;
    // An inactive object is skipped together with its whole subtree, so the inactive Hero1 to
    // Hero6 never print.
    if (!gameObject.activeSelf)
    {
      return;
    }
    var line = new string(' ', 2 * depth) + gameObject.name;
    var text = gameObject.GetComponent<Text>();
    if (text != null)
    {
      line += " \"" + text.text + "\"";
    }
    if (gameObject.GetComponent<Button>() != null)
    {
      line += " [button]";
    }
    var image = gameObject.GetComponent<Image>();
    if (image != null && !image.enabled)
    {
      line += " (off)";
    }
    else if (image != null && image.color.a < 1)
    {
      // For example, a background at alpha 0.8 prints "Background (alpha 0.80)". A disabled Image
      // prints "(off)" instead, whatever its alpha.
      line += " (alpha " + image.color.a.ToString("0.00", CultureInfo.InvariantCulture) + ")";
    }
    Console.WriteLine(line);
    for (int i = 0; i < transform.childCount; ++i)
    {
      Print(transform.GetChild(i), depth + 1);
    }
  }
}
