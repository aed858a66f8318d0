// Jobs J1-J6: the entrance hall, played through the example host.
using System.Linq;
using Xunit;

public class EntranceHallTests {
	/// <summary>
	/// Spans y 440 to 472, so Play.Enter's click at 8 * 35 + 175 = 455 lands inside it.
	/// </summary>
	const string Entry8 = "gui button (224,440,512,32)";

	[Fact]
	public void J1_ChoosingAnEmptyEntryLoadsTheIslandAndKeepsItCurrentAsNameless() {
		using var first = new Play();
		first.Enter();
		first.Next("scene MechIsland");
		var run = first.Quit();
		// The opening sound must play exactly once on the way into the island.
		Assert.Single(run, l => l == "sound OpeningSound");
		using var second = new Play(first.Prefs);
		second.Do("wait 0.5");
		second.Next(Entry8 + " nameless");
		// The second run selects nothing, so a current entry of 8 can only come from the first
		// run's prefs.
		Assert.Equal("8", second.SavedPrefsAfterQuit()["UserPrefs_0_CurrentEntry"]);
	}

	[Fact]
	public void J2_ShiftClickRenamesAndTheNameSurvivesARestart() {
		using var first = new Play();
		first.Do("wait 0.5\nhold LeftShift\nclick 480 455\nwait 0.1\nfree LeftShift\ntype Alice in the island, far too long\nwait 0.1");
		// The 33 typed characters are cut to their first 20.
		first.Next("gui field (240,440,480,30) Alice in the island,");
		first.Do("click 780 455\nwait 0.1");
		first.Next(Entry8 + " Alice in the island,");
		first.Quit();
		using var second = new Play(first.Prefs);
		second.Do("wait 0.5");
		second.Next(Entry8 + " Alice in the island,");
	}

	[Fact]
	public void J3_EmptyingTheNameAsksThenKeepOrDeleteEveryKeyOfThePlayer() {
		using var play = new Play();
		play.Enter().Do("goto 5 0.85 5\nwait 1\nhold Break\nwait 0.1\nfree Break\nclick 480 120\nwait 1");
		play.Next("scene EntranceHall");
		play.Do("hold LeftShift\nclick 480 455\nwait 0.1\nfree LeftShift\ntype \\b\\b\\b\\b\\b\\b\\b\\b\nwait 0.1\nclick 780 455\nwait 0.1");
		// After an emptied name, 780 455 brings up this question. A second 780 keeps the entry and
		// 880 deletes it.
		play.Next("gui label (230,566,500,20) 本当に消去しますか？");
		play.Do("click 780 455\nwait 0.1");
		play.Next(Entry8 + " nameless");
		play.Do("hold LeftShift\nclick 480 455\nwait 0.1\nfree LeftShift\ntype \\b\\b\\b\\b\\b\\b\\b\\b\nwait 0.1\nclick 780 455\nwait 0.1\nclick 880 455\nwait 1");
		var prefs = play.SavedPrefsAfterQuit();
		Assert.DoesNotContain(prefs.Keys, k => k.StartsWith("UserPrefs_8_"));
	}

	[Fact]
	public void J4_HelpPagesForwardBackFirstLastAndReturn() {
		using var play = new Play();
		play.Do("wait 0.5\nclick 890 560\nwait 0.1");
		play.Next("gui label (155,550,60,32) 1 / 3");
		play.Do("click 540 560\nwait 0.1");
		play.Next("gui label (155,550,60,32) 2 / 3");
		play.Do("click 660 560\nwait 0.1");
		play.Next("gui label (155,550,60,32) 3 / 3");
		play.Do("click 420 560\nwait 0.1");
		play.Next("gui label (155,550,60,32) 2 / 3");
		play.Do("click 300 560\nwait 0.1");
		play.Next(l => l.StartsWith("gui label (55,180,850,365) 絡謎島へようこそ。"));
		play.Do("click 780 560\nwait 0.1");
		play.Next("gui button (844,550,96,32) 説明");
	}

	[Fact]
	public void J5_QuitEndsTheProgramAndSavesThePrefs() {
		using var play = new Play();
		play.Do("wait 0.5\nhold LeftShift\nclick 480 455\nwait 0.1\nfree LeftShift\ntype Bob\nwait 0.1\nclick 780 455\nwait 0.1\nclick 60 560\nwait 1");
		play.Next("quit");
		Assert.Equal("Bob", play.SavedPrefs()["UserPrefs_8_EntryName"]);
	}

	[Fact]
	public void J6_AWiderWindowLetterboxesAndButtonsAreHitWhereDrawn() {
		using var play = new Play();
		play.Do("wait 0.5\nscreen 1200 600\nwait 0.3");
		// A 1200-wide window keeps a 960-wide view offset by 120, so the button moves from x 224
		// to 344.
		play.Next("gui button (344,440,512,32)");
		Assert.Contains("rect (0.1,0,0.8,1)", play.Show("HallCamera"));
		play.Do("click 360 455\nwait 1");
		play.Next("scene MechIsland");
	}
}
