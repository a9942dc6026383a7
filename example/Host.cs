/*
 * Drives the built scene from text commands. Run splits a line into words, reads the words after
 * the first as numbers and dispatches on the first word. Each input command acts through the
 * engine or a button's stored action and then advances one or more frames, so Show sees the
 * result. Show builds a report from the scene, the game singletons and the platform libraries'
 * recorded state. Cross-promo events are collected from construction onward, and Show prints the
 * last six.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Fyber;
using GooglePlayGames;
using Telbetor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns typed commands into frames, touches, button presses and keys, and prints what the screen
/// would show.
/// </summary>
public class Host
{
    readonly GameScene scene;
    /// <summary>
    /// Grows for the Host's whole life; Show prints only its last six entries.
    /// </summary>
    readonly List<string> crossPromo = new List<string>();

    /// <summary>
    /// The cross-promo SDK's events are recorded for show, as its editor platform only logs.
    /// </summary>
    public Host(GameScene scene)
    {
        this.scene = scene;
        TelbetorPromo.onPromotionResult.AddListener(args => crossPromo.Add(args.PromotionResult.ToString()));
        TelbetorPromo.onPromotionClosed.AddListener(() => crossPromo.Add("closed"));
        TelbetorPromo.onSquareReady.AddListener(() => crossPromo.Add("square ready"));
        TelbetorPromo.onGDPRResult.AddListener(args => crossPromo.Add("GDPR " + (args.HasBeenAccepted ? "accepted" : "refused")));
    }

    /// <summary>
    /// Runs one command line; returns what it prints, or null.
    /// </summary>
    public string Run(string line)
    {
        // Runs of spaces collapse, so "tap  play" still reads as two words.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return null;
        }
        // numbers[0] is the second word. A word that does not parse becomes 0, and the invariant
        // culture reads "0.5" the same everywhere. A command given too few numbers throws when it
        // indexes past the array.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0f).ToArray();
        switch (words[0])
        {
            case "wait":
                Engine.Run(numbers[0]);
                return null;
            case "drag":
                Drag(new Vector2(numbers[0], numbers[1]), new Vector2(numbers[2], numbers[3]));
                return null;
            case "tap":
                // A bare "tap" with no name throws on words[1].
                return Tap(words[1]);
            case "scroll":
                // activeInHierarchy is false while any parent is hidden, not just the help object
                // itself.
                if (!scene.HelpScreen.activeInHierarchy)
                {
                    return "the help is not shown\n";
                }
                HelpScreen help = scene.HelpScreen.GetComponent<HelpScreen>();
                // The scroll position is set, HelpScroll is called and then one frame runs, so
                // Show reflects the new page.
                help.HowToPlayScroll.horizontalNormalizedPosition = numbers[0];
                help.HelpScroll();
                Engine.Frame();
                return null;
            // Any other key, or "key" alone, falls through to the usage text.
            case "key" when words.Length > 1 && words[1] == "escape":
                Engine.PressKey(KeyCode.Escape);
                Engine.Frame();
                return null;
            case "show":
                return Show();
            case "quit":
                Engine.Quit();
                return null;
            default:
                return "commands: wait S, drag X1 Y1 X2 Y2, tap NAME, scroll F, key escape, show, quit\n";
        }
    }

    /// <summary>
    /// Touch at the first screen pixel, move to the second over a few frames, release.
    /// </summary>
    void Drag(Vector2 from, Vector2 to)
    {
        // There are six touches at fractions 0, 0.2 … 1, each followed by a frame, then a release
        // frame. From (100, 200) to (600, 200), x goes 100, 200, … 600.
        for (int i = 0; i <= 5; i++)
        {
            Engine.Touch(from + (to - from) * (i / 5f), true);
            Engine.Frame();
        }
        Engine.Touch(to, false);
        Engine.Frame();
    }

    string Tap(string name)
    {
        // Fast forward has no entry in Buttons, so it is checked and tapped by its object.
        if (name == "ff")
        {
            if (!scene.FastForwardButton.activeInHierarchy)
            {
                return "no fast-forward button on screen\n";
            }
            Engine.Tap(scene.FastForwardButton);
        }
        else if (scene.Buttons.TryGetValue(name, out var buttons) && buttons.Any(b => b.activeInHierarchy))
        {
            scene.OnClick[name]();
        }
        else
        {
            return "no '" + name + "' button on screen\n";
        }
        // One frame after any successful press lets the action's effects show before the next
        // command.
        Engine.Frame();
        return null;
    }

    public string Show()
    {
        SimpleUISwitcher switcher = SerializedSingleton<SimpleUISwitcher>.Instance;
        ShopManager shop = ShopManager.Instance;
        StringBuilder text = new StringBuilder();
        text.Append("screen: " + switcher.CurrentActiveScreen);
        // Shop and help are overlays added after the switcher's current screen name.
        text.Append(shop.ShopScreen.activeSelf ? " + shop" : "").Append(scene.HelpScreen.activeSelf ? " + help" : "").AppendLine();
        if (scene.HelpScreen.activeSelf)
        {
            // Page 1 is reported when HelpPage1 is exactly white; any other colour reports page 2.
            text.AppendLine("help page " + (scene.HelpScreen.GetComponent<HelpScreen>().HelpPage1.color.Equals(Color.white) ? 1 : 2) + " white");
        }
        // CurrentActiveScreen must be a key that the scene put in MenuScreens.
        GameObject screen = switcher.MenuScreens[switcher.CurrentActiveScreen];
        // Each screen carries at most one of these scripts, so the null checks below select which
        // block prints.
        MainMenuScreen menu = screen.GetComponent<MainMenuScreen>();
        GamePlayScreen play = screen.GetComponent<GamePlayScreen>();
        GameOverScreen over = screen.GetComponent<GameOverScreen>();
        if (menu != null)
        {
            text.AppendLine("coins " + menu.CoinText.text + (menu.GDPRbutton.activeSelf ? ", GDPR button" : "") + (menu.ShopIcon.GetComponent<Animator>().enabled ? ", shop icon animated" : ""));
        }
        if (play != null)
        {
            text.AppendLine("score " + play.CurrentScoreText.text + ", best " + play.HighScoreText.text + ", coins " + play.CoinText.text + (GameManager.Instance.FirstGamePlayHelp.activeSelf ? ", help overlay" : ""));
        }
        if (over != null)
        {
            text.AppendLine("score " + over.CurrentScoreText.text + ", best " + over.HighScoreText.text + (shop.YouWon20CoinsObject.activeSelf ? ", You won 20 coins" : ""));
            // GetOneMoreChance wins if both are active; with neither, the line lists the icons or
            // stays blank.
            GameObject offer = over.GetOneMoreChance.activeSelf ? over.GetOneMoreChance : over.ContinuePlaying.activeSelf ? over.ContinuePlaying : null;
            text.AppendLine(offer != null ? "continue offer, timer " + offer.GetComponent<Image>().fillAmount.ToString("F2") : over.Icons.activeSelf ? "icons: replay home share leaderboard shop" : "");
        }
        if (shop.ShopScreen.activeSelf)
        {
            SocialManager social = SocialManager.Instance;
            // This query is lazy and runs twice, once for the visible balls and once for the
            // marked ones among them.
            IEnumerable<int> shown = Enumerable.Range(0, social.BallInShare.Length).Where(i => social.BallInShare[i].activeSelf);
            text.AppendLine("shop coins " + shop.ShopScreen.GetComponent<ShopScreen>().CoinText.text + ", share balls: " + string.Join(" ", shown) + ", marked: " + string.Join(" ", shown.Where(i => social.SelectedInShare[i].activeSelf)));
        }
        // Balls and rows print on gameplay, game-over and pause; the count is the first ball's
        // first child TextMesh, or "in flight" if there is none.
        if (play != null || over != null || screen.GetComponent<PauseScreen>() != null)
        {
            Ball first = BallsLogicHandler.Instance.FirstBall;
            text.AppendLine("balls " + (first != null && first.transform.childCount > 0 ? first.transform.GetChild(0).GetComponent<TextMesh>().text : "in flight"));
            AppendRows(text);
        }
        // Sound is reported on only when the volume is exactly 1.
        text.AppendLine("time scale " + Time.timeScale + ", fast forward " + (scene.FastForwardButton.activeSelf ? "shown" : "hidden") + ", sound " + (AudioListener.volume == 1 ? "on" : "off") + ", ball colour " + PlayerPrefs.GetInt("selectedColor"));
        text.AppendLine("banner: " + (Banner.Shown ?? "none") + ", last ad: " + (FairBid.LastShown ?? "none"));
        text.AppendLine("urls opened: " + string.Join(" ", Application.openedURLs));
        text.AppendLine("cross-promo: " + string.Join(", ", crossPromo.TakeLast(6)));
        if (NativeShare2.LastShared != null)
        {
            text.AppendLine("shared: " + NativeShare2.LastShared.FilePath + " \"" + NativeShare2.LastShared.Text + "\"");
        }
        PlayGamesPlatform games = PlayGamesPlatform.Instance;
        text.AppendLine((games.localUser.authenticated ? "signed in" : "not signed in") + ", achievements: " + string.Join(", ", games.Achievements.Select(a => a.Key + " " + a.Value))
            + "; leaderboard" + (games.ShownLeaderboard != null ? " (on screen)" : "") + ": " + string.Join(", ", games.BestScores.Select(s => s.Key + " " + s.Value)));
        return text.ToString();
    }

    /// <summary>
    /// Each line from the top, a cell a slot: a block's number, + a ball pickup, $ a coin, . empty.
    /// </summary>
    static void AppendRows(StringBuilder text)
    {
        RowLogicHandler rows = RowLogicHandler.Instance;
        for (int line = 0; line < rows.LinePositions.Length; line++)
        {
            string[] cells = Enumerable.Repeat(".", rows.NumberOfSlots).ToArray();
            for (int r = 0; r < rows.transform.childCount; r++)
            {
                Row row = rows.transform.GetChild(r).GetComponent<Row>();
                for (int slot = 0; row.State.currentYPositionNumber == line && slot < rows.NumberOfSlots; slot++)
                {
                    BaseRowItem item = row.Items[slot];
                    // !item is true for a destroyed item too; anything that is neither a block nor
                    // a coin prints +.
                    cells[slot] = !item ? "." : item is Obstacle block ? block.HitsLeft.ToString() : item is CoinPowerup ? "$" : "+";
                }
            }
            text.AppendLine("  " + string.Join(" ", cells.Select(c => c.PadLeft(3))));
        }
    }
}
