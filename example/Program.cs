// The start: builds the scene, runs the frame loop with a fixed frame time and feeds the player's
// commands, one a line from standard input, printing the screen as text after each.
using System;
using System.Globalization;
using System.Text;
using Tetris;
using UnityEngine;

/// <summary>
/// Drives one Scene from text commands. Most commands run engine frames after acting, so the scene
/// has reacted before ScreenText reads it.
/// </summary>
public class Player
{
    public readonly Scene Scene;
    /// <summary>
    /// Integer halves of the screen size, read once when the class is first used; click and swipe
    /// start here.
    /// </summary>
    private static readonly Vector2 ScreenCentre = new Vector2(Screen.width / 2, Screen.height / 2);
    /// <summary>
    /// Pixels between touch points in a swipe.
    /// </summary>
    private const int SwipeStep = 20;

    public Player(bool testBuild = false, string language = "English")
    {
        Scene = new Scene(testBuild, language);
    }

    // Runs one command; false once the application has quit.
    public bool Do(string line)
    {
        // RemoveEmptyEntries turns a blank or all-space line into an empty array, which the ""
        // case ignores.
        var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (word.Length == 0 ? "" : word[0])
        {
            case "": break;
            case "tap":
                // An optional third word picks among several shown controls wired to the same
                // handler, e.g. "tap OnClick 2". A missing handler word raises
                // IndexOutOfRangeException, which Main reports.
                var control = Scene.Find(word[1], word.Length > 2 ? int.Parse(word[2]) : 0);
                if (control is UIButton button) button.OnClick();
                else if (control is UIToggle toggle) toggle.Set(!toggle.value);
                else throw new ArgumentException(word[1] + " is a slider: slide " + word[1] + " VALUE");
                Frames(1);
                break;
            case "slide":
                // A UISlider is found here because NGUI's UISlider derives from UIProgressBar. The
                // value is parsed with the invariant culture, so "0.5" works under any locale.
                if (!(Scene.Find(word[1]) is UIProgressBar slider)) throw new ArgumentException(word[1] + " is not on a slider");
                slider.Set(float.Parse(word[2], CultureInfo.InvariantCulture));
                Frames(1);
                break;
            case "key":
                // Enum.Parse throws ArgumentException for a name that is not a KeyCode member.
                Input.PressKey(Enum.Parse<KeyCode>(word[1]));
                Frames(1);
                break;
            case "click":
                // The press and the release each run one frame.
                Touch(true, ScreenCentre);
                Touch(false, ScreenCentre);
                break;
            case "swipe":
                // Only left, right and down are accepted; any other word throws.
                var way = word[1] == "left" ? new Vector2(-1, 0) : word[1] == "right" ? new Vector2(1, 0) : word[1] == "down" ? new Vector2(0, -1)
                    : throw new ArgumentException("swipe left|right|down PIXELS");
                int length = int.Parse(word[2]);
                // Touch points advance by SwipeStep, the last step is clamped, and the release
                // lands at the full length. For "swipe left 50" the points are at 0, 20 and 40
                // pixels, the release is at 50, and four frames run in all. A length of 0 gives
                // only the release.
                for (int done = 0; done < length; done = Math.Min(done + SwipeStep, length))
                    Touch(true, new Vector2(ScreenCentre.x + way.x * done, ScreenCentre.y + way.y * done));
                Touch(false, new Vector2(ScreenCentre.x + way.x * length, ScreenCentre.y + way.y * length));
                break;
            case "wait":
                // Seconds become frames by dividing by the fixed frame time and rounding; with a
                // 0.02 s frame, "wait 1.5" runs 75 frames.
                Frames((int)Math.Round(float.Parse(word[1], CultureInfo.InvariantCulture) / Time.deltaTime));
                break;
            case "background":
                // No frame runs while paused; "foreground" resumes and runs one.
                Engine.ApplicationPause(true);
                break;
            case "foreground":
                Engine.ApplicationPause(false);
                Frames(1);
                break;
            case "dialog":
                // Any word but "yes" answers no. An open Android dialog takes the answer first;
                // otherwise a playing ad video is closed with it.
                bool yes = word[1] == "yes";
                if (AndroidDialog.Open != null) AndroidDialog.Open.Answer(yes ? AndroidDialogResult.YES : AndroidDialogResult.NO);
                else if (Scene.Ads.IsVideoPlaying) Scene.Ads.CloseVideo(yes);
                else throw new ArgumentException("no dialog is open");
                Frames(1);
                break;
            case "quit":
                // Returns without a frame, so Main prints the screen once more and stops.
                return false;
            default:
                throw new ArgumentException("unknown command: " + word[0]);
        }
        // A command that made the game quit ends the loop just as "quit" would.
        return !Engine.QuitRequested;
    }

