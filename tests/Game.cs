using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Enumerations;
using Assets.Scripts.Managers;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A fresh start of the example's scene, driven with the start's commands; the game's statics
    /// are as a new process has them and the settings live in a temporary file.
    /// </summary>
    public sealed class Game
    {
        private Game()
        {
        }

        public Engine Engine { get; private set; }

        /// <summary>
        /// Statics as a new process has them, over a new settings file holding the given lines.
        /// </summary>
        public static void NewProcess(params string[] settings)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, settings);
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
            Restart();
        }

        /// <summary>
        /// Statics as a new process has them, over the same settings file: every static field is
        /// cleared, then set again by its type's initializer.
        /// </summary>
        public static void Restart()
        {
            foreach (Type type in new[] { typeof(GameObject).Assembly, typeof(MenuManager).Assembly }.SelectMany(v => v.GetTypes()))
            {
                if (type.IsGenericTypeDefinition || type.Name.StartsWith("<"))
                {
                    continue;
                }
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        field.SetValue(null, null);
                    }
                }
                // Reflection won't run a type initializer twice; calling its code directly does.
                if (type.TypeInitializer != null)
                {
                    unsafe
                    {
                        ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
                    }
                }
            }
        }

        /// <summary>
        /// Launches the game on a new settings file holding the given lines.
        /// </summary>
        public static Game Start(params string[] settings)
        {
            NewProcess(settings);
            return Launch();
        }

        /// <summary>
        /// Launches the game on the current settings file, as after a restart.
        /// </summary>
        public static Game Launch()
        {
            var game = new Game { Engine = new Engine() };
            game.Engine.Frame();
            return game;
        }

        public void Do(params string[] commands)
        {
            foreach (string command in commands)
            {
                Engine.Execute(command);
            }
        }

        /// <summary>
        /// Runs frames until the menu settles in the state.
        /// </summary>
        public void WaitFor(MenuManagerState state)
        {
            WaitUntil(() => MenuManager.Inst.IsState(state));
        }

        public void WaitUntil(Func<bool> condition, int maxFrames = 600)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                Engine.Frame();
            }
            Assert.True(condition(), "not reached in " + maxFrames + " frames; menu " + MenuManager.Inst.State);
        }

        /// <summary>
        /// From the main menu through the level menu to the arcade start screen.
        /// </summary>
        public void OpenArcadeStartScreen()
        {
            WaitFor(MenuManagerState.MainMenu);
            Do("click MainMenu_Play");
            WaitFor(MenuManagerState.ArcadeModeMenu);
            Do("click ArcadeModeMenu_Play");
            WaitFor(MenuManagerState.ArcadeModeMenuStart);
        }

        /// <summary>
        /// From the main menu through the level menu and the start screen into a match.
        /// </summary>
        public void StartArcadeMatch()
        {
            OpenArcadeStartScreen();
            Do("click ArcadeModeMenuStart_Play");
            WaitFor(MenuManagerState.GameMenu);
        }

        public static string Text(string name)
        {
            return child(name, "Text").GetComponent<TextMesh>().text;
        }

        public static Color TextColor(string name)
        {
            return child(name, "Text").GetComponent<TextMesh>().color;
        }

        public static string Material(string name)
        {
            return child(name, "Front").GetComponent<Renderer>().material.name;
        }

        private static Transform child(string name, string childName)
        {
            GameObject go = GameObject.Find(name);
            Assert.True(go != null, name + " is not shown");
            return go.transform.FindChild(childName);
        }
    }
}
