// Jobs J30-J34: power station and chandelier, lighthouse, pointer, global timer and scenery, played through the host.
using System.Linq;
using Xunit;

public class PowerTests {
	// Near a power switch, clicks each button as soon as it is lit (raised) until the bar is full.
	static void FillBar(Play play, string switchName, float x, float z) {
		// Stands one unit short of the switch on z and waits 5.5 seconds before the first click,
		// so the button sequence has time to start.
		play.Do($"goto {x} 0.85 {z - 1}\nwait 5.5");
		// The loop is capped at 600 steps of 0.1 seconds, so a bar that never fills ends the
		// helper instead of hanging the test. A filled bar is recognised when its shown text ends
		// with "offset 0".
		for (int step = 0; step < 600 && !play.Show(switchName + "/PowerStationSwBar").EndsWith("offset 0"); step++) {
			play.Do("wait 0.1");
			// A button counts as lit when its local y is above -0.025. The FirstOrDefault overload
			// returns -1 when no button is lit, so button 0 is still found normally.
			var lit = Enumerable.Range(0, 10).FirstOrDefault(i => Play.Numbers(play.Show($"{switchName}Button{i}"), "local")[1] > -0.025f, -1);
			// Only the first lit button is clicked per step, and the next step looks again.
			if (lit >= 0) play.Do($"down {switchName}Button{lit}\nup");
		}
	}

	[Fact]
	public void J30_FullBarsRaiseThePolesTheBeamLiftsTheChandelierAndADiskRestoresThem() {
		using var first = new Play();
		first.Enter();
		// Before any play, the chandelier bar starts half empty.
		Assert.EndsWith("offset 0.5", first.Show("ChandelierSw/PowerStationSwBar"));
		// The power station bar is filled before the chandelier bar, and the asserts that follow
		// depend on that order.
		FillBar(first, "PowerStationSw", 495, 0);
		first.Do("wait 12");
		Assert.Equal(0f, Play.Numbers(first.Show("PowerStationPole"), "local")[1]);
		FillBar(first, "ChandelierSw", 132, -10);
		first.Do("wait 12");
		Assert.Equal(0f, Play.Numbers(first.Show("ChandelierPole"), "local")[1]);
		Assert.Contains("renderer on", first.Show("PowerStationBeam"));
		Assert.Equal(10f, Play.Numbers(first.Show("Chandelier"), "position")[1]);
		Assert.Contains("renderer on", first.Show("ChandelierShadow"));
		// Moves the player away from the switches before quitting.
		first.Do("goto 500 0.85 -10\nwait 1");
		first.Quit();
		// The second session starts from the first session's prefs, so everything it asserts here
		// comes from the saved state.
		using var second = new Play(first.Prefs);
		second.Enter();
		Assert.Equal(0f, Play.Numbers(second.Show("PowerStationPole"), "local")[1]);
		Assert.Equal(10f, Play.Numbers(second.Show("Chandelier"), "position")[1]);
		// Clicks all ten chandelier buttons in turn, 0.1 seconds apart, without waiting for any to
		// light, then expects the pole and chandelier to drop.
		second.Do("goto 131 0.85 -11\nwait 6\n" + string.Join("\n", Enumerable.Range(0, 10).Select(i => $"down ChandelierSwButton{i}\nup\nwait 0.1")) + "\nwait 12");
		Assert.Equal(-1f, Play.Numbers(second.Show("ChandelierPole"), "local")[1]);
		Assert.Equal(-2f, Play.Numbers(second.Show("Chandelier"), "position")[1]);
	}