    private static void Frames(int count)
    {
        // Stops early once a quit is requested, so no frames run after it.
        for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Frame();
    }

    private static void Touch(bool down, Vector2 at)
    {
        Input.Touch(down, at);
        Frames(1);
    }

    // The state line, then the field while a game is on it: . empty, # block, @ main block, + aiming hint, $ coin.
    public string ScreenText()
    {
        var state = Scene.Game.GameState;
        var text = new StringBuilder($"state: {state}  score: {Scene.ScoreLabel.text}  best: {Scene.BestLabel.text}  coins: {Scene.CoinsLabel.text}\n");
        // The field is drawn only in these four states; every other state prints just the state
        // line.
        if (state != EGameState.Game && state != EGameState.Pause && state != EGameState.Tutorial && state != EGameState.GameOver)
            return text.ToString();
        int columns = InitialVariables._fieldColumns;
        // Rows print from the highest index down, so row 0 is the bottom text line.
        for (int row = InitialVariables._fieldRows - 1; row >= 0; row--)
        {
            for (int column = 0; column < columns; column++)
            {
                // Cells are Field's children in row-major order: with 10 columns, row 2 column 3
                // is child 23.
                var cell = Scene.Field.GetChild(row * columns + column);
                // A component counts as on this cell only while it is active in the hierarchy and
                // Near the cell.
                bool At(Component c) => c.gameObject.activeInHierarchy && Near(c.transform.position, cell.position);
                // The first match wins: main block, then a filled cell, then the coin, then the
                // aiming hint. The coin counts only while its alpha is above 0.5, so a coin past
                // the middle of its fade is not drawn.
                text.Append(At(Scene.MainBlock) ? '@' : cell.GetComponent<UISprite>().enabled ? '#'
                    : At(Scene.Coin) && Scene.Coin.GetComponent<UISprite>().alpha > 0.5f ? '$'
                    : Scene.Aiming.enabled && At(Scene.Aiming) ? '+' : '.');
            }
            text.Append('\n');
        }
        return text.ToString();
    }

    /// <summary>
    /// Compares x and y only, within one unit each; z is ignored.
    /// </summary>
    private static bool Near(Vector3 a, Vector3 b) => Math.Abs(a.x - b.x) < 1 && Math.Abs(a.y - b.y) < 1;

    public static void Main()
    {
        // The test build is on only when TEST_BUILD is exactly "1"; DEVICE_LANGUAGE defaults to
        // English when unset.
        var player = new Player(Environment.GetEnvironmentVariable("TEST_BUILD") == "1",
            Environment.GetEnvironmentVariable("DEVICE_LANGUAGE") ?? "English");
        Console.Write(player.ScreenText());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // Echoes the command so the transcript pairs each input with the screen that follows
            // it.
            Console.WriteLine("> " + line);
            bool running;
            // Only bad-input exceptions are reported, and the loop goes on; any other exception
            // ends the program.
            try { running = player.Do(line); }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("cannot: " + e.Message);
                running = true;
            }
            Console.Write(player.ScreenText());
            // The screen has already been printed, so the final state shows before the loop ends.
            if (!running) break;
        }
    }
}
