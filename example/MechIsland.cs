// The scene "MechIsland" as the Unity scene asset would hold it: the player with its camera, the GUI managers, the water,
// and under one environment root ("Island") the record disks and every device, with the children, components and
// field values their scripts look up or read. Ground is at y = 0 (the player's centre 0.85 above it); the README lists
// where each device stands.
using UnityEngine;

static class MechIsland {
	static Transform itsIsland;
	static Transform itsPlayer;
	static Transform itsWater;
	static CameraViewController itsCameraView;

	public static void Build() {
		Core();
		itsIsland = new GameObject("Island").transform;
		RecordDisks();
		Gates();
		Transports();
		Power();
		Scenery();
	}

	// ---- helpers ----
	static GameObject Make(string name, Transform parent, float x, float y, float z) => Assets.Make(name, parent ?? itsIsland, x, y, z);
	static Renderer Paint(GameObject o, string material, bool on = true) {
		var r = o.AddComponent<Renderer>();
		r.material = Assets.Material(material);
		r.enabled = on;
		return r;
	}
	static Collider Solid(GameObject o, float radius = 0.3f) {
		var c = o.AddComponent<Collider>();
		c.radius = radius;
		return c;
	}
	static Collider Trigger(GameObject o, float radius, bool on = true) {
		var c = Solid(o, radius);
		c.isTrigger = true;
		c.enabled = on;
		return c;
	}
	static FieldStatusManager Field(GameObject o, int key, params int[] initialTable) {
		var f = o.AddComponent<FieldStatusManager>();
		f.itsEntryKey = key;
		f.itsAccessKey = 1;
		f.itsInitialTable = initialTable;
		return f;
	}
	static GeneralSwitchController GeneralSwitch(string name, float x, float z, int key) {
		var o = Make(name, null, x, 1.65f, z);
		var s = o.AddComponent<GeneralSwitchController>();
		Field(o, key, 0);
		var knob = Make("GeneralSwitchKnob", Make("GeneralSwitchShaft", o.transform, 0, 0, 0).transform, 0, 0, 0);
		knob.AddComponent<GeneralSwitchSensor>();
		Solid(knob);
		return s;
	}

	// ---- the player, its camera, the GUI managers and the water ----
	static void Core() {
		var screen = new GameObject("ScreenManager").AddComponent<ScreenManager>();
		screen.itsStandardWidth = 960;
		screen.itsStandardHeight = 600;

		var message = new GameObject("PlayerMessage");
		var messages = message.AddComponent<PlayerMessageManager>();
		messages.itsMessageBasePicture = Assets.Picture("MessageBase");
		messages.itsMessageStyle = Assets.Style("Message");
		message.AddComponent<ScreenManagerGui>();

		var menu = new GameObject("GameMenu");
		var menuManager = menu.AddComponent<GameMenuManager>();
		menuManager.itsMenuButtonStyle = Assets.Style("MenuButton");
		menuManager.itsMenuBackPicture = Assets.Picture("MenuBack");
		menu.AddComponent<ScreenManagerGui>();
		Engine.MakePrefab(menu);

		itsWater = new GameObject("WaterPlane").transform;
		Paint(Assets.Make("WaterProDaytimeN", itsWater, 0, 0, 0), "WaterProDaytimeN");
		Paint(Assets.Make("WaterProDaytimeR", itsWater, 0, 0, 0), "WaterProDaytimeR", false);
		var offshore = Paint(new GameObject("Offshore"), "Offshore", false);

		var player = new GameObject("Player") { tag = "Player" };
		itsPlayer = player.transform;
		itsPlayer.position = new Vector3(0, 0.85f, 0);
		var body = player.AddComponent<CharacterController>();
		body.radius = 0.4f;
		var controller = player.AddComponent<GamePlayerController>();
		controller.itsGameMenu = menu;
		controller.itsMaxSpeed = 3;
		controller.itsMaxRotation = 90;
		controller.itsPlayerNameStyle = Assets.Style("PlayerName");
		controller.itsPlayerStatus0Picture = Assets.Picture("PlayerStatus0");
		controller.itsPlayerStatus1Picture = Assets.Picture("PlayerStatus1");
		controller.itsPlayerStatus2Picture = Assets.Picture("PlayerStatus2");
		controller.itsPlayerStatus3Picture = Assets.Picture("PlayerStatus3");
		controller.itsVigorBasePicture = Assets.Picture("VigorBase");
		controller.itsVigorLevelPicture = Assets.Picture("VigorLevel");
		controller.itsVigorAlartSoundClip = Assets.Sound("VigorAlarm");
		controller.itsVigorAlartSoundLevel = 1;
		controller.itsVigorOutSoundClip = Assets.Sound("VigorOut");
		controller.itsVigorOutSoundLevel = 1;
		var guide = player.AddComponent<OperationGuideManager>();
		guide.itsGuidePicture = Assets.Picture("OperationGuide");
		guide.itsGuideStyle = Assets.Style("Guide");
		guide.itsButtonStyle = Assets.Style("GuideButton");
		player.AddComponent<AudioSource>();
		player.AddComponent<ScreenManagerGui>();

		var camera = Assets.Make("MainCamera", itsPlayer, 0, 0.8f, 0);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		itsCameraView = camera.AddComponent<CameraViewController>();
		itsCameraView.itsWaterPlane = itsWater;
		itsCameraView.itsOffshoreRenderer = offshore;
		itsCameraView.itsCompassBasePicture = Assets.Picture("CompassBase");
		itsCameraView.itsCompassNorthPicture = Assets.Picture("CompassNorth");
		itsCameraView.itsCompassAltitudePicture = Assets.Picture("CompassAltitude");
		itsCameraView.itsCompassAltitudeOutPicture = Assets.Picture("CompassAltitudeOut");
		camera.AddComponent<ScreenManagerCamera>();
		Paint(Assets.Make("WaterMaskPlane", camera.transform, 0, 0, 0.3f), "WaterMask", false);
		Paint(Assets.Make("ViewMaskPlane", camera.transform, 0, 0, 0.3f), "ViewMask");

		itsWater.gameObject.AddComponent<WaterPlaneMotor>().itsTarget = itsPlayer;
	}

	// ---- record disks, the damage field and the status table ----
	static void RecordDisks() {
		RecordDisk("RecordDisk1", 1, 5, 0, 5);
		RecordDisk("RecordDisk2", 2, 60, 0, -6);
		RecordDisk("RecordDisk3", 3, -95, 0, 345);
		RecordDisk("RecordDisk4", 4, 500, 0, -10);
		RecordDisk("RecordDiskDup", 1, -5, 0, 5);

		var damage = Make("DamageField", null, -10, 0.85f, -5);
		damage.AddComponent<DamageFieldTrigger>();
		Trigger(damage, 2);

		var table = Make("StatusTable", null, 0, 0, 0).AddComponent<StatusTableManager>();
		table.itsKeyString = "B000000";
		table.itsInitialData = new[] { 0, 45 };
	}

	static void RecordDisk(string name, int id, float x, float y, float z) {
		var disk = Make(name, null, x, y, z);
		var respawn = disk.AddComponent<RespawnController>();
		respawn.itsOccurrenceId = id;
		disk.AddComponent<AudioSource>().clip = Assets.Sound("RecordSound");
		Paint(disk, "RecordDisk");
		var trigger = Make(name + "Trigger", disk.transform, 0, 0.85f, 0);
		trigger.AddComponent<RespawnTrigger>();
		Trigger(trigger, 0.6f);
	}

	static void Gates() {
	}

	static void Transports() {
	}

	static void Power() {
	}

	static void Scenery() {
	}
}
