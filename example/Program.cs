// The host's part of the game: it builds the race scene as the game's scene holds it, runs its
// frames on the engine stand-in and reads commands, one a line, printing what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

public static class Race
{
	public static GameObject player;
	public static GameObject[] opponents;

	// Name=value settings go into PlayerPrefs, as the main menu sets them, then the race loads.
	public static void Begin(params string[] settings)
	{
		PlayerPrefs.DeleteAll();
		foreach (string setting in settings)
		{
			string[] pair = setting.Split('=');
			PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
		}
		Load();
	}

	// Builds the race scene anew: the bikes on the last of 40 waypoints, just behind the start line.
	static void Load()
	{
		Engine.Clear();
		Application.levelToLoad = null;
		player = new GameObject("Player");
		Common common = player.AddComponent<Common>();
		player.AddComponent<CoinAct>();
		Ride(player.AddComponent<MotorControl>(), 10);
		player.AddComponent<AudioSource>();
		opponents = new[] {
			Opponent<OpponentMotorControll1, OpponentMotorAnimation1>(9),
			Opponent<OpponentMotorControll2, OpponentMotorAnimation2>(8),
			Opponent<OpponentMotorControll3, OpponentMotorAnimation3>(11) };
		common.bike1 = opponents[0];
		common.bike2 = opponents[1];
		common.bike3 = opponents[2];
		common.playerBike = player;
		common.TimeLaps = 60;
		Engine.Begin();
	}

	static GameObject Opponent<TControl, TAnimation>(float speed) where TControl : MotorControl, new() where TAnimation : Component, new()
	{
		GameObject bike = new GameObject(typeof(TControl).Name);
		Ride(bike.AddComponent<TControl>(), speed);
		bike.AddComponent<TAnimation>();
		return bike;
	}

	static void Ride(MotorControl motor, float speed)
	{
		motor.pointNo = 40;
		motor.currentWaypoint = 39;
		motor.speed = speed;
	}

	// Runs one command; false once the game has gone to the main menu.
	public static bool Run(string command)
	{
		string[] words = command.Trim().Split(' ');
		switch (words[0])
		{
		case "wait":
			return Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.fixedDeltaTime));
		case "tap":
			var button = GUI.drawn.FirstOrDefault(d => d.kind == "button" && d.what == words[1]);
			if (button.kind == null)
				Console.WriteLine("no button " + words[1] + " on the screen");
			else
				GUI.tap = (button.at.x + button.at.width / 2, button.at.y + button.at.height / 2);
			return Frames(2);
		case "escape":
			Input.keyDown = KeyCode.Escape;
			return Frames(1);
		case "speed":
			player.GetComponent<MotorControl>().speed = float.Parse(words[1], CultureInfo.InvariantCulture);
			return true;
		}
		Console.WriteLine("commands: wait S, tap NAME, escape, speed N");
		return true;
	}

	static bool Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Frame();
			if (Application.levelToLoad == null)
				continue;
			if (!Application.levelToLoad.Equals(Application.loadedLevel))
				return false;
			Load();
		}
		return true;
	}

	// What the screen shows, the sounds played since the last call, the ads shown and PlayerPrefs.
	public static string Show()
	{
		string screen = string.Join(" ", GUI.drawn.Select(d => "[" + d.kind + (d.what == null ? "" : " " + d.what) + "]"));
		string sounds = string.Join(" ", AudioSource.played);
		AudioSource.played.Clear();
		return "screen: " + screen
			+ "\nsound: music " + (player.GetComponent<AudioSource>().isPlaying ? "on" : "off") + ", played: " + sounds
			+ "\nads: " + Advertisement.shown + ", interstitials: " + AdsManager.interstitials
			+ "\nprefs: " + string.Join(" ", PlayerPrefs.ints.Select(p => p.Key + "=" + p.Value));
	}

	static void Main(string[] args)
	{
		Begin(args);
		// The first frame, so that the screen shows before the first command.
		string line = "wait 0.02";
		do
		{
			if (!Run(line))
			{
				Console.WriteLine("-> " + Application.levelToLoad);
				return;
			}
			Console.WriteLine(Show());
		}
		while ((line = Console.ReadLine()) != null);
	}
}
