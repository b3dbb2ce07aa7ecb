using System;
using System.IO;
using Stubs;
using UnityEngine;

/// <summary>
/// Starts the game at its splash scene, with the loopback stand-in of the game's servers, and
/// passes a player's commands on, one a line. The engine's log goes to Player.log. The option
/// "poems" starts the poem flavour of the game.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Util.SHICI = args.Length > 0 && args[0] == "poems";
        using (GameServer server = GameServer.Start())
        using (StreamWriter log = new StreamWriter(Path.Combine(Application.persistentDataPath, "Player.log")))
        {
            Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
            Console.SetError(log);
            Scenes.Register();
            Host.LoadScene(0);
            Host.Step();
            Console.WriteLine(Player.Screen());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    string output = Player.Do(line);
                    if (output.Length > 0)
                    {
                        Console.WriteLine(output);
                    }
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }
    }
}
