// Stand-in for the Google Play games plug-in, a sign-in and leaderboard service: no network; it signs the
// machine's user in on the frame after connect(), keeps submitted scores per board and prints a board when shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CEvent {
	public object data;
}

public class GooglePlayResult {
	public bool isSuccess;
	public string message;
	public string achievementId;
}

public class GooglePlayerTemplate {
	public string name;
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

// One instance per type, on an object of its own.
public static class Singletone<T> where T : Component, new() {
	static T created;

	public static T instance {
		get {
			if (!created) created = new GameObject(typeof(T).Name).AddComponent<T>();
			return created;
		}
	}

	public static bool IsDestroyed { get { return !created; } }
}

public class EventDispatcher : MonoBehaviour {
	readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

	public void addEventListener(string eventName, Action listener) { Add(eventName, listener); }
	public void addEventListener(string eventName, Action<CEvent> listener) { Add(eventName, listener); }
	public void removeEventListener(string eventName, Action listener) { Remove(eventName, listener); }
	public void removeEventListener(string eventName, Action<CEvent> listener) { Remove(eventName, listener); }

	void Add(string eventName, Delegate listener) {
		if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<Delegate>();
		listeners[eventName].Add(listener);
	}

	void Remove(string eventName, Delegate listener) {
		if (listeners.ContainsKey(eventName)) listeners[eventName].Remove(listener);
	}

	protected void dispatch(string eventName, object data) {
		if (!listeners.ContainsKey(eventName)) return;
		foreach (Delegate listener in listeners[eventName].ToArray()) {
			if (listener is Action plain) plain();
			else ((Action<CEvent>)listener)(new CEvent { data = data });
		}
	}
}

public class GooglePlayConnection : EventDispatcher {
	GPConnectionState current = GPConnectionState.STATE_DISCONNECTED;
	bool asked;

	public static GPConnectionState state { get { return Singletone<GooglePlayConnection>.instance.current; } }

	public void start(int clientsToUse) {
		dispatch("connection_initialized", null);
	}

	// Answered on a later frame.
	public void connect() {
		if (current == GPConnectionState.STATE_DISCONNECTED) {
			current = GPConnectionState.STATE_CONNECTING;
			asked = true;
		}
	}

	void Update() {
		// Not in the frame that asked.
		if (asked) {
			asked = false;
			return;
		}
		if (current != GPConnectionState.STATE_CONNECTING) return;
		current = GPConnectionState.STATE_CONNECTED;
		dispatch("player_connected", null);
		Singletone<GooglePlayManager>.instance.PlayerLoaded(new GooglePlayerTemplate { name = Environment.UserName });
	}
}

public class GooglePlayManager : EventDispatcher {
	readonly Dictionary<string, List<int>> boards = new Dictionary<string, List<int>>();

	public GooglePlayerTemplate player;
	public List<string> achievements = new List<string>();

	internal void PlayerLoaded(GooglePlayerTemplate loaded) {
		player = loaded;
		dispatch("player_loaded", new GooglePlayResult { isSuccess = true, message = "player loaded" });
	}

	public void submitScore(string leaderboardName, int score) {
		if (!boards.ContainsKey(leaderboardName)) boards[leaderboardName] = new List<int>();
		boards[leaderboardName].Add(score);
		dispatch("score_submited", new GooglePlayResult { isSuccess = true, message = "score submitted" });
	}

	public List<int> GetLeaderBoard(string leaderboardId) {
		return boards.ContainsKey(leaderboardId) ? boards[leaderboardId] : null;
	}

	// Prints the board's scores, best first.
	public void showLeaderBoard(string leaderboardName) {
		List<int> scores = new List<int>(GetLeaderBoard(leaderboardName) ?? new List<int>());
		scores.Sort((a, b) => b.CompareTo(a));
		Console.WriteLine("Leaderboard " + leaderboardName + ": " + string.Join(", ", scores));
	}
}

public static class AndroidNative {
	public static void showMessage(string title, string message) {
		Console.WriteLine(title + " " + message);
	}
}

// Stand-in for the plug-in's rate-us pop-up: nothing in the game calls it.
public class AndroidRateUsPopUp : MonoBehaviour {
}
