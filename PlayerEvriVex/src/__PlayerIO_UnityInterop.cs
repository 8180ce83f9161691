/*
 * Lazily creates one persistent GameObject carrying this component and records its scene path.
 * That path is what DialogUnity gives to JavaScript SendMessage calls, and this component forwards
 * those calls to DialogUnity.JavascriptPlayerIOCallback.
 */
using System;
using UnityEngine;

public class __PlayerIO_UnityInterop : MonoBehaviour {

	private static __PlayerIO_UnityInterop instance;
	public static __PlayerIO_UnityInterop Get() {
		if (instance == null) {
			var callbackReceiver = new GameObject("PlayerIO-" + Guid.NewGuid().ToString().Replace("-",""));
			// Keeps the object across scene loads so pending dialog results can still reach it.
			GameObject.DontDestroyOnLoad(callbackReceiver);
			callbackReceiver.AddComponent(typeof(__PlayerIO_UnityInterop));
			instance = callbackReceiver.GetComponent<__PlayerIO_UnityInterop>();
			//Create the path to the object, unity really need a better way of doing this
			GameObject go = callbackReceiver;
			// instance is already assigned here, so Get() returns it without recursing. The new
			// object has no parent, so Path becomes "/PlayerIO-<hex>".
			Get().Path = "/" + go.name;
			while (go.transform.parent != null) {
				go = go.transform.parent.gameObject;
				Get().Path = "/" + go.name + Get().Path;
			}
		}
		return instance;
	}

	public string Path { get; private set; }

	public void JavascriptPlayerIOCallback(string input) {
		PlayerEvriVex.Internal.DialogUnity.JavascriptPlayerIOCallback(input);
	}
}
