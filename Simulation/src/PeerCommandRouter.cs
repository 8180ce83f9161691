/*
 * Links peers by notification type. Each router reads the CanListen and CanDispatch attributes on
 * its peer's type, keeps a listener's commands by type and a dispatcher's types in a list, and
 * hooks the dispatcher's notify event. RegisterDispatchedCommands pairs this router's dispatched
 * types with another router's commands in the registry, after which OnNotify forwards raised
 * notifications to the registry by type. Attribute collection runs in the constructor, so a
 * misconfigured peer fails at construction.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Svelto.Command;
using Svelto.PeersLinker;

internal sealed class PeerCommandRouter
{
	internal PeerCommandRouter(Svelto.PeersLinker.IPeer peer)
	{
		this.registry = new CommandRegistry();
		this.commandsByNotification = new System.Collections.Generic.Dictionary<System.Type, Svelto.Command.ICommand>();
		this.dispatchedTypes = new System.Collections.Generic.List<System.Type>();
		this.peerName = peer.ToString();
		if (peer is Svelto.PeersLinker.IPeerDispatcher)
		{
			(peer as Svelto.PeersLinker.IPeerDispatcher).notify += this.OnNotify;
		}

		this.CollectPeerAttributes(peer);
	}

	/// <summary>
	/// Every dispatched type must have a command in the listener, or an exception naming the
	/// listener and the type is thrown. Types handled before the failing one stay registered.
	/// </summary>
	internal void RegisterDispatchedCommands(PeerCommandRouter listener)
	{
		for (int i = this.dispatchedTypes.Count - 1; i >= 0; i--)
		{
			System.Type key = this.dispatchedTypes[i];
			ICommand command;
			if (listener.TryGetCommand(key, out command))
			{
				this.registry.DispatchWithHandler<System.Type>(key, command);
			}
			else
			{
				throw new Exception(ResourceStrings.Lookup(-700169996) + listener.peerName + ResourceStrings.Lookup(-700170014) + key.ToString());
			}
		}
	}

	internal void UnregisterDispatchedCommands(PeerCommandRouter listener)
	{
		for (int i = this.dispatchedTypes.Count - 1; i >= 0; i--)
		{
			System.Type key = this.dispatchedTypes[i];
			ICommand command;
			if (listener.TryGetCommand(key, out command))
			{
				this.registry.Enqueue<System.Type>(key, command);
			}
			else
			{
				throw new Exception(ResourceStrings.Lookup(-700169996) + listener.peerName + ResourceStrings.Lookup(-700170014) + key.ToString());
			}
		}
	}

	/// <summary>
	/// A peer can be both listener and dispatcher, and each role requires at least one matching
	/// attribute or construction throws. Inherited attributes count, since GetCustomAttributes is
	/// called with inherit true. Two CanListen attributes with the same type make Dictionary.Add
	/// throw.
	/// </summary>
	private void CollectPeerAttributes(Svelto.PeersLinker.IPeer peer)
	{
		Attribute[] customAttributes = Attribute.GetCustomAttributes(peer.GetType(), true);
		bool flag = false;
		if (peer is Svelto.PeersLinker.IPeerListener)
		{
			for (int i = customAttributes.Length - 1; i >= 0; i--)
			{
				Attribute attribute = customAttributes[i];
				if (attribute is Svelto.PeersLinker.CanListenAttribute)
				{
					System.Type notificationType = (attribute as Svelto.PeersLinker.CanListenAttribute).notificationType;
					this.commandsByNotification.Add(notificationType, (peer as Svelto.PeersLinker.IPeerListener).CommandExecutedOnNotification(notificationType));
					flag = true;
				}
			}

			if (!flag)
			{
				throw new Exception(ResourceStrings.Lookup(-700170021) + peer.ToString() + ResourceStrings.Lookup(-700170037));
			}
		}

		flag = false;
		if (peer is Svelto.PeersLinker.IPeerDispatcher)
		{
			for (int i = customAttributes.Length - 1; i >= 0; i--)
			{
				Attribute attribute2 = customAttributes[i];
				if (attribute2 is Svelto.PeersLinker.CanDispatchAttribute)
				{
					this.dispatchedTypes.Add((attribute2 as Svelto.PeersLinker.CanDispatchAttribute).notificationType);
					flag = true;
				}
			}

			if (!flag)
			{
				throw new Exception(ResourceStrings.Lookup(-700170234) + peer.ToString() + ResourceStrings.Lookup(-700170037));
			}
		}
	}

	private bool TryGetCommand(System.Type notificationType, out Svelto.Command.ICommand command)
	{
		return this.commandsByNotification.TryGetValue(notificationType, out command);
	}

	/// <summary>
	/// A sender that is itself a Type is used as the key directly, and any other sender keys by its
	/// runtime type. Raising with typeof(X) or with an X instance therefore reaches the same
	/// command.
	/// </summary>
	private void OnNotify(object sender, object[] args)
	{
		System.Type t;
		if (sender is System.Type)
		{
			t = (sender as System.Type);
		}
		else
		{
			t = sender.GetType();
		}

		System.Type notificationType = t;
		this.registry.Dispatch<System.Type>(notificationType, args);
	}

	private CommandRegistry registry;

	private System.Collections.Generic.Dictionary<System.Type, Svelto.Command.ICommand> commandsByNotification;

	private System.Collections.Generic.List<System.Type> dispatchedTypes;

	private string peerName;
}