	[Fact]
	public void J30_AfterARevertInTheMiddleOfTheGameTheSwitchLightsOneButtonAtATime() {
		using var play = new Play();
		// Leaves the switch running for 7 seconds before the revert, so the revert lands in the
		// middle of a sequence.
		play.Enter().Do("goto 495 0.85 -1\nwait 7\n" + Play.Revert + "\nwait 1\ngoto 495 0.85 -1\nwait 5");
		for (int step = 0; step < 30; step++) {
			play.Do("wait 0.1");
			var lit = Enumerable.Range(0, 10).Where(i => Play.Numbers(play.Show($"PowerStationSwButton{i}"), "local")[1] > -0.025f).ToList();
			// Samples every 0.1 seconds for 3 seconds; no sample may show two raised buttons.
			Assert.True(lit.Count < 2, $"lit at once: {string.Join(",", lit)}");
			// Clicks the raised button so the sequence moves on to the next one.
			if (lit.Count > 0) play.Do($"down PowerStationSwButton{lit[0]}\nup");
		}
	}

	[Fact]
	public void J17_J30_TheSwitchLidOpensForThePlayerOnlyWhileTheChandelierIsUp() {
		using var play = new Play();
		play.Enter().Do("goto 120 0.85 -1.5\nwait 3");
		// With the chandelier not raised, the lid stays at 0 degrees even with the player next to
		// it.
		Assert.Equal(0f, Play.Numbers(play.Show("GateGb6SwLid"), "euler")[0]);
		FillBar(play, "PowerStationSw", 495, 0);
		FillBar(play, "ChandelierSw", 132, -10);
		play.Do("wait 12\ngoto 120 0.85 -1.5\nwait 3");
		Assert.Equal(88f, Play.Numbers(play.Show("GateGb6SwLid"), "euler")[0]);
		// Walking away to z -20 closes the lid again although the chandelier stays up.
		play.Do("goto 120 0.85 -20\nwait 3");
		Assert.Equal(0f, Play.Numbers(play.Show("GateGb6SwLid"), "euler")[0]);
	}

	/// <summary>
	/// Holds the pointer switch for 4.84 seconds and then releases it; the J32 test treats this as
	/// stopping the pointer at zero.
	/// </summary>
	const string AimPointer = "goto 615 0.85 -1\nwait 0.5\ndown PointerSw\nwait 4.84\nup\nwait 3\n";
	/// <summary>
	/// Waits 21 seconds by the lighthouse, then holds its switch for 5.8 seconds to turn it to the
	/// top.
	/// </summary>
	const string LightOn = "goto 590 0.85 -1\nwait 21\ndown LighthouseSw\nwait 5.8\nup\nwait 2\n";

	[Fact]
	public void J31_TurningTheSwitchToTheTopLightsTheLampAndTurnsTheBeam() {
		using var play = new Play();
		play.Enter().Do(LightOn);
		Assert.Contains("LampOn", play.Show("LighthouseLamp"));
		Assert.EndsWith("light on", play.Show("LighthousePointlight"));
		var before = Play.Numbers(play.Show("LighthouseBeam"), "euler")[1];
		play.Do("wait 1");
		Assert.NotEqual(before, Play.Numbers(play.Show("LighthouseBeam"), "euler")[1]);
		play.Do("goto -500 0.85 0");
		// From far away, samples the flare 300 times, 0.02 seconds apart, and needs at least one
		// sample with the renderer on.
		Assert.Contains(Enumerable.Range(0, 300).Select(_ => play.Do("wait 0.02").Show("LighthouseFlare")), l => l.Contains("renderer on"));
		// A further 3-second hold on the switch turns the lamp off.
		play.Do("goto 590 0.85 -1\ndown LighthouseSw\nwait 3\nup\nwait 2");
		Assert.Contains("LampOff", play.Show("LighthouseLamp"));
	}

	[Fact]
	public void J31_ARevertWhileTheSwitchSettlesAtTheTopLeavesTheLampAsRestored() {
		using var play = new Play();
		// The revert comes right after release, before the 2-second settle that LightOn allows.
		play.Enter().Do("goto 590 0.85 -1\nwait 21\ndown LighthouseSw\nwait 5.8\nup\n" + Play.Revert + "\nwait 4");
		Assert.Contains("LampOff", play.Show("LighthouseLamp"));
	}

