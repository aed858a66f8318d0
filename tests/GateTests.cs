// Jobs J14-J21: gates and puzzles, played through the example host.
using System.Linq;
using Xunit;

public class GateTests {
	/// <summary>
	/// One press repeated. For example, Presses("X", 3, 2.5f) gives three "down X / up / wait 2.5"
	/// blocks.
	/// </summary>
	static string Presses(string button, int times, float wait) => string.Join("\n", Enumerable.Repeat(Play.Press(button, wait), times));

	[Fact]
	public void J14_TheStatueButtonOpensGateC1OnlyAtItsCombinationAndTheGateClosesBehind() {
		using var play = new Play();
		play.Enter().Do("goto 30 0.85 -4\nwait 0.5\n" + Play.Press("StatueSw", 6));
		// GateC1Door at local y 0 is shut; the combination drops it to -1.95.
		Assert.Equal(0f, Play.Numbers(play.Show("GateC1Door"), "local")[1]);
		play.Do(Presses("StatueSwEye", 3, 2.5f) + "\n" + Play.Press("StatueSwArmRt", 3) + "\n" + Presses("StatueSwArmLt", 5, 3));
		// Three eye presses end at 120 and five left-arm presses at 150, the angles the
		// combination needs.
		Assert.Equal(120f, Play.Numbers(play.Show("StatueEyeShaftR"), "euler")[2]);
		Assert.Equal(150f, Play.Numbers(play.Show("StatueArmShaftL"), "euler")[0]);
		play.Do(Play.Press("StatueSw", 6));
		Assert.Equal(-1.95f, Play.Numbers(play.Show("GateC1Door"), "local")[1]);
		// Walking off and waiting 8 s must shut the gate behind the player.
		play.Do("goto 30 0.85 -10\nwait 8");
		Assert.Equal(0f, Play.Numbers(play.Show("GateC1Door"), "local")[1]);
	}

	[Fact]
	public void J14_TheStatuePartsSurviveADiskAndARestart() {
		using var first = new Play();
		// Two right-arm presses give 60, which the next run must show. (5, 0.85, 5) is where J9
		// records disk No.1.
		first.Enter().Do("goto 30 0.85 -4\nwait 0.5\n" + Presses("StatueSwArmRt", 2, 3) + "\ngoto 5 0.85 5\nwait 1");
		first.Quit();
		using var second = new Play(first.Prefs);
		second.Enter();
		Assert.Equal(60f, Play.Numbers(second.Show("StatueArmShaftR"), "euler")[0]);
	}

	const string GateB2 = "goto 60 0.85 -1.2\nwait 0.5\n";

	[Fact]
	public void J15_PushingTheNewPlayersSwitchesInTurnOpensGateB2AndAPushedOneDealsANewStart() {
		using var play = new Play();
		play.Enter().Do(GateB2 + string.Join("\n", new[] { 0, 2, 1, 3, 4, 5, 6 }.Select(i => Play.Press("GateB2Sw" + i, 2))) + "\nwait 2");
		Assert.Equal(-0.85f, Play.Numbers(play.Show("GateB2Fence"), "local")[1]);
		// Pressing an already pushed switch raises the fence again and releases every switch, so
		// none stays at local z 0.
		play.Do(Play.Press("GateB2Sw3", 4));
		Assert.Equal(0f, Play.Numbers(play.Show("GateB2Fence"), "local")[1]);
		var pushed = Enumerable.Range(0, 7).Count(i => Play.Numbers(play.Show("GateB2Sw" + i), "local")[2] == 0);
		Assert.Equal(0, pushed);
	}

	[Fact]
	public void J15_ASwitchThatDoesNotPointUpCannotBePushed() {
		using var play = new Play();
		play.Enter().Do(GateB2 + Play.Press("GateB2Sw0", 2) + "\n" + Play.Press("GateB2Sw1", 2));
		// At 300 degrees switch 1 does not point up, so its press leaves it out at -0.04.
		Assert.Equal(-0.04f, Play.Numbers(play.Show("GateB2Sw1"), "local")[2]);
		Assert.Equal(300f, Play.Numbers(play.Show("GateB2Sw1"), "euler")[2]);
	}

	[Fact]
	public void J16_TheButtonsTurnTheRingsAndTheLightsAndTurnstileFollowThePositions() {
		using var play = new Play();
		play.Enter().Do("goto 88.8 0.85 0\nwait 1");
		Assert.Contains("PointHome", play.Show("GateGb3Light0"));
		// The turnstile starts at 270. The button turns it to 0, and walking through takes it on
		// to 90.
		Assert.Equal(270f, Play.Numbers(play.Show("GateGb3Gate"), "euler")[1]);
		play.Do(Play.Press("GateGb3Button0", 4.5f));
		Assert.Equal(0f, Play.Numbers(play.Show("GateGb3Ring0"), "euler")[1]);
		Assert.Equal(306f, Play.Numbers(play.Show("GateGb3Ring1"), "euler")[1]);
		Assert.Contains("PointOff", play.Show("GateGb3Light1"));
		Assert.Equal(0f, Play.Numbers(play.Show("GateGb3Gate"), "euler")[1]);
		play.Do("goto 96 0.85 -3\nwait 3");
		Assert.Equal(90f, Play.Numbers(play.Show("GateGb3Gate"), "euler")[1]);
	}

