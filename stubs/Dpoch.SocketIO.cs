// Replacement for the Dpoch.SocketIO socket client that src/ calls, handing on to the NuGet
// package SocketIOClient (engine.io 4 over WebSocket). It takes the URL that the code passes;
// events, opening, closing and errors reach their handlers on the frame loop's thread, and an
// event's arguments come as a Newtonsoft JArray.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using SocketIOClient;
using SocketIOClient.Transport;
using UnityEngine;

namespace Dpoch.SocketIO
{
    public class SocketIOEvent
    {
        public string Name;
        public JArray Data;
    }

    public class SocketIO
    {
        readonly SocketIOClient.SocketIO client;
        bool opened;

        public event Action OnOpen;
        public event Action OnClose;
        public event Action OnConnectFailed;
        public event Action<string> OnError;

        public SocketIO(string url, int connectTimeoutMs, int reconnectDelayMs)
        {
            var uri = new Uri(url);
            client = new SocketIOClient.SocketIO(new Uri(uri.Scheme.Replace("ws", "http") + "://" + uri.Authority), new SocketIOOptions
            {
                Path = uri.AbsolutePath.TrimEnd('/'),
                Transport = TransportProtocol.WebSocket,
                Reconnection = false,
                ConnectionTimeout = TimeSpan.FromMilliseconds(connectTimeoutMs),
            });
            client.OnConnected += (s, e) => PlayerLoop.Post(() => { opened = true; OnOpen?.Invoke(); });
            client.OnDisconnected += (s, reason) => PlayerLoop.Post(() => OnClose?.Invoke());
            client.OnError += (s, err) => PlayerLoop.Post(() => OnError?.Invoke(err));
        }

        public bool IsAlive { get { return client.Connected; } }

        public async void Connect()
        {
            try { await client.ConnectAsync(); }
            catch (Exception) { }
            if (!client.Connected && !opened) PlayerLoop.Post(() => OnConnectFailed?.Invoke());
        }

        public void On(string eventName, Action<SocketIOEvent> handler)
        {
            client.On(eventName, response =>
            {
                var data = JArray.Parse(response.ToString());
                PlayerLoop.Post(() => handler(new SocketIOEvent { Name = eventName, Data = data }));
            });
        }

        public void Emit(string eventName, params object[] data)
        {
            if (!client.Connected)
            {
                UnityEngine.Debug.LogError("Socket is not connected: " + eventName + " not sent");
                return;
            }
            client.EmitAsync(eventName, data ?? new object[0]).ContinueWith(t =>
            {
                if (t.IsFaulted) PlayerLoop.Post(() => OnError?.Invoke(t.Exception.GetBaseException().Message));
            });
        }
    }
}
