// Jobs J22-J29: transports, played through the example host.
using System.Linq;
using Xunit;

public class TransportTests {
	/// <summary>
	/// The slash path names the knob nested inside the elevator switch, and a single click switches
	/// the elevator on.
	/// </summary>
	const string ElevatorSwitch = "goto 236 0.85 -0.5\nwait 0.5\ndown GeneralSwitchElevator/GeneralSwitchShaft/GeneralSwitchKnob\nup\nwait 1\n";

	[Fact]
	public void J22_TheSwitchedOnElevatorTakesThePlayerDownAndBackUp() {
		using var play = new Play();
		play.Enter().Do(ElevatorSwitch + "goto 240 0.85 0\nwait 8");
		// The ride down ends 10000 units further along x, at y -5.15.
		Assert.Equal(new[] { 10240f, -5.15f, 0f }, Play.Numbers(play.Show("Player"), "position"));
		// The outer ring shows green 0.6 while the elevator is on, and red, as checked below,
		// while it is off.
		Assert.Contains("ElevatorRing RGBA(0.000, 0.600, 0.000", play.Show("ElevatorOutRing"));
		// Walks forward for one second to leave the car, then stands on the lower stop for the
		// ride back up.
		play.Do("axis Forward 1\nwait 1\naxis Forward 0\ngoto 10240 -5.15 0\nwait 8");
		Assert.Equal(new[] { 240f, 0.85f, 0f }, Play.Numbers(play.Show("Player"), "position"));
	}

	[Fact]
	public void J22_WithTheSwitchOffNothingMoves() {
		using var play = new Play();
		play.Enter().Do("goto 240 0.85 0\nwait 8");
		Assert.Equal(new[] { 240f, 0.85f, 0f }, Play.Numbers(play.Show("Player"), "position"));
		Assert.Contains("ElevatorRing RGBA(1.000, 0.000, 0.000", play.Show("ElevatorOutRing"));
		// Switches the elevator on, then presses the knob again, and expects neither the player
		// nor the ring to change.
		play.Do(ElevatorSwitch + Play.Press("GeneralSwitchElevator/GeneralSwitchShaft/GeneralSwitchKnob", 1) + "\ngoto 240 0.85 0\nwait 8");
		Assert.Equal(new[] { 240f, 0.85f, 0f }, Play.Numbers(play.Show("Player"), "position"));
		Assert.Contains("ElevatorRing RGBA(1.000, 0.000, 0.000", play.Show("ElevatorOutRing"));
	}

	[Fact]
	public void J23_TheLeverSendsTheShuttleWithThePlayerAlongAndBackAndADiskRevertPutsItRight() {
		using var play = new Play();
		play.Enter().Do("goto 40 0.85 200\nwait 0.5\n" + Play.Press("ShuttleLever", 55));
		// The lever sends the shuttle from 40,200 to -100,340, and the player at the same x and z
		// rides along.
		Assert.Equal(new[] { -100f, 0f, 340f }, Play.Numbers(play.Show("Shuttle"), "position"));
		Assert.Equal(new[] { -100f, 0.85f, 340f }, Play.Numbers(play.Show("Player"), "position"));
		// After the player leaves, Break plus a click at screen point 480,200 reverts, and the
		// shuttle is back at its start.
		play.Do("goto -95 0.85 345\nwait 4\ngoto 5 0.85 5\nwait 4\nhold Break\nwait 0.1\nfree Break\nclick 480 200\nwait 3");
		Assert.Equal(new[] { 40f, 0f, 200f }, Play.Numbers(play.Show("Shuttle"), "position"));
		// The same click with LeftShift held brings the shuttle back to -100,340.
		play.Do("hold Break\nwait 0.1\nfree Break\nhold LeftShift\nclick 480 200\nwait 3\nfree LeftShift");
		Assert.Equal(new[] { -100f, 0f, 340f }, Play.Numbers(play.Show("Shuttle"), "position"));
		// Pressing the lever at the far end carries the player back to the start.
		play.Do("goto -100 0.85 340\n" + Play.Press("ShuttleLever", 55));
		Assert.Equal(new[] { 40f, 0.85f, 200f }, Play.Numbers(play.Show("Player"), "position"));
	}

	[Fact]
	public void J24_AButtonTakesTheGondolaWithThePlayerToItsLevelAndATriggerCallsIt() {
		using var play = new Play();
		// The player starts 14 units up beside the gondola; button 0 takes the guide and the
		// player down to ground level.
		play.Enter().Do("goto 300 14.85 0\nwait 0.5\n" + Play.Press("GondolaSwButton0", 15));
		Assert.Equal(0f, Play.Numbers(play.Show("GondolaGuide"), "local")[1]);
		Assert.Equal(new[] { 300f, 0.85f, 0f }, Play.Numbers(play.Show("Player"), "position"));
		// Standing at the upper stop for 8 seconds calls the gondola up to 20.
		play.Do("goto 303 20.85 0\nwait 8");
		Assert.Equal(20f, Play.Numbers(play.Show("GondolaGuide"), "local")[1]);
	}

