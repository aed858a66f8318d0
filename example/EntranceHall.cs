// The scene "EntranceHall" as the Unity scene asset would hold it: the camera with the screen managers and the hall
// with the player-selection manager.
using UnityEngine;

/// <summary>
/// Build makes two root objects that hold no references to each other. The first is a camera tagged
/// MainCamera, whose ScreenManager gets a standard size of 960 by 600. The second is the hall,
/// whose EntranceHallManager is filled field by field. Only the three help texts and the version
/// text come from disk, read through Assets.Text in Help1 to Help3 order as Build runs, so a
/// missing file throws and stops Build there. The sound, styles and pictures are named blanks.
/// </summary>
static class EntranceHall {
	public static void Build() {
		var camera = new GameObject("HallCamera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		var screen = camera.AddComponent<ScreenManager>();
		screen.itsStandardWidth = 960;
		screen.itsStandardHeight = 600;
		camera.AddComponent<ScreenManagerCamera>();

		var hall = new GameObject("EntranceHall");
		var manager = hall.AddComponent<EntranceHallManager>();
		hall.AddComponent<UserPrefsManager>();
		hall.AddComponent<AudioSource>();
		hall.AddComponent<ScreenManagerGui>();
		manager.itsHelpTexts = new[] { Assets.Text("Help1.txt"), Assets.Text("Help2.txt"), Assets.Text("Help3.txt") };
		manager.itsVersionTextData = Assets.Text("Version.txt");
		manager.itsOpeningSoundClip = Assets.Sound("OpeningSound");
		manager.itsOpeningSoundVolume = 1;
		manager.itsPlayerButtonStyle = Assets.Style("PlayerButton");
		manager.itsDimStyle = Assets.Style("Dim");
		manager.itsEditingStyle = Assets.Style("Editing");
		manager.itsMessageStyle = Assets.Style("Message");
		manager.itsInformStyle = Assets.Style("Inform");
		manager.itsVersionStyle = Assets.Style("Version");
		manager.itsHelpStyle = Assets.Style("Help");
		manager.itsPageStyleL = Assets.Style("PageL");
		manager.itsPageStyleR = Assets.Style("PageR");
		manager.itsButtonStyle = Assets.Style("Button");
		manager.itsBlankPlayerPicture = Assets.Picture("BlankPlayer");
		manager.itsBlankButtonPicture = Assets.Picture("BlankButton");
		manager.itsEditFieldPicture = Assets.Picture("EditField");
	}
}
