// The start: does the engine's part and no more. It points the scripts at the server (GAME_HTTP,
// GAME_SOCKET; the stand-in on 127.0.0.1 by default), registers the assets and the two scenes,
// loads scene 0 and runs the frame loop, with a user's taps typed on standard input (see
// Commands.Help). GAME_DEVICE names the device, GAME_SEED seeds the engine's Random so that a
// typed session repeats. It stops after "quit", or when the input ends and its last wait is over.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Example
{
    public static class Game
    {
        public static void Setup()
        {
            GetInfo.serverAddress = Environment.GetEnvironmentVariable("GAME_HTTP") ?? "http://127.0.0.1:3000";
            GetInfo.socketAddress = Environment.GetEnvironmentVariable("GAME_SOCKET") ?? "ws://127.0.0.1:3001";
            Assets.Register();
            PlayerLoop.RegisterScene(0, "Intro", MenuScene.Build);
            PlayerLoop.RegisterScene(1, "Game", GameScene.Build);
        }

        public static void Main()
        {
            Setup();
            string seed = Environment.GetEnvironmentVariable("GAME_SEED");
            if (seed != null) UnityEngine.Random.InitState(int.Parse(seed));
            PlayerLoop.LoadScene(0);
            var typed = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) typed.Add(line);
                typed.CompleteAdding();
            }) { IsBackground = true }.Start();
            float resumeAt = 0;
            bool running = true;
            PlayerLoop.Run(() =>
            {
                if (Time.time < resumeAt) return true;
                if (!typed.TryTake(out string line)) return running && !typed.IsCompleted;
                Console.WriteLine("> " + line);
                try
                {
                    if (line.Trim().StartsWith("wait ")) resumeAt = Time.time + float.Parse(line.Trim().Substring(5), System.Globalization.CultureInfo.InvariantCulture);
                    else running = Commands.Execute(line);
                }
                catch (Exception e) { Console.WriteLine("[error] " + e.Message); }
                return running;
            });
        }
    }
}
