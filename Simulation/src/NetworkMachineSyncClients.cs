/*
 * Feeds robot motion snapshots, as raw bytes, into an injected PlayerStateReceiver. The Bolt
 * client registers a stream handler on the robot motion channel when Bolt starts and unregisters
 * it when shutdown begins. The Unity client instead gets each snapshot as base64 text through an
 * RPC and decodes it. The file also declares a holder for price labels and a serializable set of
 * crosshair object references.
 */
using System;
using Bolt;
using Svelto.IoC;
using UdpKit;
using UnityEngine;

public sealed class NetworkMachineSyncBoltClient : GlobalEventListener
{
	[Inject]
	internal PlayerStateReceiver machineSync
	{
		private get
		{
			return this._machineSync;
		}
		set
		{
			this._machineSync = value;
		}
	}

	public override void BoltStartDone()
	{
		RobotStreamContainerBolt robotStreamContainerBolt = SharedComponentLocator.GetInstance().GetOrAddComponent<RobotStreamContainerBolt>();
		robotStreamContainerBolt.Register(RobotStreamContainerBolt.RobotMotionChannel, new Action<BoltConnection, UdpStreamData>(this.OnStreamDataReceived));
	}

	public override void BoltShutdownBegin(AddCallback registerDoneCallback)
	{
		RobotStreamContainerBolt robotStreamContainerBolt = SharedComponentLocator.GetInstance().GetOrAddComponent<RobotStreamContainerBolt>();
		// A new delegate is passed here, but C# delegates for the same method on the same object
		// compare equal, so it can match the one registered at start.
		robotStreamContainerBolt.Unregister(RobotStreamContainerBolt.RobotMotionChannel, new Action<BoltConnection, UdpStreamData>(this.OnStreamDataReceived));
	}

	private void OnStreamDataReceived(BoltConnection connection, UdpStreamData data)
	{
		// machineSync is set only by injection, so a null receiver here makes this call throw.
		this.machineSync.ReceiveSnapshot(data.Data);
	}

	private PlayerStateReceiver _machineSync;
}

public sealed class NetworkMachineSyncUnityClient : MonoBehaviour
{
	[Inject]
	internal PlayerStateReceiver machineSync
	{
		private get
		{
			return this._machineSync;
		}
		set
		{
			this._machineSync = value;
		}
	}

	[RPC]
	private void ReceiveIndividualMachineDataFromServer(string data)
	{
		// Malformed base64 throws FormatException here, before ReceiveSnapshot is reached.
		byte[] array = Convert.FromBase64String(data);
		this.machineSync.ReceiveSnapshot(array);
	}

	private PlayerStateReceiver _machineSync;
}

public sealed class NewGarageButton : MonoBehaviour
{
	public UILabel[] newGaragePriceLabel;
}

[Serializable]
public sealed class NormalCrosshairInfo
{
	public GameObject CrosshairParent;

	public GameObject Default;

	public GameObject Damage;

	public GameObject ShieldHit;

	public GameObject NoFire;

	public GameObject MoveablePart;
}
