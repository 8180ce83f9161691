/*
 * Wraps a native web view on iOS or Android behind one abstract class, with Create picking the
 * subclass for the current platform. The base constructor makes a uniquely named GameObject,
 * optionally under a parent, adds a receiver component and computes its scene path. Subclasses
 * pass that path to native code, and calls to the receiver's UWebViewLoaded and UWebViewMessage
 * become TriggerEvent calls on Callback. The receiver also forwards Unity's Update and OnGUI to
 * the owner. Dispose destroys the receiver, then the subclass releases its view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Owner is assigned straight after AddComponent in the UWebView constructor. Every method here
/// assumes it is set.
/// </summary>
public class __PlayerIO_UWebView_CallbackReceiver : MonoBehaviour {
	internal PlayerEvriVex.Internal.UWebView Owner;

	public void UWebViewLoaded(string message) {
		Owner.TriggerEvent(PlayerEvriVex.Internal.UWebView.Type.PageLoaded, message);
	}

	public void UWebViewMessage(string message) {
		Owner.TriggerEvent(PlayerEvriVex.Internal.UWebView.Type.MessageFromPage, message);
	}

	/// <summary>
	/// Forwards Unity's per-frame calls so subclasses can override OnUpdate and OnGUI without being
	/// MonoBehaviours themselves.
	/// </summary>
	public void Update() {
		Owner.OnUpdate();
	}
	
	public void OnGUI() {
		Owner.OnGUI();
	}
}

namespace PlayerEvriVex.Internal {
	internal abstract class UWebView : IDisposable {

		/// <summary>
		/// True for exactly the two platforms that Create has a subclass for.
		/// </summary>
		public static bool Supported {
			get {
				switch (UnityEngine.Application.platform) {
					case UnityEngine.RuntimePlatform.Android:
					case UnityEngine.RuntimePlatform.IPhonePlayer:
						return true;
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// Returns a new view on each call and throws ApplicationException on any other platform.
		/// The first message is reached only if Supported and the switch below disagree.
		/// </summary>
		public static UWebView Create(GameObject parent = null) {
			UWebView ret = null;
			switch (Application.platform) {
				case RuntimePlatform.IPhonePlayer:
					ret = new UWebViewIOS(parent);
					break;
				case RuntimePlatform.Android:
					ret = new UWebViewAndroidJsBridge(parent);
					break;
			}
			if (ret != null) return ret;
			if (Supported) {
				throw new ApplicationException("UWebView is marked as supported, but shouldn't be in " + Application.platform);
			} else {
				throw new ApplicationException("UWebView is not supported in the current environment. Only supported in iOS and Android");
			}
		}

		public delegate void EventCallback(Type type, string arguments);
		public enum Type {
			PageLoaded,
			MessageFromPage
		}
		public abstract string ImplementationType { get; }
		/// <summary>
		/// Must be set before any page event arrives. TriggerEvent invokes it with no null check.
		/// </summary>
		public EventCallback Callback;

		protected readonly string CallbackReceiverPath;
		protected readonly GameObject CallbackReceiver;

		protected UWebView(GameObject parent) {
			// The dash-free Guid gives each instance its own name, so the path computed below
			// names exactly this receiver even when several views exist.
			CallbackReceiver = new GameObject("UWebView-" + System.Guid.NewGuid().ToString().Replace("-", ""));
			if (parent != null) {
				CallbackReceiver.transform.parent = parent.transform;
			}
			var callback = CallbackReceiver.AddComponent<__PlayerIO_UWebView_CallbackReceiver>();
			callback.Owner = this;
			//Create the path to the object, unity really need a better way of doing this
			GameObject go = CallbackReceiver;
			// Walks up the parents, prepending each name. A receiver under "UI", which sits under
			// "Root", gives "/Root/UI/UWebView-<hex>". The path is computed once, so reparenting
			// later leaves it stale.
			CallbackReceiverPath = "/" + go.name;
			while (go.transform.parent != null) {
				go = go.transform.parent.gameObject;
				CallbackReceiverPath = "/" + go.name + CallbackReceiverPath;
			}
		}

		internal void TriggerEvent(Type type, string data) {
			Callback(type, data);
		}

		public abstract void Navigate(string url);
		public abstract void UpdateDisplay(int top, int left, int width, int height, bool webViewVisible, bool loadingVisible);
		public abstract Dictionary<string, string> GetCookies(string domain);
		public abstract void RemoveAllCookies();

		protected abstract void Cleanup();
		internal virtual void OnUpdate() { }
		internal virtual void OnGUI() { }

		//Dispose requires a gameobject to exist
		public void Dispose() {
			// The receiver object is destroyed first, which ends the Update and OnGUI forwarding.
			// Then the subclass releases its view.
			if (CallbackReceiver != null) {
				GameObject.Destroy(CallbackReceiver);
				Cleanup();
			}
		}

		//IOS Actual Implementation
		private class UWebViewIOS : UWebView {
			/// <summary>
			/// "__Internal" binds these externs to functions linked into the iOS app binary itself.
			/// </summary>
			[DllImport("__Internal")]
			private static extern IntPtr __PlayerIO_UWebView_IOS_Init(string gameObject);

			[DllImport("__Internal")]
			private static extern void __PlayerIO_UWebView_IOS_Navigate(IntPtr instance, string url);

			[DllImport("__Internal")]
			private static extern int __PlayerIO_UWebView_IOS_UpdateDisplay(IntPtr instance, int top, int left, int width, int height, bool webViewVisible, bool loadingVisible);

			[DllImport("__Internal")]
			private static extern string __PlayerIO_UWebView_IOS_GetCookies(string domain);

			[DllImport("__Internal")]
			private static extern void __PlayerIO_UWebView_IOS_RemoveAllCookies();

			[DllImport("__Internal")]
			private static extern void __PlayerIO_UWebView_IOS_Cleanup(IntPtr instance);

			public override string ImplementationType { get { return "uwebviewios"; } }

			/// <summary>
			/// Native view handle. It is IntPtr.Zero after Cleanup, which turns Navigate and
			/// UpdateDisplay into no-ops.
			/// </summary>
			IntPtr webview;
			public UWebViewIOS(GameObject parent = null) : base(parent) {
				// The native side receives the receiver path so it can address its callbacks to
				// this object.
				webview = __PlayerIO_UWebView_IOS_Init(CallbackReceiverPath);
			}

			public override void Navigate(string url) {
				if (webview != IntPtr.Zero) {
					__PlayerIO_UWebView_IOS_Navigate(webview, url);
				}
			}

			public override void UpdateDisplay(int top, int left, int width, int height, bool webViewVisible, bool loadingVisible) {
				if (webview != IntPtr.Zero) {
					__PlayerIO_UWebView_IOS_UpdateDisplay(webview, top, left, width, height, webViewVisible, loadingVisible);
				}
			}

			protected override void Cleanup() {
				__PlayerIO_UWebView_IOS_Cleanup(webview);
				webview = IntPtr.Zero;
			}

			public override Dictionary<string, string> GetCookies(string domain) {
				if (!domain.StartsWith("http")) {
					domain = "https://" + domain;
					if (!domain.EndsWith("/")) {
						domain += "/";
					}
				}
				var data = __PlayerIO_UWebView_IOS_GetCookies(domain);
				// The native side returns the same encoded dictionary format that dialog results
				// use.
				return EncodingUnity.DecodeStringDictionary(data);
			}

			public override void RemoveAllCookies() {
				__PlayerIO_UWebView_IOS_RemoveAllCookies();
			}

		}

		//Android Actual Implementation
		private class UWebViewAndroidJsBridge : UWebView {
			/// <summary>
			/// JNI wrapper for the Java view. It is null after Cleanup, which turns Navigate and
			/// UpdateDisplay into no-ops.
			/// </summary>
			UnityAndroidJNI webView;
			public override string ImplementationType { get { return "uwebviewandroidjsbridge"; } }

			public UWebViewAndroidJsBridge(GameObject parent = null) : base(parent) {
				webView = new UnityAndroidJNI();
				// Constructs a Java com.playerio.UWebView with the receiver path as its
				// constructor argument.
				webView.Setup("com.playerio.UWebView", CallbackReceiverPath);
			}

			public override void Navigate(string url) {
				if (webView != null) {
					webView.Call("Navigate", url);
				}
			}

			public override void UpdateDisplay(int top, int left, int width, int height, bool webViewVisible, bool loadingVisible) {
				if (webView != null) {
					webView.Call("UpdateDisplay", top, left, width, height, webViewVisible, loadingVisible);
				}
			}

			protected override void Cleanup() {
				webView.Call("Cleanup");
				webView = null;
			}

			public override Dictionary<string, string> GetCookies(string domain) {
				// Cookie calls are static, so they work without this instance's Java object; each
				// call opens and disposes its own class wrapper.
				var data = UnityAndroidJNI.CallStatic<string>("com.playerio.UWebView", "GetCookies", domain);
				return EncodingUnity.DecodeStringDictionary(data);
			}

			public override void RemoveAllCookies() {
				UnityAndroidJNI.CallStatic("com.playerio.UWebView", "RemoveAllCookies");
			}
		}

		//Desktop and unsupported systems
		private class UWebViewOSX : UWebView {
			/// <summary>
			/// Create never builds this class. Every member does nothing, and GetCookies returns an
			/// empty dictionary.
			/// </summary>
			public UWebViewOSX(GameObject parent) : base(parent) { }
			public override string ImplementationType { get { return "none"; } }

			public override void Navigate(string url) { }

			public override void UpdateDisplay(int top, int left, int width, int height, bool webViewVisible, bool loadingVisible) { }

			protected override void Cleanup() { }

			public override Dictionary<string, string> GetCookies(string domain) { return new Dictionary<string, string>(); }

			public override void RemoveAllCookies() { }
		}

		//Old dummy implementation that was used for testing
		private class UWebViewFakeInternal : UWebView {
			/// <summary>
			/// The root object exists only so that Cleanup has something to destroy.
			/// </summary>
			public UWebViewFakeInternal(GameObject parent) : base(parent) {
				root = new GameObject();
			}
			public override string ImplementationType { get { return "none"; } }
			private GameObject root;
			private Rect rect;
			private bool webViewVisible;
			private bool loadingVisible;

			public override void Navigate(string url) {
				// The coroutine runs on the interop singleton's MonoBehaviour because UWebView
				// itself cannot host one.
				DialogUnity.Get().StartCoroutine(fakeSteps());
			}

			/// <summary>
			/// Sends four MessageFromPage events one second apart: loaded at 300x200, resize to
			/// 500x800, loading, and complete. Each one is an encoded dictionary with a type and a
			/// nested encoded arguments dictionary.
			/// </summary>
			private IEnumerator fakeSteps() {
				yield return new UnityEngine.WaitForSeconds(1f);
				this.Callback(UWebView.Type.MessageFromPage, EncodingUnity.EncodeStringDictionary(
					createDict("type", "loaded", "arguments", EncodingUnity.EncodeStringDictionary(
						createDict("width", "300", "height", "200", "devicePixelRatio", "1")
					))
				));
				yield return new UnityEngine.WaitForSeconds(1f);
				this.Callback(UWebView.Type.MessageFromPage, EncodingUnity.EncodeStringDictionary(
					createDict("type", "resize", "arguments", EncodingUnity.EncodeStringDictionary(
						createDict("width", "500", "height", "800", "devicePixelRatio", "1")
					))
				));
				yield return new UnityEngine.WaitForSeconds(1f);
				this.Callback(UWebView.Type.MessageFromPage, EncodingUnity.EncodeStringDictionary(
					createDict("type", "loading", "arguments", EncodingUnity.EncodeStringDictionary(
						createDict()
					))
				));
				yield return new UnityEngine.WaitForSeconds(1f);
				this.Callback(UWebView.Type.MessageFromPage, EncodingUnity.EncodeStringDictionary(
					createDict("type", "complete", "arguments", EncodingUnity.EncodeStringDictionary(
						createDict()
					))
				));
				// Reads its input as key/value pairs. An odd count throws at input[i + 1], and a
				// repeated key throws in Add.
				Dictionary<string, string> createDict(params string[] input) {
					var result = new Dictionary<string, string>();
					for (var i = 0; i < input.Length; i += 2) {
						result.Add(input[i], input[i + 1]);
					}
					return result;
				}
			}

			public override void UpdateDisplay(int top, int left, int width, int height, bool webViewVisible, bool loadingVisible) {
				rect = new Rect(left, top, width, height);
				this.webViewVisible = webViewVisible;
				this.loadingVisible = loadingVisible;
			}

			internal override void OnGUI() {
				GUI.depth = -999999999; //Make sure this gets drawn over everything else
				if (webViewVisible) {
					GUI.DrawTexture(rect, createTexture("bob", Color.green));
				}
				if (loadingVisible) {
					// Centres a 20x20 box inside rect. For rect (100,50,300,200) the box starts at
					// x = 100+150-10 = 240 and y = 50+100-10 = 140.
					GUI.DrawTexture(new Rect(rect.x + rect.width / 2 - 10, rect.y + rect.height / 2 - 10, 20, 20), createTexture("bob", Color.gray));
				}
			}
			/// <summary>
			/// Fills a 10x10 texture with one colour. Apply is needed for the SetPixel writes to
			/// take effect when drawn.
			/// </summary>
			private Texture2D createTexture(string name, Color color) {
				Texture2D texture = new Texture2D(10, 10);
				for (var x = 0; x != texture.width; x++) {
					for (var y = 0; y != texture.height; y++) {
						texture.SetPixel(x, y, color);
					}
				}
				texture.Apply();
				return texture;
			}

			protected override void Cleanup() {
				GameObject.Destroy(root);
			}

			public override Dictionary<string, string> GetCookies(string domain) { return new Dictionary<string, string>(); }

			public override void RemoveAllCookies() { }
		}
	}
}
