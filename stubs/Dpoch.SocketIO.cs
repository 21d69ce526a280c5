// Replacement for the Dpoch.SocketIO socket client that src/ calls, handing on to the NuGet
// package SocketIOClient (engine.io 4 over WebSocket). It takes the URL that the code passes;
// events, opening, closing and errors reach their handlers on the frame loop's thread, and an
// event's arguments come as a Newtonsoft JArray.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using SocketIOClient;
using SocketIOClient.Transport;
using SocketIOClient.Transport.WebSockets;
using UnityEngine;

namespace Dpoch.SocketIO
{
    public class SocketIOEvent
    {
        public string Name;
        public JArray Data;
    }

    // The package's web socket, read in the order its frames come: the package runs event
    // handlers on any thread in any order, so the events are taken from the frames here.
    class OrderedWebSocket : IClientWebSocket
    {
        readonly DefaultClientWebSocket inner = new DefaultClientWebSocket(null);
        readonly List<byte> text = new List<byte>();
        readonly Action<string> received;

        public OrderedWebSocket(Action<string> received) { this.received = received; }
        public WebSocketState State { get { return inner.State; } }
        public Task ConnectAsync(Uri uri, CancellationToken token) { return inner.ConnectAsync(uri, token); }
        public Task DisconnectAsync(CancellationToken token) { return inner.DisconnectAsync(token); }
        public Task SendAsync(byte[] bytes, TransportMessageType type, bool endOfMessage, CancellationToken token) { return inner.SendAsync(bytes, type, endOfMessage, token); }
        public void AddHeader(string key, string value) { inner.AddHeader(key, value); }
        public void SetProxy(IWebProxy proxy) { inner.SetProxy(proxy); }
        public void Dispose() { inner.Dispose(); }

        public async Task<WebSocketReceiveResult> ReceiveAsync(int bufferSize, CancellationToken token)
        {
            WebSocketReceiveResult result = await inner.ReceiveAsync(bufferSize, token);
            if (result.MessageType == TransportMessageType.Text)
            {
                text.AddRange(result.Buffer.Take(result.Count));
                if (result.EndOfMessage)
                {
                    received(Encoding.UTF8.GetString(text.ToArray()));
                    text.Clear();
                }
            }
            return result;
        }
    }

    public class SocketIO
    {
        readonly SocketIOClient.SocketIO client;
        readonly Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
        bool opened;

        public event Action OnOpen;
        public event Action OnClose;
        public event Action OnConnectFailed;
        public event Action<string> OnError;

        /// <summary>
        /// The stub ignores reconnectDelayMs and turns reconnection off, so a dropped socket stays
        /// closed and only raises OnClose; Dpoch.SocketIO uses this delay as the wait before it
        /// tries to connect again.
        /// </summary>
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
            client.ClientWebSocketProvider = () => new OrderedWebSocket(Received);
            client.OnConnected += (s, e) => Post(() => { opened = true; OnOpen?.Invoke(); });
            client.OnDisconnected += (s, reason) => Post(() => OnClose?.Invoke());
            client.OnError += (s, err) => Post(() => OnError?.Invoke(err));
            PlayerLoop.Resetting += () => { closed = true; client.DisconnectAsync().ContinueWith(t => client.Dispose()); };
        }

        bool closed;

        void Post(Action action)
        {
            if (!closed) PlayerLoop.Post(action);
        }

        public bool IsAlive { get { return client.Connected; } }

        public async void Connect()
        {
            try { await client.ConnectAsync(); }
            catch (Exception) { }
            if (!client.Connected && !opened) Post(() => OnConnectFailed?.Invoke());
        }

        /// <summary>A socket.io event frame: "42", an acknowledgement id perhaps, then the name and
        /// the arguments as a JSON array.</summary>
        void Received(string frame)
        {
            if (!frame.StartsWith("42")) return;
            int start = 2;
            while (start < frame.Length && char.IsDigit(frame[start])) start++;
            JArray packet = JArray.Parse(frame.Substring(start));
            string name = packet[0].ToString();
            var data = new JArray(packet.Skip(1));
            List<Action<SocketIOEvent>> called;
            lock (handlers)
                if (!handlers.TryGetValue(name, out called)) return;
            Post(() =>
            {
                foreach (Action<SocketIOEvent> handler in called.ToList()) handler(new SocketIOEvent { Name = name, Data = data });
            });
        }

        public void On(string eventName, Action<SocketIOEvent> handler)
        {
            lock (handlers)
            {
                if (!handlers.ContainsKey(eventName)) handlers[eventName] = new List<Action<SocketIOEvent>>();
                handlers[eventName].Add(handler);
            }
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
                if (t.IsFaulted) Post(() => OnError?.Invoke(t.Exception.GetBaseException().Message));
            });
        }
    }
}