	[Fact]
	public void J25_TheDomeButtonLiftsThePlayerToTheSurface() {
		using var play = new Play();
		play.Enter().Do("goto 10400 -3.3 0\nwait 0.5\n" + Play.Press("Branch1Sw", 6));
		var player = Play.Numbers(play.Show("Player"), "position");
		Assert.Equal(400f, player[0]);
		// The lift back to the surface is checked within a small band around 0.85 rather than
		// exactly.
		Assert.InRange(player[1], 0.84f, 0.87f);
	}

	[Fact]
	public void J26_TheBelvedereLiftRaisesThePlayerClearsTheFogAndLowersAgain() {
		using var play = new Play();
		play.Enter().Do("goto 330 0.85 0\nwait 0.5\n" + Play.Press("ReefBelvedereLever", 12));
		Assert.Equal(3.55f, Play.Numbers(play.Show("Player"), "position")[1]);
		// While raised, the view reaches 750 with thin fog; lowering the lift restores 250 and the
		// denser fog.
		Assert.Contains("far 750 fog 0.0012", play.Show("MainCamera"));
		Assert.Contains("renderer on", play.Show("Offshore"));
		play.Do(Play.Press("ReefBelvedereLever", 12));
		Assert.Equal(0.85f, Play.Numbers(play.Show("Player"), "position")[1]);
		Assert.Contains("far 250 fog 0.014", play.Show("MainCamera"));
	}

	[Fact]
	public void J27_J28_TheBridgeLeversMoveBasculeAndGirdersAndSurviveARestart() {
		using var first = new Play();
		first.Enter().Do("goto 360 0.85 -1\nwait 0.5\n" + Play.Press("Bridge1Lever", 8) + "\ngoto 380 0.85 19\nwait 0.5\n" + Play.Press("Bridge3Lever", 5));
		// Bridge1 lowers to 0 degrees on z, and Bridge3's girders drop to -2.1.
		Assert.Equal(0f, Play.Numbers(first.Show("Bridge1Act"), "euler")[2]);
		Assert.Contains("renderer on", first.Show("Bridge1ShadowDn"));
		Assert.Equal(-2.1f, Play.Numbers(first.Show("Bridge3Girder4"), "local")[1]);
		first.Do("goto 5 0.85 5\nwait 1");
		first.Quit();
		// The second session starts from the first session's prefs, so bridge state is read back
		// after a restart.
		using var second = new Play(first.Prefs);
		second.Enter();
		Assert.Equal(0f, Play.Numbers(second.Show("Bridge1Act"), "euler")[2]);
		Assert.Equal(-2.1f, Play.Numbers(second.Show("Bridge3Girder0"), "local")[1]);
		second.Do("goto 360 0.85 -1\nwait 0.5\n" + Play.Press("Bridge1Lever", 8) + "\ngoto 380 0.85 19\nwait 0.5\n" + Play.Press("Bridge3Lever", 5));
		// Working both levers again raises Bridge1 to 350 degrees on z and returns the girders to
		// 0.
		Assert.Equal(350f, Play.Numbers(second.Show("Bridge1Act"), "euler")[2]);
		Assert.Equal(0f, Play.Numbers(second.Show("Bridge3Girder2"), "local")[1]);
	}

	[Fact]
	public void J28_ARevertWhileTheGirdersMoveLeavesThemAllAsRestored() {
		using var play = new Play();
		// The revert comes straight after the lever click, while the girders are still moving.
		play.Enter().Do("goto 380 0.85 19\nwait 0.5\ndown Bridge3Lever\nup\n" + Play.Revert + "\nwait 4");
		Assert.All(Enumerable.Range(0, 5), i => Assert.Equal(0f, Play.Numbers(play.Show("Bridge3Girder" + i), "local")[1]));
	}

	[Fact]
	public void J29_AWarpFieldPutsThePlayerAtItsLinkAndALinkTriggerShiftsThePlayer() {
		using var play = new Play();
		// After waiting 11 seconds beside the field, stepping in at z -0.1 lands the player 100
		// units further on at 99.9.
		play.Enter().Do("goto 420 0.85 -3\nwait 11\ngoto 420 0.85 -0.1\nwait 1");
		Assert.Equal(new[] { 420f, 0.85f, 99.9f }, Play.Numbers(play.Show("Player"), "position"));
		Assert.Contains("renderer on", play.Show("WarpFieldB/WarpFieldC"));
		// The link trigger at 440,0 moves the player to z 30.
		play.Do("goto 440 0.85 0\nwait 0.2");
		Assert.Equal(new[] { 440f, 0.85f, 30f }, Play.Numbers(play.Show("Player"), "position"));
	}
}
