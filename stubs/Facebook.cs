// Stand-in for the Facebook SDK, a sign-in service: no network; it signs in, posts to standard output and calls back.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FBResult {
	public string Text;
}

public static class FB {

	// A test may set this: the next sign-ins are refused.
	public static bool refuseLogin;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }

	// A new session starts signed out.
	public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse) {
		IsLoggedIn = false;
		UserId = null;
		onInitComplete();
	}

	public static void Login(string scope, Action<FBResult> callback) {
		IsLoggedIn = !refuseLogin;
		UserId = IsLoggedIn ? Environment.UserName : null;
		callback(new FBResult { Text = IsLoggedIn ? "{\"user_id\":\"" + UserId + "\"}" : "{\"cancelled\":true}" });
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, Action<FBResult> callback) {
		Console.WriteLine("FB.Feed: " + link + " | " + linkName + " | " + linkCaption + " | " + linkDescription);
		callback(new FBResult { Text = "{\"posted\":true}" });
	}
}

public static class FbDebug {
	public static void Log(string message) {
		Console.WriteLine(message);
	}
}
