/*
 * PlayerInfo carries a player's id and color across the network; NetworkSerialize both writes and
 * reads the two fields, always in the same order.
 */
using Unity.Netcode;
using UnityEngine;
using System;

[Serializable]
public struct PlayerInfo : INetworkSerializable
{
    public string playerId;
    public Color playerColor;

    // INetworkSerializable
    public void NetworkSerialize<T>(BufferSerializer<T> serializer) where T : IReaderWriter
    {
        serializer.SerializeValue(ref playerId);
        serializer.SerializeValue(ref playerColor);
    }
}

public class Common
{
}
