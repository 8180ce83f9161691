/*
 * Creates two Bolt stream channels, one unreliable for robot motion and one reliable for race
 * events, and passes incoming stream data to the handlers registered for its channel.
 * BoltStartBegin must run first: it seeds the handler table with an entry for each channel, and
 * Register, Unregister and StreamDataReceived all index that table, so an unseeded channel throws
 * KeyNotFoundException. Every new connection gets its stream bandwidth set to 20 × 1024 = 20480.
 */
using System;
using System.Collections.Generic;
using Bolt;
using Serializer;
using UdpKit;
using UnityEngine;

public sealed class RobotStreamContainerBolt : GlobalEventListener
{
    public static UdpChannelName RobotMotionChannel;
    public static UdpChannelName ReliableEventChannel;

    private const int MAX_STREAM_BANDWIDTH = 20 * 1024;

    /// <summary>
    /// Keyed by the channel's hash code; each value is the combined delegate for that channel, or
    /// null while nothing is registered.
    /// </summary>
    private Dictionary<int, Action<BoltConnection, UdpStreamData>> _registeredHandlers = new Dictionary<int, Action<BoltConnection, UdpStreamData>>();

    public override void BoltStartBegin()
    {
        RobotMotionChannel = BoltNetwork.CreateStreamChannel(Constants.ROBOT_STREAM_CHANNEL, UdpChannelMode.Unreliable, 1);
        ReliableEventChannel = BoltNetwork.CreateStreamChannel(Constants.RELIABLE_RACE_EVENT_STREAM_CHANNEL, UdpChannelMode.Reliable, 1);
        
        // Seeding null lets += in Register find an existing key; a second BoltStartBegin would
        // throw on these duplicate Adds.
        _registeredHandlers.Add(RobotMotionChannel.GetHashCode(), null);
        _registeredHandlers.Add(ReliableEventChannel.GetHashCode(), null);
    }

    public override void Connected(BoltConnection connection)
    {
        connection.SetStreamBandwidth(MAX_STREAM_BANDWIDTH);
    }

    public override void StreamDataReceived(BoltConnection connection, UdpStreamData data)
    {
        var hash = data.Channel.GetHashCode();
        if (_registeredHandlers[hash] != null)
        {
            _registeredHandlers[hash](connection, data);
        }
    }
    
    public void Register(UdpChannelName channelName, Action<BoltConnection, UdpStreamData> handler)
    {
        var hash = channelName.GetHashCode();
        // += on a null entry yields just this handler; further handlers are combined and all run
        // when data arrives.
        _registeredHandlers[hash] += handler;
    }

    public void Unregister(UdpChannelName channelName, Action<BoltConnection, UdpStreamData> handler)
    {
        var hash = channelName.GetHashCode();
        // Removing the last handler sets the entry back to null, which StreamDataReceived skips.
        _registeredHandlers[hash] -= handler;
    }
}
