// Test helpers: a fresh engine for each test, the server stand-in started once (with a seed, so
// that with two or three players the first to join is the imposter, with four the fourth), the
// start's scenes as the program loads them, and other players played through a raw socket.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Example;
using Newtonsoft.Json.Linq;
using SocketIOClient;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public sealed class Server
    {
        static Server running;
        public string Http, Socket;

        /// <summary>The server stand-in, twelve tasks for each crew member.</summary>
        public static Server Start()
        {
            lock (typeof(Server))
            {
                if (running != null) return running;
                string dir = Path.GetDirectoryName(typeof(Server).Assembly.Location);
                while (!File.Exists(Path.Combine(dir, "stubs", "server", "server.js"))) dir = Path.GetDirectoryName(dir);
                dir = Path.Combine(dir, "stubs", "server");
                if (!Directory.Exists(Path.Combine(dir, "node_modules")))
                    Process.Start(new ProcessStartInfo("npm", "ci --no-audit --no-fund") { WorkingDirectory = dir }).WaitForExit();
                int http = FreePort(), socket = FreePort();
                var info = new ProcessStartInfo("node", "server.js") { WorkingDirectory = dir, RedirectStandardOutput = true };
                info.Environment["GAME_HTTP_PORT"] = http.ToString();
                info.Environment["GAME_SOCKET_PORT"] = socket.ToString();
                info.Environment["GAME_SEED"] = "1";
                info.Environment["GAME_TASKS"] = "12";
                Process node = Process.Start(info);
                AppDomain.CurrentDomain.ProcessExit += (_, __) => node.Kill();
                for (int ready = 0; ready < 2;) if (node.StandardOutput.ReadLine() == null) throw new Exception("server stand-in did not start"); else ready++;
                return running = new Server { Http = "http://127.0.0.1:" + http, Socket = "ws://127.0.0.1:" + socket };
            }
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>Another player, played through a raw socket as the other start would.</summary>
    public sealed class FakePlayer : IDisposable
    {
        readonly SocketIOClient.SocketIO client;
        readonly List<(string name, JArray data)> events = new List<(string, JArray)>();
        public PlayerData Data;
        public string RoomId;

        public FakePlayer(Server server)
        {
            client = new SocketIOClient.SocketIO(new Uri(server.Socket.Replace("ws", "http")), new SocketIOOptions { Transport = SocketIOClient.Transport.TransportProtocol.WebSocket });
            client.OnAny((name, response) => { lock (events) events.Add((name, JArray.Parse(response.ToString()))); });
            client.ConnectAsync().Wait(5000);
        }

        public void Emit(string name, params object[] args) { client.EmitAsync(name, args).Wait(5000); }

        /// <summary>The next event of that name, while the engine keeps running.</summary>
        public JArray Next(string name, int after = 0)
        {
            JArray found = null;
            PlayerLoop.RunUntil(() => { lock (events) found = events.Where(e => e.name == name).Skip(after).Select(e => e.data).FirstOrDefault(); return found != null; }, 8);
            return found ?? throw new TimeoutException("no " + name + " event");
        }

        public int Count(string name) { lock (events) return events.Count(e => e.name == name); }

        public FakePlayer Join(string roomId, string name)
        {
            Emit("join", JsonUtility.ToJson(new PlayerData("", name, false, "", 0, roomId, 0, "0", "0", "0", "0")));
            return Joined();
        }

        public FakePlayer Host(string name, int capacity = 10)
        {
            Emit("host", JsonUtility.ToJson(new roomConfig { playerName = name, security = "0", capacity = capacity, imposterNo = 1 }));
            return Joined();
        }

        FakePlayer Joined()
        {
            JArray joined = Next("joined");
            Data = JsonUtility.FromJson<PlayerData>(joined[0].ToString());
            RoomId = joined[1]["id"].ToString();
            return this;
        }

        public void Ping(float x, float y)
        {
            Data.x = x;
            Data.y = y;
            Emit("ping", JsonUtility.ToJson(Data));
        }

        public void Dispose()
        {
            client.DisconnectAsync().Wait(2000);
            client.Dispose();
        }
    }

    public abstract class EngineTest : IDisposable
    {
        readonly List<string> screen = new List<string>();

        protected EngineTest()
        {
            PlayerLoop.Reset();
            PlayerLoop.Output = line => { lock (screen) screen.Add(line); };
            UnityEngine.Random.InitState(7);
        }

        public virtual void Dispose() { PlayerLoop.Reset(); }

        protected string Screen() { lock (screen) return string.Join("\n", screen); }

        /// <summary>Whether the console showed a line holding that text.</summary>
        protected bool Printed(string text) { lock (screen) return screen.Any(l => l.Contains(text)); }

        protected static void Frames(float seconds) { PlayerLoop.Advance(seconds); }

        protected static T Make<T>(string name = "Object", Transform parent = null) where T : Component
        {
            var g = new GameObject(name, typeof(RectTransform));
            if (parent != null) g.transform.SetParent(parent, false);
            return g.AddComponent<T>();
        }
    }

    /// <summary>A test through the start's scenes, against the server stand-in.</summary>
    public abstract class SceneTest : EngineTest
    {
        protected readonly Server server;
        protected readonly List<FakePlayer> fakes = new List<FakePlayer>();

        protected SceneTest()
        {
            server = Server.Start();
            PlayerLoop.DeviceId = Guid.NewGuid().ToString("N");
            Example.Game.Setup();
            GetInfo.serverAddress = server.Http;
            GetInfo.socketAddress = server.Socket;
            SkinsManager.hatNumber = SkinsManager.pantsNumber = SkinsManager.bodyWaerNumber = SkinsManager.glassesNumber = "None";
        }

        public override void Dispose()
        {
            base.Dispose();
            foreach (FakePlayer fake in fakes) fake.Dispose();
        }

        protected static bool Until(Func<bool> done, float seconds = 10) { return PlayerLoop.RunUntil(done, seconds); }
        protected static void Do(string line) { Assert.True(Commands.Execute(line)); }
        protected static GameObject Find(string path) { return Commands.Find(path); }
        protected static string Text(string path) { return Find(path).GetComponent<IShownText>().Shown; }
        protected static bool Active(string path) { return Find(path).activeInHierarchy; }

        /// <summary>The local player's task place nearest to them, the first of equals.</summary>
        protected static GameObject Nearest()
        {
            PlayerMovement me = Manager.Instance.mainPlayer;
            return me.playerTasks.OrderBy(t => Vector2.Distance(t.taskPlace.transform.position, me.transform.position)).First().taskPlace;
        }

        protected FakePlayer Fake()
        {
            var fake = new FakePlayer(server);
            fakes.Add(fake);
            return fake;
        }

        /// <summary>The menu, loaded until its news shows; a player who has read the terms.</summary>
        protected void Menu(bool firstRun = false)
        {
            if (!firstRun) PlayerPrefs.SetInt("haveRead", 1);
            PlayerLoop.LoadScene(0);
            Assert.True(Until(() => Active("Notifications/News")));
        }

        /// <summary>The main menu, past the news and messages, with a name typed.</summary>
        protected void MainMenu(string name = "Tester")
        {
            Menu();
            Do("call SocketIOComponent.CheckNotif2");
            Do("call SocketIOComponent.isBanned");
            Assert.True(Active("Canvas/MainMenu"));
            Do("type MainMenu/Name " + name);
        }

        /// <summary>Scene 1 loaded once the menu has connected and its profile has come: joining a
        /// room, or hosting with none.</summary>
        protected void ToGame(string roomId)
        {
            PlayerLoop.LoadScene(0);
            Assert.True(Until(() => Printed("Loading/Percent = 50%")));
            if (roomId != null) PlayerPrefs.SetString("roomId", roomId);
            PlayerLoop.LoadScene(1);
        }

        /// <summary>Scene 1 entered from a connected menu, the local player there.</summary>
        protected PlayerMovement Enter(string roomId = null)
        {
            PlayerPrefs.SetString("playerName", "Tester");
            ToGame(roomId);
            Assert.True(Until(() => Manager.Instance.mainPlayer != null));
            Frames(0.3f);
            Intro();
            return Manager.Instance.mainPlayer;
        }

        /// <summary>The end of each intro animation still playing, as the engine calls it.</summary>
        protected static void Intro()
        {
            foreach (IntroFun laser in UnityEngine.Object.FindObjectsOfType<IntroFun>()) laser.IntroFunction();
        }

        /// <summary>A started match with fake players, the local one an imposter or crew; the
        /// role reveal's animation events played.</summary>
        protected void Match(bool imposter, int players = 2)
        {
            int imposterIndex = players == 4 ? 3 : 0;
            int local = imposter ? imposterIndex : imposterIndex == 0 ? 1 : 0;
            string room = null;
            for (int i = 0; i < players; i++)
            {
                if (i == local) room = Enter(room).myData.roomId;
                else if (room == null) room = Fake().Host("Fake" + i).RoomId;
                else Fake().Join(room, "Fake" + i);
            }
            if (local == 0) Do("tap StartButton");
            else fakes[0].Emit("start");
            Assert.True(Until(() => Manager.Instance.gameStarted));
            Assert.Equal(imposter, Manager.Instance.mainPlayer.myData.isImposter);
            Frames(0.1f);
            Intro();
            Do("call NofoziIndicator.SetNamePlates");
            Do("call NofoziIndicator.activeSelf");
        }
    }
}
