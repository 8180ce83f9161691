/*
 * Lets a shop item button report a click as a Notification carrying the item's message type and
 * sendValue.
 */
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
	public sealed class RobotShopItemBroadcaster : MonoBehaviour
	{
		public enum MessageType
		{
			Preview,
			BuyGC,
			BuyRP
		};

		public class Notification
		{
			public Notification(MessageType type, uint index)
			{
				messageType = type;
				itemIndex = index;
			}
		
			public MessageType messageType{get;private set;}
			public uint itemIndex{get;private set;}
		}

		public MessageType messageType;
		public Transform listener{get;set;}
		public uint sendValue{get;set;}

		/// <summary>
		/// Each click builds a new SignalChain from listener, so listener must be set before the
		/// first click.
		/// </summary>
		public void OnClick()
		{
			var sc = new SignalChain(listener);

			sc.Send<Notification>(new Notification(messageType, sendValue));
		}
	}
}
