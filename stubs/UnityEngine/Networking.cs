// A stand-in for the Unity engine's networking, not the engine's: a small working replacement over
// TCP, where each message is its type and its string. Received messages go to their handler in the
// frame, on the frame's thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine.Networking.NetworkSystem;

namespace UnityEngine.Networking
{
    public class NetworkMessage
    {
        internal string value;

        public T ReadMessage<T>() where T : StringMessage, new()
        {
            return new T { value = value };
        }
    }

    public static class NetworkServer
    {
        public static bool active;
        private static Dictionary<int, TcpListener> listeners = new Dictionary<int, TcpListener>();
        private static Dictionary<int, Action<NetworkMessage>> handlers = new Dictionary<int, Action<NetworkMessage>>();
        private static ConcurrentQueue<(int, string)> received = new ConcurrentQueue<(int, string)>();

        /// <summary>
        /// A second Listen on a port already listened on keeps that listener.
        /// </summary>
        public static bool Listen(int port)
        {
            if (!listeners.ContainsKey(port))
            {
                var listener = new TcpListener(IPAddress.Any, port);
                listener.Start();
                listeners[port] = listener;
                Background(() =>
                {
                    while (true)
                    {
                        var reader = new BinaryReader(listener.AcceptTcpClient().GetStream());
                        Background(() =>
                        {
                            while (true)
                                received.Enqueue((reader.ReadInt32(), reader.ReadString()));
                        });
                    }
                });
            }
            active = true;
            return true;
        }

        public static void RegisterHandler(int msgType, Action<NetworkMessage> handler)
        {
            // No connect or disconnect message is ever raised here, so handlers for those types
            // are never called, unlike Unity's server.
            handlers[msgType] = handler;
        }

        internal static void Dispatch()
        {
            while (received.TryDequeue(out (int type, string value) m))
                if (handlers.TryGetValue(m.type, out Action<NetworkMessage> handler))
                    Engine.Try(() => handler(new NetworkMessage { value = m.value }));
        }

        private static void Background(Action loop)
        {
            new Thread(() =>
            {
                try
                {
                    loop();
                }
                catch (IOException)
                {
                }
            }) { IsBackground = true }.Start();
        }
    }

    public class NetworkClient
    {
        private TcpClient tcp = new TcpClient();
        private BinaryWriter writer;

        public bool isConnected
        {
            get { return writer != null && tcp.Connected; }
        }

        /// <summary>
        /// Connects in the background; a send before the connection is up is dropped.
        /// </summary>
        public void Connect(string address, int port)
        {
            // A successful connection raises no connect message, unlike Unity's NetworkClient.
            tcp.ConnectAsync(address, port).ContinueWith(t =>
            {
                if (t.IsCompletedSuccessfully)
                    writer = new BinaryWriter(tcp.GetStream());
            });
        }

        public bool Send(int msgType, StringMessage msg)
        {
            if (!isConnected)
                return false;
            writer.Write(msgType);
            writer.Write(msg.value);
            writer.Flush();
            return true;
        }
    }
}

namespace UnityEngine.Networking.NetworkSystem
{
    public class StringMessage
    {
        public string value;
    }
}
