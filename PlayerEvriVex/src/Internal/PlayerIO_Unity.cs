/*
 * Runs callbacks on the .NET thread pool, logging any exception they throw as a Unity warning so
 * it does not escape the worker thread. Also shows one web-page dialog at a time inside a web
 * view. WebDialog builds the page URL, creates the web view and a drawing component, and turns
 * messages from the page into resize animations. On "complete" it tears everything down and passes
 * the page's parameters to the caller. The drawing component keeps a current and a target
 * Location, eases between them on each OnGUI pass, draws a framed box, and tells the web view
 * where to sit and what to show.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PlayerEvriVex;
using PlayerEvriVex.Internal;
using UnityEngine;
using System.IO;

namespace PlayerEvriVex.Internal {
	class PlayerIOThreadPool {
		
		/// <summary>
		/// The exception text is appended straight after the message, with no separator.
		/// </summary>
		static void logWarn(string message, Exception e){
			Debug.LogWarning(message + e);
		}
		
		
		
		/// <summary>
		/// The action and its state travel together in one KeyValuePair, so a single static handler
		/// can unpack and invoke any callback.
		/// </summary>
		public static void QueueUserWorkItem(WaitCallback action, object state = null) {
            ThreadPool.QueueUserWorkItem(doAction, new KeyValuePair<WaitCallback, object>(action, state));
        }
        
        /// <summary>
        /// Exceptions from the action are caught and logged here. If logging itself throws, that is
        /// swallowed as well, so nothing propagates out of the pool thread.
        /// </summary>
        private static void doAction(object state) {
            try {
                var action = (KeyValuePair<WaitCallback, object>)state;
                action.Key(action.Value);
            } catch (Exception e) {
                try {
                    PlayerIOThreadPool.logWarn("PlayerIOThreadPool ", e);
                } catch {
                    //Not really anything we can do.
                }
            }
        }
	}
}
namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// Owns one on-screen dialog: its web view, its drawing component and the dpi-scaled margin and
	/// bar height used for all sizing.
	/// </summary>
	class WebDialog {
		readonly int margin, barHeight;
		readonly __PlayerIO_DialogBox_Animations animations;
		readonly UWebView webview;

		/// <summary>
		/// Non-null while a dialog is open. It is cleared only at the end of the "complete"
		/// animation chain.
		/// </summary>
		static WebDialog currentDialog = null;
		/// <summary>
		/// Scale relative to 72 dpi, computed once; a reported dpi of 0 gives 1. For example, 144
		/// dpi gives 2, so the margin becomes 10 px and the bar height 2 px.
		/// </summary>
		static float dpiRatio = (Screen.dpi == 0 ? 72 : Screen.dpi) / 72;

		/// <summary>
		/// While another dialog is open, the callback receives a dictionary holding only "error"
		/// and no dialog is created.
		/// </summary>
		public static void Show(string dialog, Dictionary<string, string> options, string apiToken, Action<Dictionary<string, string>> callback) {
			if(currentDialog != null) {
				if(callback != null) {
					callback( new Dictionary<string, string>() { { "error", "There is already a dialog active" }} );
				}
				return;
			}
			currentDialog = new WebDialog(dialog, options, apiToken, callback);
		}

		private WebDialog(string dialog, Dictionary<string, string> options, string apiToken, Action<Dictionary<string, string>> callback) {
			margin = (int)(5 * dpiRatio);
			barHeight = (int)(1 * dpiRatio);
			// The width used in every Animate call; the height is what the page reports.
			var dialogWidth = Screen.width - margin*2;
			webview = UWebView.Create(__PlayerIO_UnityInterop.Get().gameObject);
			var url = "https://gamedialogs.example/dialog/"+dialog;
			// Each query parameter value is escaped below. The channel is a fresh 32-character
			// GUID string, and "ncache" changes on every call, so no two URLs are equal.
			var arguments = new Dictionary<string,string> {
				{ "communicationMethod", webview.ImplementationType },
				{ "communicationChannel", Guid.NewGuid().ToString().Replace("-", "") },
				{ "apiToken", apiToken },
				{ "host", ("unity."+Application.platform.ToString()).ToLower() },
				{ "layout", "mobile" },
				{ "width", (Screen.width - margin*2).ToString() },
				{ "height", (Screen.height - margin*2 - barHeight*2).ToString() },
				{ "dpi", ((int)Screen.dpi).ToString() },
				{ "arguments", PlayerEvriVex.Internal.EncodingUnity.EncodeStringDictionary(options) },
				{ "supports", "playerio.extension.supports" },
				{ "ncache", DateTime.UtcNow.Ticks.ToString() }
			};
			// The first pair is joined with "?" and the rest with "&"; only the values are
			// URL-escaped.
			bool first = true;
			foreach(var kvp in arguments) {
				url += (first ? "?" : "&")+kvp.Key+"="+WWW.EscapeURL(kvp.Value);
				first = false;
			}
			var go = new GameObject("Dialog-"+Guid.NewGuid().ToString().Replace("-", ""));
			go.transform.parent = __PlayerIO_UnityInterop.Get().transform;
			animations = go.AddComponent<__PlayerIO_DialogBox_Animations>();
			// These are static, so the drawing code of every dialog instance reads the values set
			// here.
			__PlayerIO_DialogBox_Animations.BarHeight = barHeight;
			__PlayerIO_DialogBox_Animations.Margin = margin;
			animations.WebView = webview;
			// Only page messages are handled. Each carries an encoded dictionary with "type" and
			// "arguments", and "arguments" is itself an encoded dictionary. Unknown types do
			// nothing.
			webview.Callback = delegate(UWebView.Type type, string arguments2) {
				switch(type) {
				case UWebView.Type.MessageFromPage: {
						var inner = PlayerEvriVex.Internal.EncodingUnity.DecodeStringDictionary(arguments2);
						var parameters = PlayerEvriVex.Internal.EncodingUnity.DecodeStringDictionary(inner["arguments"]);
						switch(inner["type"]) {
						case "loading":
							animations.WebViewLoaded = false;
							break;
						case "loaded":
							// The page height is scaled by devicePixelRatio, which is parsed with
							// the invariant culture. For example, a height of 300 at ratio 2.0
							// targets 600 px, which GetScreenRect then clamps to the screen.
							animations.Animate(__PlayerIO_DialogBox_Animations.Anchor.Center, dialogWidth, (int)(int.Parse(parameters["height"]) * float.Parse(parameters["devicePixelRatio"], System.Globalization.CultureInfo.InvariantCulture)), false, 0.25f, null);
							animations.WebViewLoaded = true;
							break;
						case "resize":
							animations.Animate(__PlayerIO_DialogBox_Animations.Anchor.Center, dialogWidth, (int)(int.Parse(parameters["height"]) * float.Parse(parameters["devicePixelRatio"], System.Globalization.CultureInfo.InvariantCulture)), false, 0, null);
							break;
						case "complete":
							// First shrinks to zero height at the center, then slides off the top
							// before tearing down. currentDialog is cleared before the callback
							// runs, so the callback may open another dialog.
							animations.Animate(__PlayerIO_DialogBox_Animations.Anchor.Center, dialogWidth, 0, false, 0.25f, delegate() {
								animations.Animate(__PlayerIO_DialogBox_Animations.Anchor.Top, dialogWidth, 0, false, 0.25f, delegate() {
									UnityEngine.Object.Destroy(animations.gameObject); // last thing to do
									currentDialog = null;
									webview.Dispose();
									if(callback != null) {
										callback(parameters);
									}
								});
							});
							break;
						}
						break;
					}
				}
			};
			// A zero duration sets current immediately to the off-screen top position. This must
			// happen before the first OnGUI pass, which reads current.
			animations.Animate(__PlayerIO_DialogBox_Animations.Anchor.Top, dialogWidth, 0, false, 0, null);
			webview.Navigate(url);
			// Slides to the center with zero height. If the page has not reported "loaded" by
			// then, the box grows to a dpi-scaled 50 px to make room for the loading animation.
			animations.Animate(__PlayerIO_DialogBox_Animations.Anchor.Center, dialogWidth, 0, false, 0.25f, delegate() {
				if(!animations.WebViewLoaded) {
					animations.Animate(__PlayerIO_DialogBox_Animations.Anchor.Center, dialogWidth, (int)(50 * dpiRatio), false, 0.25f, null);
				}
			});			
		}
	}
}
/// <summary>
/// Draws the dialog frame each GUI pass and positions the web view over it. WebDialog drives it
/// through Animate.
/// </summary>
public class __PlayerIO_DialogBox_Animations : MonoBehaviour {
	internal class Location {
		public int Width, Height;
		public Anchor Anchor;
		/// <summary>
		/// When set, GetScreenRect returns this exact rectangle. This lets a new animation start
		/// from the position last drawn.
		/// </summary>
		public Rect? Drawn;
		public Rect GetScreenRect() {
			if(Drawn.HasValue) {
				return Drawn.Value;
			}
			// make sure dialog does not display outside the visible screen
			int dlghwidth = Mathf.Min(Width, Screen.width - Margin * 2);
			int dlghheight = Mathf.Min(Height, Screen.height - Margin * 2 - BarHeight * 2);
			switch(this.Anchor) {
				case Anchor.Center:
					return new Rect(Screen.width / 2 - dlghwidth / 2, Screen.height / 2 - dlghheight / 2, dlghwidth, dlghheight);
				case Anchor.Top:
					// Places the box above the screen's top edge by its own height plus two bars,
					// so the box and both bars are hidden.
					return new Rect(Screen.width / 2 - dlghwidth / 2, -dlghheight-BarHeight*2, dlghwidth, dlghheight);
				default:
					throw new InvalidOperationException("Unknown anchor: " + this.Anchor); 
			}
		}
	}
	internal enum Anchor {
		Top, Center
	}
	Texture2D topBar, bottomBar, content;
	Rect lastDraw;
	internal PlayerEvriVex.Internal.UWebView WebView;
	internal bool WebViewLoaded = false;

	internal static int Margin, BarHeight;

	Location current = null;
	float animationStart, animationEnd;
	Location animationTarget = null;
	Callback animationCallback;

	/// <summary>
	/// Each texture is a 10×10 solid colour that GUI.DrawTexture stretches to fill its rectangle.
	/// </summary>
	public void Start() {
		topBar = createTexture("topbar", new Color(0.078f, 0.569f, 0.824f, 255f));
		content = createTexture("content", Color.white);
		bottomBar = createTexture("bottombar", new Color(0.078f, 0.569f, 0.824f, 255f));
	}

	/// <summary>
	/// The textures are created at runtime, so they are destroyed explicitly with the component.
	/// </summary>
	public void OnDestroy() {
		Destroy(topBar);
		Destroy(content);
		Destroy(bottomBar);
	}

	Texture2D createTexture(string name, Color color) {
		var texture = new Texture2D(10, 10);
		for(int x=0; x!=texture.width; x++) {
			for(int y=0; y!=texture.height; y++) {
				texture.SetPixel(x, y, color);
			}
		}
		texture.Apply();
		return texture;
	}


	/// <summary>
	/// A positive duration starts a timed move. If one is already running, current becomes the last
	/// drawn rectangle so the move continues from the visible position, and the pending callback is
	/// replaced. A zero duration only replaces current, so any running move continues toward its
	/// target from there.
	/// </summary>
	internal void Animate(Anchor anchor, int contentWidth, int contentHeight, bool loading, float duration, Callback animationCallback) {
		if(duration > 0) {
			if(this.animationTarget != null) {
				this.current = new Location() {
					Anchor = anchor,
					Height = (int)lastDraw.height,
					Width = (int)lastDraw.width,
					Drawn = lastDraw
				};
			}
			this.animationTarget = new Location() {
				Anchor = anchor,
				Height = contentHeight,
				Width = contentWidth
			};
			this.animationStart = Time.time;
			this.animationEnd = Time.time + duration;
			this.animationCallback = animationCallback;
		} else {
			this.current = new Location() {
				Anchor = anchor,
				Height = contentHeight,
				Width = contentWidth
			};
		}
	}

	/// <summary>
	/// Finishing is detected when elapsed time reaches the duration. The callback runs only after
	/// drawing and the display update, so any Animate it calls takes effect on the next pass. For
	/// example, with duration 0.25 and elapsed 0.1, each edge is eased at 0.4 with SmoothStep.
	/// </summary>
	public void OnGUI() {
		// resize window if needed
		Callback afterFinished = null;
		var rect = this.current.GetScreenRect();
		if(animationTarget != null) {
			var duration = animationEnd - animationStart;
			var elapsed = Time.time - animationStart;
			var percentage = elapsed / duration;
			if(percentage >= 1) {
				current = animationTarget;
				afterFinished = animationCallback;
				animationCallback = null;
				animationTarget = null;
			} else {
				var to = animationTarget.GetScreenRect();
				rect = new Rect(
					Mathf.SmoothStep(rect.x, to.x, percentage),
					Mathf.SmoothStep(rect.y, to.y, percentage),
					Mathf.SmoothStep(rect.width, to.width, percentage),
					Mathf.SmoothStep(rect.height, to.height, percentage));
			}
		}

		// A very negative depth draws this GUI above other OnGUI output.
		GUI.depth = -99999;
		// The top bar sits just above the content rectangle and the bottom bar just below it, each
		// BarHeight tall.
		GUI.DrawTexture(new Rect(rect.x, rect.y - BarHeight, rect.width, BarHeight), this.topBar);
		GUI.DrawTexture(new Rect(rect.x, rect.y, rect.width, rect.height), this.content);
		GUI.DrawTexture(new Rect(rect.x, rect.y + rect.height, rect.width, BarHeight), this.bottomBar);
		lastDraw = rect;

		// During any animation both the page and the loading animation are hidden. Afterwards, the
		// page shows once loaded and the loading animation shows before that.
		var showWebview = animationTarget == null && WebViewLoaded;
		var showLoadingAnimation = animationTarget == null && !WebViewLoaded;
		// The position is passed as y first, then x.
		this.WebView.UpdateDisplay(
			(int)rect.y, (int)rect.x, (int)rect.width, (int)rect.height,
			showWebview, showLoadingAnimation);
		if(afterFinished != null) {
			afterFinished();
		}
	}
}
