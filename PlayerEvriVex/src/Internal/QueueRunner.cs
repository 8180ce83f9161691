using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// Hands callbacks from the connection threads to the thread that calls Run (the Unity side runs it every
	/// frame), so handlers never run on a socket thread.
	/// </summary>
	internal static class QueueRunner
	{
		public abstract class Item
		{
			public abstract void Run();
		}

		public class CallbackItem<T> : Item
		{
			public Callback<T> Callback;
			public T Value;

			public override void Run()
			{
				if (Callback != null) Callback(Value);
			}
		}

		static readonly Queue<Item> queue = new Queue<Item>();

		/// <summary>
		/// Queues the item for Run, or runs it at once on this thread when runOnMainThread is false.
		/// </summary>
		public static void Enqueue(Item item, bool runOnMainThread)
		{
			if (!runOnMainThread)
			{
				item.Run();
				return;
			}
			lock (queue) queue.Enqueue(item);
		}

		/// <summary>
		/// Runs every item queued so far, in order.
		/// </summary>
		public static void Run()
		{
			while (true)
			{
				Item item;
				lock (queue)
				{
					if (queue.Count == 0) return;
					item = queue.Dequeue();
				}
				item.Run();
			}
		}
	}
}
