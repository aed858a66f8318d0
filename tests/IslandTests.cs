// Jobs J7-J13: the player and its managers in the island, played through the example host.
using System.Linq;
using Xunit;

public class IslandTests {
	/// <summary>
	/// In the expected texts, "\\n" is a backslash and an n as printed, not a line break.
	/// </summary>
	const string Message = "gui label (250,513,460,56) ";

	[Fact]
	public void J7_ANewPlayerIsWelcomedAtTheStartAndASavedOneResumesAtItsDisk() {
		using var first = new Play();
		first.Enter();
		first.Next(Message + "ようこそ絡謎島へ。");
		Assert.Equal(new[] { 0f, 0.85f, 0f }, Play.Numbers(first.Show("Player"), "position"));
		// The fourth goto number is the yaw, read back in the second run as euler y 90.
		first.Do("wait 3\ngoto 60 0.85 -6 90");
		first.WaitFor(Message + "状態を記録しました。\\n記録盤 No.2", 2);
		first.Quit();
		using var second = new Play(first.Prefs);
		second.Enter();
		second.Next(Message + "再開しました。\\n記録盤 No.2");
		var player = second.Show("Player");
		Assert.Equal(new[] { 60f, 0.85f, -6f }, Play.Numbers(player, "position"));
		Assert.Equal(90f, Play.Numbers(player, "euler")[1]);
	}

	[Fact]
	public void J8_WalkingTurnsMovesAndDrainsVigorUntilThePlayerIsSentBack() {
		using var play = new Play();
		play.Enter().Do("axis Forward 1\naxis Turn 0.5\nwait 1");
		var walked = Play.Numbers(play.Show("Player"), "position");
		Assert.True(walked[0] > 0.3f && walked[2] > 1.5f);
		// A half turn held for 1 s gives yaw 45, which is 90 degrees a second at full turn.
		// Precision 0 compares whole degrees.
		Assert.Equal(45f, Play.Numbers(play.Show("Player"), "euler")[1], 0);
		play.Do("axis Turn 0\nwait 38");
		play.WaitFor(Message + "復帰しました。\\n記録盤 No.0", 10);
		Assert.True(play.Output.IndexOf("sound VigorAlarm") < play.Output.IndexOf("sound VigorOut"));
		Assert.Equal(new[] { 0f, 0.85f, 0f }, Play.Numbers(play.Show("Player"), "position"));
	}

	[Fact]
	public void J8_RestingRestoresVigorButDeepWaterAndTheDamageFieldDrainIt() {
		using var rest = new Play();
		// Walking 50 s in all, split by a 60 s rest, must raise no alarm.
		rest.Enter().Do("axis Forward 1\nwait 30\naxis Forward 0\nwait 60\naxis Forward 1\nwait 20");
		Assert.DoesNotContain("sound VigorAlarm", rest.Quit());
		using var damage = new Play();
		// (-10, 0.85, -5) is in the damage field and y -1 at z 30 is deep water. Both drain vigor
		// to out with the player standing still.
		damage.Enter().Do("goto -10 0.85 -5\nwait 25");
		damage.Next("sound VigorOut");
		using var water = new Play();
		water.Enter().Do("goto 0 -1 30\nwait 15");
		water.Next("sound VigorOut");
	}

	[Fact]
	public void J9_ADiskRecordsTheFieldAndItsCounterAndADuplicateIdRefuses() {
		using var play = new Play();
		play.Enter().Do("wait 3\ngoto 148.5 0.85 -1.5\nwait 0.5\ndown GateGb7Button\nup\nwait 3\ngoto 5 0.85 5\nwait 1");
		play.Next(Message + "状態を記録しました。\\n記録盤 No.1");
		play.Do("wait 4\ngoto -5 0.85 5\nwait 1");
		play.Next(Message + "状態を記録できませんでした。\\n記録盤 No.（重複）1");
		var prefs = play.SavedPrefsAfterQuit();
		Assert.Equal("1 0", prefs["UserPrefs_8_B000001"]);
		Assert.Equal("1 0", prefs["UserPrefs_8_B000000"]);
		// Pressing GateGb7Button makes this record "1 3"; J13 changes its first field to 2.
		Assert.Equal("1 3", prefs["UserPrefs_8_B001065"]);
	}

