/*
 * Shows a named dialog in the way the current platform allows: web players go through the
 * JavaScript evaluator, Android and iOS hand off to WebDialog.Show, and any other platform throws.
 * On web players the callback is stored under a random id, and a page-level glue function is
 * injected once. The page is then asked to run the Yahoo dialog with a JS function that passes the
 * result to that glue. The glue flattens the result into a length-prefixed string and uses
 * SendMessage to reach the interop object, which forwards to JavascriptPlayerIOCallback to decode
 * it, remove the saved callback and invoke it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace PlayerEvriVex.Internal {
	internal class DialogUnity {
		public static __PlayerIO_UnityInterop Get() {
			return __PlayerIO_UnityInterop.Get();
		}

		/// <summary>
		/// Callbacks waiting for a web-player dialog result, keyed by callback id. Each entry is
		/// removed when its result arrives, so a callback fires at most once.
		/// </summary>
		private static Dictionary<String, Action<Dictionary<String, String>>> savedCallbacks = new Dictionary<String, Action<Dictionary<String, String>>>();
		/// <summary>
		/// Ensures the glue function is evaluated into the page only once per session. Only this
		/// flag guards it.
		/// </summary>
		private static bool addedCallbackGlue = false;
		public static void ShowDialog(string dialog, Dictionary<string, string> options, string apiToken, Action<Dictionary<string, string>> callback) {
			// Replaces null with an empty dictionary so both platform paths receive a real
			// dictionary.
			if (options == null)
			{
				options = new Dictionary<string, string>();
			}

            switch (Application.platform)
			{
				case RuntimePlatform.WindowsWebPlayer:
				case RuntimePlatform.OSXWebPlayer:
					if (PlayerIO.JavaScriptEvaluator == null) throw new InvalidOperationException("A valid javascript evaluator (i.e. UnityEngine.Application.ExternalEval) is required for WebPlayers.");
					javascriptDialog(dialog, options, apiToken, callback);
					break;
				case RuntimePlatform.Android:
				case RuntimePlatform.IPhonePlayer:
					WebDialog.Show(dialog, options, apiToken, callback);
					break;
				default:
					throw new PlayerIOError(ErrorCode.GeneralError, "Can't show dialog '" + dialog + "', the dialog system is not available on " + Application.platform.ToString() + ".");
			}
		}

		private static void javascriptDialog(string dialog, Dictionary<string, string> arguments, string apiToken, Action<Dictionary<string, string>> callback) {
			//To simplify the deserialization we just go real custom here :)
			string callbackId = Guid.NewGuid().ToString().Replace("-","").ToLower();
			savedCallbacks[callbackId] = callback;
			if (!addedCallbackGlue) {
				//Add a glue function that handles the return value from the dialog and calls back into unity
				var glue = new StringBuilder();
				glue.AppendLine("window.___PlayerIO_Unity3D_Callback___ = function(unityPath, callbackId, result){");
				// Builds 'A' followed by ':keyLength:key:valueLength:value' for each pair. For
				// example, {name:'bo'} plus the id becomes
				// A:4:name:2:bo:33:___PlayerIO_Unity3D_CallbackID___:32:<id>, which is the string
				// JavascriptPlayerIOCallback decodes.
				glue.AppendLine("var resultStr = 'A';");
				glue.AppendLine("result['___PlayerIO_Unity3D_CallbackID___'] = callbackId;");
				glue.AppendLine("for(var x in result){resultStr+=':'+x.length+':'+x+':'+result[x].length+':'+result[x]};");
				// Tries every embed and object element on the page. Elements that are not the
				// Unity player throw on SendMessage, and the empty catch swallows that.
				glue.AppendLine("\tfor(var tag in {embed:1,object:1}){");
				glue.AppendLine("\t\tvar list=document.getElementsByTagName(tag);");
				glue.AppendLine("\t\tfor(var i=0;i!=list.length;i++){");
				glue.AppendLine("\t\t\ttry{list[i].SendMessage(unityPath,'JavascriptPlayerIOCallback',resultStr)}catch(e){};");
				glue.AppendLine("\t\t}");
				glue.AppendLine("\t}");
				glue.AppendLine("}");
				PlayerIO.JavaScriptEvaluator(glue.ToString());
				addedCallbackGlue = true;
			}
			var js = new StringBuilder();
			// Binds the interop object's scene path and this call's id into the JS callback so the
			// result finds its way back to the stored callback.
			var callbackFunction = "function(r){window.___PlayerIO_Unity3D_Callback___('" + Get().Path + "','" + callbackId + "',r)}";
        	js.AppendLine("if(!document.getElementById('yahooscript')){alert('When using yahoologin:auto, the containing html page must include the yahoo.js script')};");
			// If window.Yahoo already exists the dialog is called directly. Otherwise the same
			// arguments are pushed as an array entry onto window.Yahoo_WaitingCalls.
			js.AppendLine("if(window.Yahoo){");
			js.AppendLine("\twindow.Yahoo._.dialog(" + jsonEncode(dialog) + "," + getJavascriptLiteral(arguments) + "," + jsonEncode(apiToken) + "," + callbackFunction + ");");
			js.AppendLine("}else{");
			js.AppendLine("\tif(!window.Yahoo_WaitingCalls){window.Yahoo_WaitingCalls=[]};");
			js.AppendLine("\twindow.Yahoo_WaitingCalls.push(['_.dialog'," + jsonEncode(dialog) + "," + getJavascriptLiteral(arguments) + "," + jsonEncode(apiToken) + "," + callbackFunction + "])");
			js.AppendLine("}");
			PlayerIO.JavaScriptEvaluator(js.ToString());
		}

		//For internal use, js -> c# communication
		public static void JavascriptPlayerIOCallback(string input) {
			//This handles the response to calling the _.dialog function
			var result = PlayerEvriVex.Internal.EncodingUnity.DecodeStringDictionary(input);
			var callbackId = result["___PlayerIO_Unity3D_CallbackID___"];
			Action<Dictionary<string,string>> savedCallback;
			// A result whose id is unknown or already used is ignored silently.
			if (savedCallbacks.TryGetValue(callbackId, out savedCallback)) {
				// The id key is stripped first so the callback sees only the dialog's own fields.
				result.Remove("___PlayerIO_Unity3D_CallbackID___");
				savedCallbacks.Remove(callbackId);
				savedCallback(result);
			}
		}

		/// <summary>
		/// Produces a JS object literal. The comma is skipped while the builder holds only '{', so
		/// {a:1,b:2} becomes {"a":"1","b":"2"}, and null or empty input gives {}.
		/// </summary>
		private static string getJavascriptLiteral(Dictionary<string, string> options) {
			StringBuilder str = new StringBuilder("{");
			if (options != null) {
				foreach (KeyValuePair<string, string> pair in options) {
					str.Append(str.Length == 1 ? "" : ",").Append(jsonEncode(pair.Key)).Append(":").Append(jsonEncode(pair.Value));
				}
			}
			str.Append("}");
			return str.ToString();
		}

		private static string jsonEncode(string input) {
			if (input == null) return "null";
			var q = new StringBuilder();
			q.Append("\""); //Quote mark
			for (var i = 0; i < input.Length; ++i) {
				switch (input[i]) {
					case '\b': q.Append("\\b"); break;
					case '\f': q.Append("\\f"); break;
					case '\n': q.Append("\\n"); break;
					case '\r': q.Append("\\r"); break;
					case '\t': q.Append("\\t"); break;
					case '"':
					case '\\': q.Append('\\'); q.Append(input[i]); break;
					default:
						if (input[i] >= 32 && input[i] <= 126) {
							q.Append(input[i]); //qNormal ascii
						} else {
							// Characters in the surrogate range are dropped, so characters outside
							// the Basic Multilingual Plane vanish from the output.
							if (input[i] >= 0xD800 && input[i] <= 0xDFFF) {
								break; //Skip surrogate pairs
							} else {
								q.Append("\\u");
								char[] hexdigits = new char[4];
								int x = input[i];
								for (var j = 0; j < 4; j++) {
									var n = x % 16;
									hexdigits[3 - j] = n < 10 ? (char)(48 + n) : (char)(65 + (n - 10));
									x = x >> 4;
								}
								q.Append(hexdigits);
							}
						}
						break;
				}
			}
			q.Append("\"");
			return q.ToString();
		}
	}
}
