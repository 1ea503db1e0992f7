using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Each test runs the example's race scene; the engine stand-in's state is shared, so they run one
// at a time, in this one class.
public class RaceTests
{
	static Common common { get { return Race.player.GetComponent<Common>(); } }
	static CoinAct coinAct { get { return Race.player.GetComponent<CoinAct>(); } }

	static void Begin(string settings)
	{
		Advertisement.shown = 0;
		AdsManager.interstitials = 0;
		AudioSource.played.Clear();
		Race.Begin(settings.Split(' '));
	}

	static string Do(string command)
	{
		Assert.True(Race.Run(command));
		return Race.Show();
	}

	static MotorControl[] Bikes()
	{
		return new[] { Race.player }.Concat(Race.opponents).Select(b => b.GetComponent<MotorControl>()).ToArray();
	}

	static void SetLap(int opponent, int lap)
	{
		Race.opponents[opponent].GetComponent<OpponentMotorAnimation1>().lap = lap;
	}

	[Fact]
	public void LevelOneRaceEndsOnItsEndScreen()
	{
		Begin("World=1 Level1Selected=1 Knockout=0");
		Do("speed 12");
		Assert.Contains("[texture level-complete]", Do("wait 70"));
		Assert.Equal(2, PlayerPrefs.GetInt("Level1"));

		Begin("World=1 Level1Selected=1 Knockout=0");
		string screen = Do("wait 80");
		Assert.Contains("[texture over-dialogue] [label Position: 2] [label Distance Covered: 320/400 m]", screen);
		int[] stopped = Bikes().Select(b => b.currentWaypoint).ToArray();
		Assert.Equal(screen, Do("wait 100"));
		Assert.Equal(stopped, Bikes().Select(b => b.currentWaypoint));
		Assert.Equal(0, PlayerPrefs.GetInt("Level1"));
		Assert.Equal(1, AdsManager.interstitials);
		Assert.Equal(0, Advertisement.shown);
	}

	[Theory]
	[InlineData("World=1 Level1Selected=1 Knockout=0", "[texture lap] [label 2] [texture coins] [label 1/2] [button pause-off]")]
	[InlineData("World=1 Level1Selected=2 Knockout=0", "[label 1/4]")]
	[InlineData("World=1 Level1Selected=3 Knockout=0", "[label 1/6]")]
	[InlineData("Knockout=1 KnockOutLevel=1", "[texture lap] [label 2] [texture coins] [label 1/2]")]
	[InlineData("Knockout=2", "screen: [texture coins] [label 48] [button pause-off]")]
	public void HudShowsPlaceAndLapsOrSecondsLeft(string settings, string hud)
	{
		Begin(settings);
		Assert.Contains(hud, Do("wait 12.5"));
	}

	[Fact]
	public void PauseStopsTimeWithOneAdAPause()
	{
		Begin("World=1 Level1Selected=1 Knockout=0");
		Do("wait 1");
		string screen = Do("tap pause-off");
		Assert.Contains("[texture pause-dialogue]", screen);
		Assert.Contains("played: click", screen);
		Assert.Equal(0, Time.timeScale);
		int at = Race.player.GetComponent<MotorControl>().currentWaypoint;
		Do("wait 5");
		Assert.Equal(at, Race.player.GetComponent<MotorControl>().currentWaypoint);
		Assert.Equal(1, Advertisement.shown);
		Assert.Contains("[button pause-off]", Do("tap resume-on"));
		Assert.Equal(1, Time.timeScale);
		Do("tap pause-off");
		Assert.Equal(2, Advertisement.shown);

		Do("tap resume-on");
		Do("escape");
		Assert.Equal("Pause", coinAct.race_mode);
		Assert.Equal(0, Time.timeScale);
		Do("escape");
		Assert.Equal("Idle", coinAct.race_mode);
		Assert.Equal(1, Time.timeScale);
	}

	[Theory]
	[InlineData("Pause")]
	[InlineData("LevelComplete")]
	[InlineData("GameOver")]
	public void MenuAndNewGameOnEachDialogue(string dialogue)
	{
		foreach (bool menu in new[] { true, false })
		{
			Begin("World=1 Level1Selected=1 Knockout=0");
			Do("wait 0.02");
			if (dialogue == "Pause")
				Do("tap pause-off");
			else
			{
				coinAct.race_mode = dialogue;
				Do("wait 0.02");
			}
			GameObject scene = Race.player;
			Assert.Equal(!menu, Race.Run(menu ? "tap menu-on" : "tap newgame-on"));
			Assert.Equal(menu ? "MainMenu" : null, Application.levelToLoad);
			Assert.Equal(menu, scene == Race.player);
			Assert.Equal(1, Time.timeScale);
		}
	}

	[Theory]
	[InlineData(1, 0, true, "LevelComplete", 2)]
	[InlineData(2, 0, true, "LevelComplete", 3)]
	[InlineData(3, 0, true, "LevelComplete", 0)]
	[InlineData(1, 5, true, "LevelComplete", 5)]
	[InlineData(1, 0, false, "GameOver", 0)]
	[InlineData(2, 0, false, "GameOver", 0)]
	[InlineData(3, 0, false, "GameOver", 0)]
	public void LevelRaceEndsAtItsLapLimit(int level, int progress, bool playerFirst, string mode, int newProgress)
	{
		Begin("World=1 Knockout=0 Level1Selected=" + level + " Level1=" + progress);
		if (playerFirst)
			common.lap = 2 * level;
		else
			SetLap(2, 2 * level);
		Do("wait 1.5");
		Assert.Equal(mode, coinAct.race_mode);
		Assert.Equal(newProgress, PlayerPrefs.GetInt("Level1"));
	}

