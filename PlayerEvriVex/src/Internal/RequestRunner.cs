using System.Collections;
using UnityEngine;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// Runs the channel's request coroutines on a hidden object kept across scene loads, and every frame runs the
	/// callbacks the connection threads handed to the QueueRunner.
	/// </summary>
	public class RequestRunner : MonoBehaviour
	{
		static RequestRunner instance;

		public static void Enqueue(IEnumerator request)
		{
			if (instance == null)
			{
				GameObject runner = new GameObject("PlayerIO-Requests");
				DontDestroyOnLoad(runner);
				instance = runner.AddComponent<RequestRunner>();
			}
			instance.StartCoroutine(request);
		}

		void Update()
		{
			QueueRunner.Run();
		}
	}
}
