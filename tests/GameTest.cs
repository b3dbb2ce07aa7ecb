using System;
using System.IO;
using System.Linq;
using Stubs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test is a new player on a new device: its own data folder, the example's scenes, and
    /// the loopback game server. Whatever a test does, the game must throw nothing.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        private static readonly GameServer Server;
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter output = new StringWriter();
        protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Data);
            Host.Reset();
            NativeDialogs.Open.Clear();
            Console.SetOut(output);
            Scenes.Register();
        }

        static GameTest()
        {
            Console.SetError(TextWriter.Null);
            Server = GameServer.Start();
            Environment.SetEnvironmentVariable("GAME_SERVER", Server.Url);
        }

        /// <summary>Loads a scene, as the splash does after its 4 s.</summary>
        protected void Open(string scene)
        {
            Host.RequestScene(scene);
            Host.Step();
        }

        /// <summary>The player's next game start, on the same device.</summary>
        protected void Restart(string scene)
        {
            Host.Reset();
            Scenes.Register();
            Open(scene);
        }

        protected static string Do(params string[] commands)
        {
            return string.Join("\n", commands.Select(Player.Do));
        }

        /// <summary>The "[n]" that a path puts after the n-th (from 0) of equal names.</summary>
        protected static string Nth(int n)
        {
            return n > 0 ? "[" + n + "]" : "";
        }

        /// <summary>Puts off what a scene asks at its start: the native rating request, or the rating popup with its share reminder.</summary>
        protected static void PutOffRating()
        {
            if (NativeDialogs.Open.Count > 0)
            {
                Do("dialog 1");
            }
            else if (Shown("Canvas/RateUs/Later"))
            {
                Do("click Canvas/RateUs/Later");
            }
        }

        protected static string Screen
        {
            get { return Player.Screen(); }
        }

        protected static string Text(string path)
        {
            return Player.Find(path).GetComponent<Text>().text;
        }

        protected static bool Shown(string path)
        {
            return Screen.Split('\n').Any(line => line == path || line.StartsWith(path + ":") || line.StartsWith(path + " "));
        }

        /// <summary>What the device printed since the last call: sounds, pages, shares, notifications.</summary>
        protected string Printed()
        {
            string printed = output.ToString();
            output.GetStringBuilder().Clear();
            return printed;
        }

        public void Dispose()
        {
            Console.SetOut(console);
            Assert.Empty(Host.Errors);
            Host.Reset();
            if (Directory.Exists(Data))
            {
                Directory.Delete(Data, true);
            }
        }
    }
}
