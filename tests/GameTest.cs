using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives the game through the example as a player does: a fresh world and save file for each
    /// test, the game's singletons reset, and the log captured.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        readonly string save = Path.GetTempFileName();
        readonly StringWriter log = new StringWriter();
        readonly TextWriter stderr = Console.Error;
        protected string screen;

        protected GameTest() => Console.SetError(log);

        public void Dispose()
        {
            Console.SetError(stderr);
            File.Delete(save);
        }

        protected string Log => log.ToString();

        /// <summary>
        /// Starts the game with these PlayerPrefs ints in the save file.
        /// </summary>
        protected string Begin(params (string key, int value)[] prefs)
        {
            Restart();
            foreach ((string key, int value) in prefs)
            {
                PlayerPrefs.SetInt(key, value);
            }
            return prefs.Length == 0 ? screen : Restart();
        }

        /// <summary>
        /// Quits and starts again on the same save file.
        /// </summary>
        protected string Restart()
        {
            foreach (FieldInfo f in typeof(GAME).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                if (f.Name == "instance" || f.FieldType.IsInterface)
                {
                    f.SetValue(null, null);
                }
            }
            return screen = Game.Start(save);
        }

        protected string Run(params string[] commands)
        {
            foreach (string command in commands)
            {
                screen = Game.Run(command);
            }
            return screen;
        }

        protected static T Find<T>() where T : Object => (T)Object.FindObjectsOfType(typeof(T)).FirstOrDefault();

        protected static GAME.UserGameData User => GAME.instance.user;

        /// <summary>
        /// From the menu to the race of this level, through car and level selection.
        /// </summary>
        protected RaceManager Race(int level = 0, params (string key, int value)[] prefs)
        {
            Begin(prefs.Append(("isLevel" + level + "Unlocked", 1)).ToArray());
            Run("tap Button_Race", "tap Button_Race");
            var levels = Find<UI_LevelSelection>();
            levels.currentLevel = level;
            levels.ShowLevelDetails();
            Run("tap Button_Race", "wait 0.02");
            return Find<RaceManager>();
        }

        // The player's screen holds this line, whatever its indent.
        protected void Shows(string line) => Assert.Contains(line, screen.Split('\n').Select(l => l.Trim()));

        protected void Hides(string line) => Assert.DoesNotContain(line, screen.Split('\n').Select(l => l.Trim()));
    }
}
