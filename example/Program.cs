// The start: does the engine's part. Loads scene 0, then routes one input per line of standard input:
//   wait SECONDS | click NAME | key KEYCODE | swipe DX DY | send NAME METHOD [ARG] | screen | quit
// (names: see Scenes.cs). End of input ends the program.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Scenes.Register() supplies the builder for scene index 0, so it has to run before
        // LoadScene(0) asks for that index.
        EngineHost.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Only single spaces separate words, and empty entries are dropped, so runs of spaces
            // collapse. A blank or all-space line gives zero words and is skipped.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // "quit" is checked here, not in Run, so that it returns from Main. Any input after it
            // is never read.
            if (words[0] == "quit") return;
            // A non-numeric argument (FormatException), a missing argument such as a bare "wait"
            // (IndexOutOfRangeException) or an unknown key name (ArgumentException) prints "bad
            // command" and the loop goes on. Any other exception leaves Main.
            try
            {
                Run(words);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("bad command: " + line);
            }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                // Parsed with the invariant culture, so "0.5" means half a second on any machine.
                EngineHost.Advance(Number(words[1]));
                break;
            case "click":
                // Click reports false when it found nothing to press; the command then only prints
                // a note.
                if (!EngineHost.Click(words[1])) Console.WriteLine("nothing to click: " + words[1]);
                break;
            case "key":
                // Case is ignored, so "escape" matches KeyCode.Escape; Enum.Parse also accepts a
                // numeric value. One frame follows so the press gets processed before the next
                // command.
                EngineHost.PressKey(Enum.Parse<KeyCode>(words[1], true));
                EngineHost.Frame();
                break;
            case "swipe":
                EngineHost.Swipe(Number(words[1]), Number(words[2]));
                EngineHost.Frames(5);
                break;
            case "send":
                // Several objects may share a name (each scene's Canvas builds its own Tooltip and
                // popups). Only the first active one is used, so an inactive popup view gives "no
                // active object".
                var target = EngineHost.FindAll(words[1]).FirstOrDefault(o => o.activeInHierarchy);
                // With four or more words, words[3] is passed as the single argument; further
                // words are ignored.
                if (target == null) Console.WriteLine("no active object: " + words[1]);
                else if (words.Length > 3) target.SendMessage(words[2], Argument(words[3]));
                else target.SendMessage(words[2]);
                break;
            case "screen":
                // Describe ends every line itself, so Write is used rather than WriteLine.
                Console.Write(ScreenView.Describe());
                break;
            default:
                Console.WriteLine("unknown command: " + string.Join(" ", words));
                break;
        }
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Int is tried first because the float parse would also accept "3". So "3" arrives as an int,
    /// "2.5" as a float, and anything else, such as "abc", as the raw string.
    /// </summary>
    static object Argument(string text)
    {
        int i;
        float f;
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
        return text;
    }
}

/// <summary>
/// What the player sees: the scene, the game's current panel, each open popup, the tooltip (each
/// with its active labels and buttons), the run's distance and coins, and the player's currencies.
/// </summary>
public static class ScreenView
{
    public static string Describe()
    {
        // Each section appears only when its object exists, so between scenes the output can be
        // just the scene line.
        var text = new StringBuilder();
        text.AppendLine("scene: " + SceneManager.GetActiveScene().buildIndex);
        var ui = UnityEngine.Object.FindObjectOfType<UI_GamePlayManager>();
        if (ui != null && ui.currentPanel != null)
        {
            text.AppendLine("panel: " + ui.currentPanel.Type + Labels(ui.currentPanel.gameObject));
        }
        var fasade = MSingleton<Fasade>.Instance;
        if (fasade != null)
        {
            text.AppendLine(string.Format("run: distance {0} coins {1}", fasade.sesionStats.Distance, fasade.sesionStats.Coins));
        }
        var popups = MSingleton<PopupManager>.Instance;
        if (popups != null)
        {
            // Popup views are created inactive, so only the ones currently shown are listed.
            foreach (var popup in popups.popups.Where(o => o.gameObject.activeInHierarchy))
            {
                text.AppendLine("popup: " + popup.popupType + Labels(popup.gameObject));
            }
        }
        var tooltip = MSingleton<TooltipManager>.Instance;
        if (tooltip != null && tooltip.gameObject.activeInHierarchy)
        {
            text.AppendLine("tooltip: " + tooltip.label.text);
        }
        var gameData = MSingleton<GameData>.Instance;
        if (gameData != null && gameData.currencies != null)
        {
            text.AppendLine(string.Format("coins: {0} tokens: {1} best: {2}", gameData.currencies.Coins, gameData.currencies.Tokens, gameData.TotalScore));
        }
        return text.ToString();
    }

    /// <summary>
    /// GetComponentsInChildren skips inactive children by default, so hidden labels and buttons do
    /// not appear. Example: a result panel with scoreLabel "12" and a ResultBack button gives " |
    /// scoreLabel: 12 | buttons: ResultBack"; a Text placed under a button is listed with the
    /// labels.
    /// </summary>
    static string Labels(GameObject go)
    {
        var buttons = go.GetComponentsInChildren<Button>().Select(o => o.name).ToList();
        return string.Concat(go.GetComponentsInChildren<Text>().Select(o => " | " + o.name + ": " + o.text))
            + (buttons.Count > 0 ? " | buttons: " + string.Join(" ", buttons) : "");
    }
}
