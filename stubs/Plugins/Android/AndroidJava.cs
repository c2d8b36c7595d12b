// Stand-in for Unity's Android bridge (AndroidJavaObject/Class/Runnable): a device that records each call and answers defaults
// (its Facebook sign-in answers with the test account of the Prime31 stand-in; its avatar upload with a blank picture).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		// Every call made on the Android side, e.g. "new com.x.Activity()", "com.x.Activity.payment(hi)".
		public static readonly List<string> Calls = new List<string>();
		public readonly string ClassName;
		// What the device answers to an avatar upload: its message, and a link to the uploaded (blank 64x64) picture.
		public const string UploadedAvatarMessage = "Cập nhật ảnh đại diện thành công";
		public const string UploadedAvatarLink = "https://device.invalid/avatar/";
		static readonly byte[] BlankPicture = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAEAAAABACAYAAACqaXHeAAAAJ0lEQVR42u3BAQ0AAADCoPdPbQ43oAAAAAAAAAAAAAAAAAAAAIB3A0BAAAGveg7oAAAAAElFTkSuQmCC");

		static AndroidJavaObject()
		{
			lock (WWW.Handlers) WWW.Handlers.Add(url => url.StartsWith(UploadedAvatarLink) ? BlankPicture : null);
		}

		public AndroidJavaObject(string className, params object[] args)
		{
			ClassName = className;
			Record("new " + className, args);
		}
		protected AndroidJavaObject(string className, bool isClass) { ClassName = className; }

		protected static void Record(string what, object[] args)
		{
			lock (Calls) Calls.Add(what + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a is Delegate ? "runnable" : a)) + ")");
		}

		// runOnUiThread runs the runnable, as the device's UI thread would; other methods answer nothing.
		public void Call(string methodName, params object[] args)
		{
			Record(ClassName + "." + methodName, args);
			if (methodName == "runOnUiThread" && args.Length == 1 && args[0] is AndroidJavaRunnable r) r();
			// The activity's Facebook sign-in answers the scene (UnitySendMessage) with the test account: "fbId@@@token".
			if (methodName == "loginFacebook")
			{
				GameObject root = GameObject.Find("UI Root");
				if (root != null) root.SendMessage("AndroidLoggedFacebook", Prime31.WinPhoneSocialNetworking.FacebookAccess.TestUserId + "@@@" + Prime31.WinPhoneSocialNetworking.FacebookAccess.TestAccessToken);
			}
			// The activity's avatar upload (the user picks a picture, it is uploaded) answers the scene with {status, message, link}.
			if (methodName == "uploadAvatar")
			{
				GameObject root = GameObject.Find("UI Root");
				if (root != null) root.SendMessage("AndroidReceiveUploadedAvatar", "{\"status\":1,\"message\":\"" + UploadedAvatarMessage + "\",\"link\":\"" + UploadedAvatarLink + args[0] + ".png\"}");
			}
		}

		// An object-valued static (e.g. UnityPlayer.currentActivity) is a stand-in object; anything else the default.
		public T GetStatic<T>(string fieldName)
		{
			Record(ClassName + "." + fieldName, null);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(ClassName + "." + fieldName, true);
			return default(T);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { Record("class " + className, null); }
	}
}
