// Stand-in for Netcode for GameObjects: nothing crosses a network. The host role spawns the
// player prefab here as the local player; the client role, with no server to reach, spawns
// nothing. A writer and a reader over a stream stand behind BufferSerializer.
using System;
using System.IO;
using UnityEngine;

namespace Unity.Netcode
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Singleton { get; private set; }
        public GameObject PlayerPrefab;
        public bool IsHost { get; private set; }
        public bool IsServer { get; private set; }
        public bool IsClient { get; private set; }

        void Awake() => Singleton = this;

        /// <summary>
        /// Returns nothing and copies the player prefab locally, unlike Netcode, whose StartHost
        /// returns whether it started and spawns the player over the network.
        /// </summary>
        public void StartHost()
        {
            IsHost = IsServer = IsClient = true;
            Instantiate(PlayerPrefab, null).GetComponent<NetworkObject>().IsLocalPlayer = true;
        }

        /// <summary>
        /// Only sets the flag, whereas Netcode's StartClient tries to connect to a server.
        /// </summary>
        public void StartClient() => IsClient = true;
    }

    public class NetworkObject : Component
    {
        public bool IsLocalPlayer { get; internal set; }
    }

    public interface INetworkSerializable
    {
        void NetworkSerialize<T>(BufferSerializer<T> serializer) where T : IReaderWriter;
    }

    public interface IReaderWriter
    {
        bool IsReader { get; }
        bool IsWriter { get; }
        void SerializeValue(ref string value);
        void SerializeValue(ref Color value);
    }

    public class BufferSerializer<T> where T : IReaderWriter
    {
        readonly T readerWriter;

        public BufferSerializer(T readerWriter) { this.readerWriter = readerWriter; }

        public bool IsReader => readerWriter.IsReader;
        public bool IsWriter => readerWriter.IsWriter;
        public void SerializeValue(ref string value) => readerWriter.SerializeValue(ref value);
        public void SerializeValue(ref Color value) => readerWriter.SerializeValue(ref value);
    }

    public class BufferWriter : IReaderWriter
    {
        readonly BinaryWriter writer;

        public BufferWriter(Stream stream) { writer = new BinaryWriter(stream); }

        public bool IsReader => false;
        public bool IsWriter => true;
        public void SerializeValue(ref string value) => writer.Write(value);

        public void SerializeValue(ref Color value)
        {
            foreach (float channel in new[] { value.r, value.g, value.b, value.a }) writer.Write(channel);
        }
    }

    public class BufferReader : IReaderWriter
    {
        readonly BinaryReader reader;

        public BufferReader(Stream stream) { reader = new BinaryReader(stream); }

        public bool IsReader => true;
        public bool IsWriter => false;
        public void SerializeValue(ref string value) => value = reader.ReadString();
        public void SerializeValue(ref Color value) => value = new Color(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
    }

    public struct ServerRpcParams
    {
    }

    public class ServerRpcAttribute : Attribute
    {
    }
}

namespace Unity.Netcode.Components
{
    /// <summary>
    /// Server-authoritative unless a subclass says otherwise; here only the flag.
    /// </summary>
    public class NetworkTransform : MonoBehaviour
    {
        protected virtual bool OnIsServerAuthoritative() => true;

        public bool IsServerAuthoritative() => OnIsServerAuthoritative();
    }
}
