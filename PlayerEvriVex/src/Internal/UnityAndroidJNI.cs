/*
 * Calls Unity's AndroidJavaObject and AndroidJavaClass through reflection, resolving both by name
 * from the assembly that defines RuntimePlatform, so neither type is referenced directly. Setup
 * builds the instance wrapper that both Call overloads use, so it must run first. Each static call
 * creates a class wrapper for that call alone and disposes it afterwards.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace PlayerEvriVex.Internal {
	internal class UnityAndroidJNI {
		private object androidObject;

		public void Setup(string classname, params object[] args) {
			Type AndroidJavaObjectType = getUnityType("UnityEngine.AndroidJavaObject");
			// Passes the class name and the whole args array as the constructor's two arguments,
			// matching its params parameter.
			androidObject = Activator.CreateInstance(AndroidJavaObjectType, new object[] { classname, args });
		}

		public void Call(string method, params object[] args) {
			MethodInfo m = getMethod(androidObject.GetType(), "Call", false);
			// The args array is wrapped as a single element so reflection hands it to the params
			// parameter intact.
			m.Invoke(androidObject, new object[] { method, args });
		}

		public ReturnType Call<ReturnType>(string method, params object[] args) {
			MethodInfo m = getMethod(androidObject.GetType(), "Call", true).MakeGenericMethod(new Type[] { typeof(ReturnType) });
			return (ReturnType)m.Invoke(androidObject, new object[] { method, args });
		}

		public static void CallStatic(string classname, string method, params object[] args) {
			Type AndroidJavaObjectType = getUnityType("UnityEngine.AndroidJavaClass");
			var obj = Activator.CreateInstance(AndroidJavaObjectType, new object[] { classname });
			using (obj as IDisposable) {
				MethodInfo m = getMethod(AndroidJavaObjectType, "CallStatic", false);
				m.Invoke(obj, new object[] { method, args });
			}
		}

		public static ReturnType CallStatic<ReturnType>(string classname, string method, params object[] args) {
			Type AndroidJavaObjectType = getUnityType("UnityEngine.AndroidJavaClass");
			var obj = Activator.CreateInstance(AndroidJavaObjectType, new object[] { classname });
			using (obj as IDisposable) {
				MethodInfo m = getMethod(AndroidJavaObjectType, "CallStatic", true).MakeGenericMethod(new Type[] { typeof(ReturnType) });
				return (ReturnType)m.Invoke(obj, new object[] { method, args });
			}
		}

		/// <summary>
		/// Returns the first public method with this name whose generic-ness matches, or null when
		/// none matches.
		/// </summary>
		private static MethodInfo getMethod(Type t, string name, bool isGeneric = false) {
			MethodInfo[] methods = t.GetMethods();
			for (int i = 0; i < methods.Length; i++) {
				if (methods[i].Name.Equals(name) && methods[i].IsGenericMethod == isGeneric) {
					return methods[i];
				}
			}
			return null;
		}

		private static Type getUnityType(string type) {
			// Builds an assembly-qualified name from Unity's own assembly. The false argument
			// makes a missing type return null instead of throwing.
			return Type.GetType(type + ", " + typeof(RuntimePlatform).Assembly.FullName, false);
		}
	}
}