	[Fact]
	public void J31_J32_AnAimedPointerHoldsTheBeamOnTheSpot() {
		using var play = new Play();
		play.Enter().Do(AimPointer + LightOn + "wait 20");
		// With precision 0 both values are rounded to whole degrees, so 50.7 becomes 51 and the
		// beam passes at any yaw from 50.5 up to 51.5.
		Assert.Equal(50.7f, Play.Numbers(play.Show("LighthouseBeam"), "euler")[1], 0);
		play.Do("wait 5");
		Assert.Equal(50.7f, Play.Numbers(play.Show("LighthouseBeam"), "euler")[1], 0);
	}

	[Fact]
	public void J32_ThePointerStoppedAtZeroIsAimedFor180Seconds() {
		using var play = new Play();
		play.Enter().Do(AimPointer);
		Assert.Contains("PointerRingAimed", play.Show("PointerRing"));
		// After 175 seconds the pointer is still aimed, and after 181 it is not, which brackets
		// the 180-second window.
		play.Do("wait 175");
		Assert.Contains("PointerRingAimed", play.Show("PointerRing"));
		play.Do("wait 6");
		Assert.DoesNotContain("PointerRingAimed", play.Show("PointerRing"));
		// A fresh 2-second press does not aim the pointer again.
		play.Do("down PointerSw\nwait 2\nup\nwait 3");
		Assert.DoesNotContain("PointerRingAimed", play.Show("PointerRing"));
	}

	[Fact]
	public void J33_TheTimerCountsTicksOnBase5BarsNearItAndTheCountSurvivesADisk() {
		using var first = new Play();
		first.Enter().Do("goto 650 0.85 -1\nwait 35.4");
		// Each bar's local y divided by 0.05 and rounded gives one base-5 digit, weighted by 5 to
		// the power of the bar's index. Example: bar0 at 0.1 gives 2 and bar1 at 0.05 gives 1, so
		// the count is 2 + 1*5 = 7.
		int Count() => Enumerable.Range(0, 4).Sum(i => (int)System.Math.Round(Play.Numbers(first.Show("GlobalTimerBar" + i), "local")[1] / 0.05f) * (int)System.Math.Pow(5, i));
		int before = Count();
		var dial = Play.Numbers(first.Show("GlobalTimerDial"), "euler")[1];
		first.Do("wait 60");
		// Twelve ticks in 60 seconds means one tick every 5 seconds, while the dial's yaw reads
		// the same.
		Assert.Equal(before + 12, Count());
		Assert.Equal(dial, Play.Numbers(first.Show("GlobalTimerDial"), "euler")[1], 0);
		first.Do("goto 5 0.85 5\nwait 1");
		first.Quit();
		// The saved value is "1 " followed by the count.
		Assert.Equal("1 " + (before + 12), first.SavedPrefs()["UserPrefs_8_B002019"]);
	}

	[Fact]
	public void J34_SceneryFollowsThePlayer() {
		using var play = new Play();
		play.Enter().Do("wait 1");
		Assert.Contains("camera off", play.Show("SkyCamera"));
		// DummyObject0 is expected not to exist in the scene at all.
		Assert.Equal("show DummyObject0 not found", play.Show("DummyObject0"));
		play.Do("goto 700 0.85 -3\nwait 12");
		Assert.Contains("MonumentMessage1", play.Show("MonumentPlane"));
		play.Do("goto 730 0.85 -2\nwait 2\ngoto 725 0.85 -5\nwait 2");
		Assert.EndsWith("light on", play.Show("ShrineLight"));
		Assert.NotEqual(0f, Play.Numbers(play.Show("Talisman"), "euler")[1]);
		play.Do("goto 1000 0.85 0\nwait 36");
		Assert.Contains("renderer off", play.Show("PlacardPlane"));
		Assert.Contains("renderer off", play.Show("MonumentPlane"));
		Assert.EndsWith("light off", play.Show("ShrineLight"));
		// Standing below the surface at y -2 shows the seabed, and coming back to 0.85 hides it.
		play.Do("goto 0 -2 20\nwait 6");
		Assert.Contains("renderer on", play.Show("SeabedPlane"));
		play.Do("goto 0 0.85 20\nwait 6");
		Assert.Contains("renderer off", play.Show("SeabedPlane"));
	}
}