	[Fact]
	public void J17_LockedGatesOpenAsThePlayerComesTheDropSwitchUnlocksThemAndTheFenceLowers() {
		using var play = new Play();
		play.Enter();
		Assert.EndsWith("collider on", play.Show("GateGb6A"));
		play.Do("goto 120 0.85 10\nwait 1.5");
		Assert.EndsWith("collider off", play.Show("GateGb6A"));
		play.Do("goto 120 0.85 8\nwait 0.3\ngoto 120 0.85 10\nwait 0.2");
		Assert.Equal(0.7f, Play.Numbers(play.Show("GateGb6A/GateGb6CloseR"), "local")[0]);
		play.Do("goto 120 0.85 30\nwait 3");
		Assert.EndsWith("collider on", play.Show("GateGb6A"));
		// One press of the drop switch turns off the colliders of both GateGb6A and GateGb6B.
		play.Do("goto 120 0.85 -1\nwait 0.5\n" + Play.Press("GateGb6SwButton", 1));
		Assert.EndsWith("collider off", play.Show("GateGb6A"));
		Assert.EndsWith("collider off", play.Show("GateGb6B"));
		play.Do("goto 132 0.85 10\nwait 3");
		Assert.Equal(-0.98f, Play.Numbers(play.Show("FenceGb6Body"), "local")[1]);
		play.Do("goto 132 0.85 30\nwait 4");
		Assert.Equal(0f, Play.Numbers(play.Show("FenceGb6Body"), "local")[1]);
	}

	[Fact]
	public void J18_TheButtonRaisesThenLowersGateGb7() {
		using var play = new Play();
		play.Enter().Do("goto 148.5 0.85 -1.5\nwait 0.5\n" + Play.Press("GateGb7Button", 5));
		Assert.Equal(1.85f, Play.Numbers(play.Show("GateGb7Guide"), "local")[1]);
		play.Do(Play.Press("GateGb7Button", 3));
		Assert.Equal(0f, Play.Numbers(play.Show("GateGb7Guide"), "local")[1]);
		// A 0.3 s press, then a revert while the guide rises. The later 5 s press must still raise
		// it fully.
		play.Do(Play.Press("GateGb7Button", 0.3f) + "\n" + Play.Revert + "\nwait 3\ngoto 148.5 0.85 -1.5\nwait 0.5\n" + Play.Press("GateGb7Button", 5));
		Assert.Equal(1.85f, Play.Numbers(play.Show("GateGb7Guide"), "local")[1]);
	}

	[Fact]
	public void J19_GateC2OpensWhileThePlayerStandsInItOnlyWhenSwitchedOn() {
		using var play = new Play();
		play.Enter().Do("goto 175 0.85 0\nwait 1.5");
		Assert.Equal(0f, Play.Numbers(play.Show("GateC2Door"), "local")[1]);
		play.Do("goto 170 0.85 -0.5\nwait 0.5\n" + Play.Press("GeneralSwitchC2/GeneralSwitchShaft/GeneralSwitchKnob", 1) + "\ngoto 175 0.85 0\nwait 1.5");
		Assert.Equal(-1.99f, Play.Numbers(play.Show("GateC2Door"), "local")[1]);
		play.Do("goto 175 0.85 10\nwait 3");
		Assert.Equal(0f, Play.Numbers(play.Show("GateC2Door"), "local")[1]);
	}

	/// <summary>
	/// Each space-separated set presses its knobs 0.1 s apart, waits 1 s, then presses TerraceSw
	/// and waits 9 s. For example, "3 4" presses TerraceKnob3 and TerraceKnob4.
	/// </summary>
	static string Terrace(params string[] knobSets) => "goto 190 0.85 -1\nwait 0.5\n" + string.Join("\n", knobSets.Select(set =>
		string.Join("\n", set.Split(' ').Select(k => Play.Press("TerraceKnob" + k, 0.1f))) + "\nwait 1\n" + Play.Press("TerraceSw", 9)));

	[Fact]
	public void J20_FourPatternsInARowPlayTheFountainAndOpenTheTerraceGate() {
		using var play = new Play();
		play.Enter().Do(Terrace("1 2 3 4 5", "3 4", "1 2 4 6", "0 2 6"));
		Assert.Equal(347.5f, Play.Numbers(play.Show("TerraceGate"), "euler")[1]);
		Assert.Contains("particles FountainEmitter6 play", play.Output);
	}

	[Fact]
	public void J20_AWrongPatternResetsTheCount() {
		using var play = new Play();
		// The set "0" breaks the run, so the sets after it must not bring the gate to 347.5.
		play.Enter().Do(Terrace("1 2 3 4 5", "3 4", "0", "0 1 2 4 6", "0 2 6"));
		Assert.Equal(12.5f, Play.Numbers(play.Show("TerraceGate"), "euler")[1]);
	}

	[Fact]
	public void J21_TheTrapDoorAndTheSummitDoorMeetThePlayer() {
		using var play = new Play();
		play.Enter().Do("goto 210 0.85 -1.5\nwait 0.5");
		Assert.Equal(268f, Play.Numbers(play.Show("TrapDoorShaft"), "euler")[0]);
		play.Do("goto 210 0.85 -5\nwait 12");
		Assert.Equal(0f, Play.Numbers(play.Show("TrapDoorShaft"), "euler")[0]);
		play.Do("goto 220 0.85 4\nwait 2");
		Assert.Equal(32f, Play.Numbers(play.Show("SummitDoor"), "euler")[1]);
		play.Do("goto 220 0.85 20\nwait 3");
		Assert.Equal(0f, Play.Numbers(play.Show("SummitDoor"), "euler")[1]);
	}
}