	[Theory]
	[InlineData(1, 2, "LevelComplete")]
	[InlineData(1, 3, "GameOver")]
	[InlineData(2, 1, "LevelComplete")]
	[InlineData(2, 2, "GameOver")]
	[InlineData(3, 0, "LevelComplete")]
	[InlineData(3, 1, "GameOver")]
	public void KnockoutPassesWithThePlaceItsLevelAsks(int knockOutLevel, int ahead, string mode)
	{
		Begin("Knockout=1 KnockOutLevel=" + knockOutLevel);
		common.lap = 2;
		for (int i = 0; i < ahead; i++)
			SetLap(i, 9);
		Do("wait 1.5");
		Assert.Equal(mode, coinAct.race_mode);
	}

	[Theory]
	[InlineData("World=1 Level1Selected=1 Knockout=0", 2, "Level1Selected", "[label 0/4]")]
	[InlineData("Knockout=1 KnockOutLevel=1", 2, "KnockOutLevel", "[label 0/2]")]
	public void NextGoesOnToTheNextRace(string settings, int lap, string key, string hud)
	{
		Begin(settings);
		common.lap = lap;
		Do("wait 3");
		Assert.Equal(1, Advertisement.shown);
		Assert.Contains(hud, Do("tap next-hover"));
		Assert.Equal(2, PlayerPrefs.GetInt(key));
	}

	[Theory]
	[InlineData("World=1 Level1Selected=3 Knockout=0", 6, false)]
	[InlineData("Knockout=1 KnockOutLevel=3", 2, true)]
	public void NoNextAfterTheLastRace(string settings, int lap, bool win)
	{
		Begin(settings);
		common.lap = lap;
		string screen = Do("wait 1.5");
		Assert.Contains("[texture level-complete]", screen);
		Assert.DoesNotContain("next-hover", screen);
		Assert.Equal(win, screen.Contains("[label Congratulations! You Win]"));
	}

	[Fact]
	public void TimedRaceCountsDownWhileRunningAndEndsAtZero()
	{
		Begin("Knockout=2");
		Assert.Contains("[label 60]", Do("wait 0.02"));
		Assert.Contains("[label 55]", Do("wait 5"));
		Do("tap pause-off");
		Do("wait 5");
		Assert.Contains("[label 55]", Do("tap resume-on"));
		string screen = Do("wait 60");
		Assert.Contains("[texture over-dialogue] [label Distance Covered:", screen);
		Assert.DoesNotContain("Position", screen);
		Assert.Equal(1, AdsManager.interstitials);
	}

	[Fact]
	public void SoundFollowsSoundOffDuringTheRace()
	{
		Begin("World=1 Level1Selected=1 Knockout=0 SoundOff=1");
		Assert.Contains("music off, played: \n", Do("tap pause-off"));
		PlayerPrefs.SetInt("SoundOff", 0);
		Assert.Contains("music on, played: click\n", Do("tap resume-on"));
		PlayerPrefs.SetInt("SoundOff", 1);
		Assert.Contains("music off", Do("wait 0.02"));
	}

	// Bike 1 and one of bikes 2 and 3 are further along on the player's lap, the other a lap up.
	[Theory]
	[InlineData(1, 2, 4)]
	[InlineData(2, 2, 3)]
	[InlineData(3, 2, 2)]
	[InlineData(1, 3, 4)]
	[InlineData(2, 3, 3)]
	[InlineData(3, 3, 2)]
	public void PlaceCountsTheOpponentsAheadThatTheLevelCounts(int knockOutLevel, int sameLapBike, int place)
	{
		Begin("Knockout=1 KnockOutLevel=" + knockOutLevel);
		MotorControl[] bikes = Bikes();
		common.lap = 1;
		bikes[0].currentWaypoint = 5;
		for (int i = 0; i < 3; i++)
		{
			bool sameLap = i == 0 || i == sameLapBike - 1;
			SetLap(i, sameLap ? 1 : 2);
			bikes[i + 1].currentWaypoint = sameLap ? 6 : 0;
		}
		Do("wait 0.02");
		Assert.Equal(place, common.position);
	}

	[Fact]
	public void PlaceSkipsOpponentsBehindAndFreezesAtTheEnd()
	{
		Begin("Knockout=1 KnockOutLevel=1");
		MotorControl[] bikes = Bikes();
		common.lap = 1;
		bikes[0].currentWaypoint = 5;
		SetLap(0, 1);
		bikes[1].currentWaypoint = 4;
		bikes[2].currentWaypoint = 30;
		SetLap(2, 1);
		bikes[3].currentWaypoint = 5;
		Do("wait 0.02");
		Assert.Equal(1, common.position);

		coinAct.race_mode = "GameOver";
		SetLap(0, 9);
		Do("wait 0.02");
		Assert.Equal(1, common.position);
		Assert.Equal(1, common.OppLap);
	}

	[Fact]
	public void BikesGoFromTheFirstUpdateAndStopAtTheEnd()
	{
		Begin("World=1 Level1Selected=1 Knockout=0");
		Assert.All(Bikes(), b => Assert.False(b.start));
		Do("wait 1.5");
		Assert.All(Bikes(), b => Assert.Equal(0, b.currentWaypoint));
		common.lap = 3;
		Do("wait 0.04");
		Do("wait 5");
		Assert.All(Bikes(), b => Assert.False(b.start));
		Assert.All(Bikes(), b => Assert.Equal(0, b.currentWaypoint));
	}

	[Fact]
	public void UnknownRaceModeFallsBackToIdle()
	{
		Begin("World=1 Level1Selected=1 Knockout=0");
		coinAct.race_mode = "Racing";
		Do("wait 0.02");
		Assert.Equal("Idle", coinAct.race_mode);
	}
}
