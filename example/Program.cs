// The host program: it starts the game as Unity would, reads the player's commands from standard
// input, one a line, runs a frame after each and prints the screen as text.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Game drives the world through Engine: Start builds it, then each Run applies one command and
    /// always advances exactly one more frame before the screen is read back.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// Each frame advances the world by this many seconds; the wait command turns seconds into
        /// a frame count by dividing by it.
        /// </summary>
        public const float FrameSeconds = 0.02f;

        static void Main(string[] args)
        {
            // With no argument the PlayerPrefs come from playerprefs.txt; the first screen is
            // printed before any command is read.
            Console.WriteLine(Start(args.Length > 0 ? args[0] : "playerprefs.txt"));
            string line;
            // ReadLine returns null at the end of input, which ends the loop; each command is
            // echoed with "> " so the transcript pairs every command with its output.
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.WriteLine(Run(line));
            }
        }

        /// <summary>
        /// A fresh world with the save file's PlayerPrefs: the menu scene loaded and one frame run.
        /// Returns the screen.
        /// </summary>
        public static string Start(string saveFile)
        {
            // Both the current and the default thread culture become invariant, so float.Parse in
            // commands and ToString("0.00") in Screen always use a dot, whatever the machine's
            // locale; "tilt 0.5" parses as 0.5.
            CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            // Reset comes first so the prefs file, the registered assets and scenes all land in
            // the fresh world; Register must precede LoadScene, which needs a scene at index 0.
            Engine.Reset();
            Engine.UsePrefsFile(saveFile);
            Scenes.Register();
            SceneManager.LoadScene(0);
            Engine.RunFrame(FrameSeconds);
            return Screen();
        }

        /// <summary>
        /// Runs one command, then one frame, and returns what it said followed by the screen.
        /// </summary>
        public static string Run(string command)
        {
            // Runs of spaces are dropped, so "  tap   X" gives ["tap", "X"]; a blank line gives no
            // words, runs no command and still runs one frame.
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string said = words.Length == 0 ? null : Do(words[0], words.Skip(1).ToArray());
            Engine.RunFrame(FrameSeconds);
            return (said == null ? string.Empty : said + "\n") + Screen();
        }

        static string Do(string verb, string[] args)
        {
            switch (verb)
            {
                case "tap":
                    // Inactive objects are skipped, and among active objects of that name the
                    // first one carrying a Button wins.
                    Button button = Engine.Objects().Where(go => go.activeInHierarchy && go.name == args[0])
                        .Select(go => go.GetComponent<Button>()).FirstOrDefault(b => b != null);
                    if (button == null)
                    {
                        return "no active button named " + args[0];
                    }
                    // Invokes the listeners directly, in the order they were added, so a menu
                    // button's click sound comes before its action.
                    button.onClick.Invoke();
                    return null;
                case "touch":
                    Engine.SetTouch(true, float.Parse(args[0]), float.Parse(args[1]));
                    return null;
                case "release":
                    Engine.SetTouch(false, 0, 0);
                    return null;
                case "tilt":
                    Engine.SetTilt(float.Parse(args[0]));
                    return null;
                case "key":
                    // The argument must be a KeyCode member name, matched case-sensitively.
                    Engine.KeyUp(Enum.Parse<KeyCode>(args[0]));
                    return null;
                case "wait":
                    // The count is rounded seconds over 0.02 and the loop runs one frame fewer,
                    // because Run adds the last one: "wait 1" gives 50 frames, 49 here and 1
                    // after; "wait 0" runs only Run's frame.
                    for (int i = (int)Math.Round(float.Parse(args[0]) / FrameSeconds); i > 1; i--)
                    {
                        Engine.RunFrame(FrameSeconds);
                    }
                    return null;
                case "cross":
                    // The first number picks the car; the rest are waypoint numbers, entered in
                    // the order given.
                    return Cross(int.Parse(args[0]), args.Skip(1).Select(int.Parse).ToArray());
                default:
                    return "commands: tap NAME, touch X Y, release, tilt X, key N, wait SECONDS, cross CAR W...";
            }
        }

        // The host's physics: the car enters each waypoint's trigger in turn.
        static string Cross(int car, int[] waypoints)
        {
            var manager = (RaceManager)UnityEngine.Object.FindObjectsOfType(typeof(RaceManager)).FirstOrDefault();
            if (manager == null)
            {
                return "no race";
            }
            // Index 0 is the player's car; AI cars follow in the order FindObjectsOfType returns
            // them.
            var cars = new[] { manager.playerCarObject.gameObject }
                .Concat(UnityEngine.Object.FindObjectsOfType(typeof(RCC_AICarController)).Select(c => ((Component)c).gameObject)).ToList();
            if (car >= cars.Count)
            {
                return "no car " + car;
            }
            foreach (int w in waypoints)
            {
                try
                {
                    // Each waypoint is tried on its own: a missing waypoint or component throws,
                    // the exception is logged, and the remaining waypoints are still entered.
                    cars[car].GetComponent<RaceCarScript>().OnTriggerEnter(GameObject.Find("Waypoint " + w).GetComponent<Collider>());
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            return null;
        }

        /// <summary>
        /// Every active object with a Text, a Button or an Image, in hierarchy order.
        /// </summary>
        public static string Screen()
        {
            // The header names the scene that is loaded at the moment the screen is read.
            var screen = new StringBuilder("-- " + SceneManager.SceneName(Application.loadedLevel) + " --\n");
            foreach (GameObject go in Engine.Objects().Where(go => go.activeInHierarchy))
            {
                Text text = go.GetComponent<Text>();
                Button button = go.GetComponent<Button>();
                Image image = go.GetComponent<Image>();
                // Text takes precedence over Button, and Button over Image: a button prints in
                // brackets with its sprite's name, and a plain image adds its fill only below 1,
                // e.g. 0.25 prints " fill=0.25". Objects with none of the three print nothing, but
                // their children still appear.
                string line = text != null ? go.name + ": " + text.text
                    : button != null ? "[" + go.name + "]" + Sprite(image)
                    : image != null ? go.name + Sprite(image) + (image.fillAmount < 1 ? " fill=" + image.fillAmount.ToString("0.00") : string.Empty)
                    : null;
                if (line != null)
                {
                    // Depth counts ancestors, at two spaces each: Canvas/PANEL_MAIN/Button_Avatars
                    // is indented four spaces.
                    int depth = 0;
                    for (Transform t = go.transform.parent; t != null; t = t.parent)
                    {
                        depth++;
                    }
                    screen.Append(new string(' ', 2 * depth)).Append(line).Append('\n');
                }
            }
            return screen.ToString();
        }

        /// <summary>
        /// Gives an empty string when there is no Image or no sprite, so the line ends at the name.
        /// </summary>
        static string Sprite(Image image) => image != null && image.sprite != null ? " " + image.sprite.name : string.Empty;
    }
}
