/*
 * Obtains a game connection, sends one validation message and waits for a reply of the same type
 * before running onDone. Connection failures, send errors and exceptions thrown while sending are
 * logged as validation exceptions, and onDone is not run in those cases. Replies are dispatched by
 * type: two failure types log their first string field as a validation exception, another type
 * logs it as an engine exception, and any other type or a null type is ignored.
 */
using System;
using PlayerEvriVex;
using UnityEngine;

internal sealed class MatchConnector
{
	public static void Connect(Client client, Action onDone)
	{
		Utility.Console.Log(ResourceStrings.Lookup(-700075874));
		ServiceLocator.GetInstance().RequestGameConnection(delegate(GameConnection connection)
		{
			MatchConnector.SendValidation(connection, onDone);
		}, delegate(Exception exception, bool flag)
		{
			MatchConnector.OnConnectionFailed(exception);
		});
	}

	private static void SendValidation(GameConnection connection, Action onDone)
	{
		try
		{
			Utility.Console.Log(ResourceStrings.Lookup(-700075779));
			Message message = Message.Create(ResourceStrings.Lookup(-700075833), new object[0]);
			// The reply handler is keyed to the outgoing message's own type, which is the type
			// OnMessage treats as success.
			connection.AddHandler(new string[]
			{
				message.Type
			}, delegate(object sender, Message reply)
			{
				MatchConnector.OnMessage(sender, reply, onDone);
			});
			connection.Send(message, delegate(Exception error)
			{
				Utility.Console.LogError(ResourceStrings.Lookup(-700075922));
				Utility.Console.LogException(new ValidateEACException(ResourceStrings.Lookup(-700098854)));
			});
		}
		catch (Exception exception)
		{
			Utility.Console.LogException(new ValidateEACException(ResourceStrings.Lookup(-700098997), exception));
		}
	}

	private static void OnConnectionFailed(Exception exception)
	{
		Utility.Console.LogException(new ValidateEACException(ResourceStrings.Lookup(-700098654), exception));
	}

	private static void OnMessage(object sender, Message message, Action onDone)
	{
		Utility.Console.Log(ResourceStrings.Lookup(-700075979));
		string type = message.Type;
		if (type == null)
		{
			return;
		}
		if (type == ResourceStrings.Lookup(-700075833))
		{
			onDone();
			return;
		}
		if (type == ResourceStrings.Lookup(-700098590) || type == ResourceStrings.Lookup(-700098607))
		{
			string reason = message.GetString(0u);
			Utility.Console.LogException(new ValidateEACException(reason));
			return;
		}
		if (type == ResourceStrings.Lookup(-700076016))
		{
			string reason2 = message.GetString(0u);
			Utility.Console.LogException(new EngineException(reason2));
		}
	}
}
