using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scene built by the example, driven by its typed lines and frames.
public abstract class Play {

	protected Master_Runner master;
	protected Runner_Player player;

	// Starts the program with these saved preferences and waits out the loading screen.
	protected void Open(string prefs = "") {
		File.WriteAllText("PlayerPrefs.txt", prefs);
		Game.Start();
		Game.Wait(10f);
		master = GameObject.Find("Master").GetComponent<Master_Runner>();
		player = GameObject.Find("Player").GetComponent<Runner_Player>();
	}

	// The first tap on nothing starts the run.
	protected void Run(string prefs = "") {
		Open(prefs);
		Do("tap");
	}

	protected static void Do(params string[] lines) {
		foreach (string line in lines) Game.Do(line);
	}

	protected static void Frame() {
		Game.Wait(Game.FrameTime);
	}

	// Asks Master for the next block and returns the last T in layer_1, which is in that block.
	protected T Next<T>() {
		GameObject.Find("Master").SendMessage("NewBlock");
		Frame();
		T[] found = master.layer_1.GetComponentsInChildren<T>();
		return found[found.Length - 1];
	}

	// Puts the item on the player, where the next frame's triggers find it.
	protected void Meet(Component item) {
		item.transform.position = player.transform.position + new Vector3(0.5f, 0f, 0f);
		Frame();
	}

	protected bool Dead { get { return player.transform.position.y == -20f; } }

	protected float Gravity { get { return player.rigidbody.constantForce.force.y; } }

	protected static string Output(Action action) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