	[Fact]
	public void J10_TheMenuSlowsTimeAndItsButtonsRevertMoveOnOrReturnToTheHall() {
		using var play = new Play();
		play.Enter().Do("wait 3\ngoto 5 0.85 5\nwait 4\ngoto 60 0.85 -6\nwait 4\ngoto 0 0.85 20 0\nwait 1\naxis Forward 1\nhold Break\nwait 1\nfree Break");
		play.Next("gui button (352,260,256,64) 何もしない");
		// With the menu open, a second of full forward moves the player under 1 unit, so time runs
		// slowed.
		Assert.InRange(Play.Numbers(play.Show("Player"), "position")[2], 20.2f, 21f);
		// 480 280 hits 何もしない (y 260 to 324); after it, a second of walking covers about 3 units.
		play.Do("axis Forward 0\nclick 480 280\nwait 1\naxis Forward 1\nwait 1\naxis Forward 0");
		Assert.InRange(Play.Numbers(play.Show("Player"), "position")[2], 23f, 24f);
		play.Do("hold Break\nwait 0.1\nfree Break\nclick 480 200\nwait 2");
		play.Next(Message + "復帰しました。\\n記録盤 No.2");
		// Shift with 480 200 moves on to another visited disk instead of reverting to the last
		// one.
		play.Do("wait 3\nhold Break\nwait 0.1\nfree Break\nhold LeftShift\nclick 480 200\nwait 2\nfree LeftShift");
		play.Next(Message + "移動復帰しました。\\n記録盤 No.1");
		Assert.Equal(new[] { 5f, 0.85f, 5f }, Play.Numbers(play.Show("Player"), "position"));
		play.Do("wait 3\nhold Break\nwait 0.1\nfree Break\nclick 480 120\nwait 1");
		play.Next("scene EntranceHall");
	}

	[Fact]
	public void J10_MovingOnWithNoOtherVisitedDiskRevertsToTheLastOne() {
		using var play = new Play();
		// Only disk No.1 has been visited, so moving on falls back to a plain revert to it.
		play.Enter().Do("wait 3\ngoto 5 0.85 5\nwait 4\ngoto 0 0.85 20\nhold Break\nwait 0.1\nfree Break\nhold LeftShift\nclick 480 200\nwait 2");
		play.Next(Message + "復帰しました。\\n記録盤 No.1");
	}

	[Fact]
	public void J11_FogFollowsUndergroundAndWaterAndTheCompassIsDrawn() {
		using var play = new Play();
		play.Enter();
		play.Next(l => l.Contains("CompassNorth"));
		Assert.Contains("clear Skybox far 250 fog 0.014", play.Show("MainCamera"));
		play.Do("goto 0 -1 30\nwait 1.5");
		Assert.Contains("fog 0.03 RGBA(0.920, 0.920, 0.950", play.Show("MainCamera"));
		Assert.Contains("renderer on", play.Show("WaterMaskPlane"));
		Assert.Contains("renderer on", play.Show("WaterProDaytimeR"));
		// Index 1, the height, is dropped; the plane's x and z follow the player.
		Assert.Equal(new[] { 0f, 30f }, Play.Numbers(play.Show("WaterPlane"), "position").Where((v, i) => i != 1));
		play.Do("goto 10240 -5.15 0\nwait 1.5");
		Assert.Contains("clear SolidColor far 250 fog 0.04 RGBA(0.000, 0.000, 0.000", play.Show("MainCamera"));
	}

	[Fact]
	public void J12_TheGuideButtonOpensTheGuideAndAClickClosesIt() {
		using var play = new Play();
		play.Enter().Do("click 930 10\nwait 1");
		play.Next("gui button (288,150,383,299)");
		play.Do("click 480 300\nwait 1");
		play.Next("gui button (905,0,55,19)");
	}

	[Fact]
	public void J13_ANewPlayerGetsTheInitialTablesAndRecordedStateComesBack() {
		using var first = new Play();
		first.Enter();
		Assert.Equal(60f, Play.Numbers(first.Show("GateB2Sw2"), "euler")[2]);
		Assert.Equal("0 45", first.SavedPrefsAfterQuit()["UserPrefs_8_B000000"]);
		using var second = new Play(first.Prefs);
		second.Enter().Do("goto 148.5 0.85 -1.5\nwait 0.5\ndown GateGb7Button\nup\nwait 4\ngoto 5 0.85 5\nwait 1");
		second.Quit();
		using var third = new Play(first.Prefs);
		third.Enter();
		Assert.Equal(1.85f, Play.Numbers(third.Show("GateGb7Guide"), "local")[1]);
	}

	[Fact]
	public void J13_AStoredTableWithAnotherAccessKeyIsReplacedByTheInitialOne() {
		using var first = new Play();
		first.Enter().Do("goto 148.5 0.85 -1.5\nwait 0.5\ndown GateGb7Button\nup\nwait 4\ngoto 5 0.85 5\nwait 1");
		first.Quit();
		var lines = System.IO.File.ReadAllLines(first.Prefs).Select(l => l.Replace("B001065\t1 3", "B001065\t2 3"));
		System.IO.File.WriteAllLines(first.Prefs, lines);
		using var second = new Play(first.Prefs);
		second.Enter();
		Assert.Equal(0f, Play.Numbers(second.Show("GateGb7Guide"), "local")[1]);
	}
}
