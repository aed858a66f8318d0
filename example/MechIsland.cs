// The scene "MechIsland" as the Unity scene asset would hold it: the player with its camera, the GUI managers, the water,
// and under one environment root ("Island") the record disks and every device, with the children, components and
// field values their scripts look up or read. Ground is at y = 0 (the player's centre 0.85 above it); the README lists
// where each device stands.
using UnityEngine;

/// <summary>
/// Build lays the scene out in one fixed order. Core makes the screen manager, the message and menu
/// objects, the water, and the player with its camera, and fills the static fields that later steps
/// hand to devices. Then the Island root is created, and RecordDisks, Gates, Transports, Power and
/// Scenery add their devices through Make, which puts any object given a null parent under
/// itsIsland. Devices are wired by assigning components and transforms to each other's fields as
/// they are built. Gates must run before Power, which finishes a link that Gates leaves in
/// itsGateGb6SwTrigger.
/// </summary>
static class MechIsland {
	/// <summary>
	/// Make substitutes this for a null parent, so it must exist before RecordDisks runs; Core runs
	/// before it is created and so calls Assets.Make and new GameObject directly.
	/// </summary>
	static Transform itsIsland;
	/// <summary>
	/// The player's transform from Core, parent of the camera and handed to the water motor and to
	/// each gate or transport with a player field.
	/// </summary>
	static Transform itsPlayer;
	/// <summary>
	/// Parent of both water surfaces; the camera view, the water motor and the Bridge1 shadow motor
	/// all receive it.
	/// </summary>
	static Transform itsWater;
	/// <summary>
	/// Kept from Core so that Transports can give the reef belvedere the player's camera view.
	/// </summary>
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
	/// <summary>
	/// Each call makes its own named Material, so changing one renderer's material, as the red
	/// ElevatorOutRing and the shifted PowerStationSwBar do, touches no other; on = false builds it
	/// hidden.
	/// </summary>
	static Renderer Paint(GameObject o, string material, bool on = true) {
		var r = o.AddComponent<Renderer>();
		r.material = Assets.Material(material);
		r.enabled = on;
		return r;
	}
	static LineRenderer Line(GameObject o, string material) {
		var r = o.AddComponent<LineRenderer>();
		r.material = Assets.Material(material);
		r.enabled = false;
		return r;
	}
	/// <summary>
	/// Lights made here start disabled; the ShrineLight in Scenery is added without this helper.
	/// </summary>
	static Light Lamp(GameObject o) {
		var l = o.AddComponent<Light>();
		l.enabled = false;
		return l;
	}
	/// <summary>
	/// A non-trigger collider; the 0.3 default is what the general switch knob gets, while buttons
	/// and levers pass smaller radii.
	/// </summary>
	static Collider Solid(GameObject o, float radius = 0.3f) {
		var c = o.AddComponent<Collider>();
		c.radius = radius;
		return c;
	}
	/// <summary>
	/// Solid first, then marked as a trigger; on = false gives a trigger that is built but
	/// disabled, as at GateC2 and both elevator stops.
	/// </summary>
	static Collider Trigger(GameObject o, float radius, bool on = true) {
		var c = Solid(o, radius);
		c.isTrigger = true;
		c.enabled = on;
		return c;
	}
	// A clickable part that its script moves along a local axis: it sits at the origin of a base of its own.
	static GameObject Button(string name, Transform parent, float x, float y, float z, float radius = 0.1f) {
		// Example: Button("StatueSw", null, 30.6f, 1.2f, -3) puts StatueSwBase under Island at
		// (30.6, 1.2, -3) and StatueSw at its origin; the collider and any controller the caller
		// adds go on the inner object, not the base.
		var button = Make(name, Make(name + "Base", parent, x, y, z).transform, 0, 0, 0);
		Solid(button, radius);
		return button;
	}
	/// <summary>
	/// Every FieldStatusManager in the scene comes from here, so all share access key 1; the
	/// trailing values become itsInitialTable in the order given, e.g. Field(b2, 1038, 1, 1, 6, 1,
	/// 3, 3, 2) gives a seven-entry table starting 1, 1, 6.
	/// </summary>
	static FieldStatusManager Field(GameObject o, int key, params int[] initialTable) {
		var f = o.AddComponent<FieldStatusManager>();
		f.itsEntryKey = key;
		f.itsAccessKey = 1;
		f.itsInitialTable = initialTable;
		return f;
	}
	/// <summary>
	/// The switch stands at height 1.65 under Island with a one-entry table {0}; the knob, nested
	/// under the shaft at the switch's origin, gets the sensor and a 0.3 collider, while the
	/// returned controller is on the outer object.
	/// </summary>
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
		// Unlike EntranceHall, the ScreenManager here is on an object of its own rather than on
		// the camera, with the same 960 by 600 standard size.
		var screen = new GameObject("ScreenManager").AddComponent<ScreenManager>();
		screen.itsStandardWidth = 960;
		screen.itsStandardHeight = 600;

		var message = new GameObject("PlayerMessage");
		var messages = message.AddComponent<PlayerMessageManager>();
		messages.itsMessageBasePicture = Assets.Picture("MessageBase");
		messages.itsMessageStyle = Assets.Style("Message");
		message.AddComponent<ScreenManagerGui>();

		// GameMenu goes to Engine.MakePrefab and then to the player controller as itsGameMenu; it
		// is the only object this builder passes to MakePrefab.
		var menu = new GameObject("GameMenu");
		var menuManager = menu.AddComponent<GameMenuManager>();
		menuManager.itsMenuButtonStyle = Assets.Style("MenuButton");
		menuManager.itsMenuBackPicture = Assets.Picture("MenuBack");
		menu.AddComponent<ScreenManagerGui>();
		Engine.MakePrefab(menu);

		// Both water surfaces sit at the WaterPlane origin and only the N one starts shown;
		// Offshore is a separate hidden root object whose renderer the camera view receives.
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

		// A child of the player 0.8 above its centre, so with the player at y 0.85 the camera is
		// at 1.65, the height also given to GateC1, the GateB2 panel and the lighthouse and
		// general switches.
		var camera = Assets.Make("MainCamera", itsPlayer, 0, 0.8f, 0);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().farClipPlane = 250;
		itsCameraView = camera.AddComponent<CameraViewController>();
		itsCameraView.itsWaterPlane = itsWater;
		itsCameraView.itsOffshoreRenderer = offshore;
		itsCameraView.itsCompassBasePicture = Assets.Picture("CompassBase");
		itsCameraView.itsCompassNorthPicture = Assets.Picture("CompassNorth");
		itsCameraView.itsCompassAltitudePicture = Assets.Picture("CompassAltitude");
		itsCameraView.itsCompassAltitudeOutPicture = Assets.Picture("CompassAltitudeOut");
		camera.AddComponent<ScreenManagerCamera>();
		// Both mask planes sit 0.3 along the camera's local z; the water mask starts hidden and
		// the view mask shown.
		Paint(Assets.Make("WaterMaskPlane", camera.transform, 0, 0, 0.3f), "WaterMask", false);
		Paint(Assets.Make("ViewMaskPlane", camera.transform, 0, 0, 0.3f), "ViewMask");

		// The motor goes on the WaterPlane object and targets the player, so this must come after
		// the player is built.
		itsWater.gameObject.AddComponent<WaterPlaneMotor>().itsTarget = itsPlayer;
	}

	// ---- record disks, the damage field and the status table ----
	static void RecordDisks() {
		// Ids 1 to 4 go to the four disks in order, and RecordDiskDup takes id 1 again at (-5, 0,
		// 5), the mirror of RecordDisk1 across x = 0, so two respawn controllers share that id.
		RecordDisk("RecordDisk1", 1, 5, 0, 5);
		RecordDisk("RecordDisk2", 2, 60, 0, -6);
		RecordDisk("RecordDisk3", 3, -95, 0, 345);
		RecordDisk("RecordDisk4", 4, 500, 0, -10);
		RecordDisk("RecordDiskDup", 1, -5, 0, 5);

		// The damage field's centre is at the player's height 0.85, with a radius-2 trigger on the
		// same object as DamageFieldTrigger.
		var damage = Make("DamageField", null, -10, 0.85f, -5);
		damage.AddComponent<DamageFieldTrigger>();
		Trigger(damage, 2);

		var table = Make("StatusTable", null, 0, 0, 0).AddComponent<StatusTableManager>();
		table.itsKeyString = "B000000";
		table.itsInitialData = new[] { 0, 45 };
	}

	/// <summary>
	/// The disk object carries the respawn controller, the RecordSound source and the renderer; its
	/// trigger is a child raised 0.85 to the player's centre, radius 0.6, carrying RespawnTrigger.
	/// </summary>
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

	// ---- gates and puzzles (J14-J21) ----
	static void Gates() {
		// Statue: the four buttons on the console at z = -3, GateC1 beside it
		var statue = Make("Statue", null, 30, 0, 0);
		// The statue's field (key 2025, three zeros) and its four controllers share one object;
		// the shafts are plain children, the eye pair 3 up at ±0.2 in x and the arm pair 2 up at
		// ±0.8.
		Field(statue, 2025, 0, 0, 0);
		var statueController = statue.AddComponent<StatueController>();
		var eye = statue.AddComponent<StatueEyeController>();
		var armRt = statue.AddComponent<StatueArmRtController>();
		var armLt = statue.AddComponent<StatueArmLtController>();
		Make("StatueEyeShaftR", statue.transform, 0.2f, 3, 0);
		Make("StatueEyeShaftL", statue.transform, -0.2f, 3, 0);
		Make("StatueArmShaftR", statue.transform, 0.8f, 2, 0);
		Make("StatueArmShaftL", statue.transform, -0.8f, 2, 0);
		// The door child reaches the gate controller by transform, and the statue controller then
		// receives the gate controller.
		var gateC1 = Make("GateC1", null, 32, 1.65f, -4).AddComponent<GateC1Controller>();
		gateC1.itsDoorTransform = Make("GateC1Door", gateC1.transform, 0, 0, 0).transform;
		statueController.itsGateController = gateC1;
		// Buttons run 0.4 apart along x at height 1.2, left to right eye, left arm, right arm and
		// statue; each button's controller is given the statue-side controller of the same name.
		var swEye = Button("StatueSwEye", null, 29.4f, 1.2f, -3);
		swEye.AddComponent<StatueSwEyeController>().itsStatueEyeController = eye;
		var swArmLt = Button("StatueSwArmLt", null, 29.8f, 1.2f, -3);
		swArmLt.AddComponent<StatueSwArmLtController>().itsStatueArmLtController = armLt;
		var swArmRt = Button("StatueSwArmRt", null, 30.2f, 1.2f, -3);
		swArmRt.AddComponent<StatueSwArmRtController>().itsStatueArmRtController = armRt;
		var sw = Button("StatueSw", null, 30.6f, 1.2f, -3);
		sw.AddComponent<StatueSwController>().itsStatueController = statueController;

		// GateB2: seven hex switches on a panel facing -z, the gate beside it
		var b2 = Make("GateB2", null, 60, 0, 0);
		Field(b2, 1038, 1, 1, 6, 1, 3, 3, 2);
		// The host and the initiator share the GateB2 object with its field; the host receives the
		// gate controller and, once built, the seven switches, each of which points back through
		// itsHost.
		var host = b2.AddComponent<GateB2SwController1>();
		b2.AddComponent<GateB2SwInitiator>();
		var gateB2 = Make("GateB2Gate", null, 62, 0, 0).AddComponent<GateB2Controller>();
		Make("GateB2Fence", gateB2.transform, 0, 0, 0);
		host.itsGateB2Controller = gateB2;
		var panel = Make("GateB2Panel", null, 60, 1.65f, 0).transform;
		// Switch 0 is at the centre, then 1 to 6 go around it from the top (0, 0.3) toward +x;
		// each outer offset lies 0.3 out, since √(0.26² + 0.15²) ≈ 0.30, so outer switches are 60
		// degrees apart.
		var hex = new[] { (0f, 0f), (0f, 0.3f), (0.26f, 0.15f), (0.26f, -0.15f), (0f, -0.3f), (-0.26f, -0.15f), (-0.26f, 0.15f) };
		var switches = new GateB2SwController2[7];
		for (int i = 0; i < 7; i++) {
			// Each switch sits at the origin of its own base, as Button builds, with a 0.12
			// collider, the N material shown, and both N and D materials handed to its controller.
			var o = Make("GateB2Sw" + i, Make("GateB2SwBase" + i, panel, hex[i].Item1, hex[i].Item2, 0).transform, 0, 0, 0);
			switches[i] = o.AddComponent<GateB2SwController2>();
			switches[i].itsHost = host;
			switches[i].itsMaterialN = Assets.Material("GateB2SwN");
			switches[i].itsMaterialD = Assets.Material("GateB2SwD");
			Paint(o, "GateB2SwN");
			Solid(o, 0.12f);
		}
		host.itsElements = switches;
		// right[i] and left[i] are indices into switches: switch 5 gets right neighbours 6, 0, 4
		// and no left ones, and switch 2 gets no right ones.
		int[][] right = { new[] { 1, 2, 3 }, new[] { 2 }, new int[0], new[] { 2 }, new[] { 0, 3 }, new[] { 6, 0, 4 }, new[] { 1, 0 } };
		int[][] left = { new[] { 4, 5, 6 }, new[] { 6, 0 }, new[] { 1, 0, 3 }, new[] { 0, 4 }, new[] { 5 }, new int[0], new[] { 5 } };
		for (int i = 0; i < 7; i++) {
			// ConvertAll keeps the listed order and reads switches[n], so this loop must follow
			// the one that fills all seven slots, or it would copy nulls.
			switches[i].itsNeighborR = System.Array.ConvertAll(right[i], n => switches[n]);
			switches[i].itsNeighborL = System.Array.ConvertAll(left[i], n => switches[n]);
		}

		// GateGb3: three rings with lights and three buttons (pushed from the -x side), the turnstile beyond
		var gb3 = Make("GateGb3Sw", null, 90, 1.2f, 0);
		// Key 1044 with three zeros; ring, light and button i are built together below, and ring
		// and button are told their index.
		Field(gb3, 1044, 0, 0, 0);
		var gb3Controller = gb3.AddComponent<GateGb3SwController>();
		gb3Controller.itsGateController = Make("GateGb3Gate", null, 95, 0, 0).AddComponent<GateGb3Controller>();
		// Materials in the order Off, Half, Home; every light starts painted PointOff.
		gb3Controller.itsPointMaterial = new[] { Assets.Material("PointOff"), Assets.Material("PointHalf"), Assets.Material("PointHome") };
		gb3Controller.itsRings = new GateGb3SwControllerR[3];
		gb3Controller.itsPointRenderers = new Renderer[3];
		gb3Controller.itsButtons = new GateGb3SwControllerB[3];
		for (int i = 0; i < 3; i++) {
			var ring = gb3Controller.itsRings[i] = Make("GateGb3Ring" + i, gb3.transform, 0, 0.5f, 0).AddComponent<GateGb3SwControllerR>();
			ring.itsRingIndex = i;
			// Lights and buttons are spread 0.3 × (i − 1) along z, giving -0.3, 0 and 0.3, while
			// all three rings share the spot 0.5 above GateGb3Sw.
			gb3Controller.itsPointRenderers[i] = Paint(Make("GateGb3Light" + i, gb3.transform, 0, 0.8f, 0.3f * (i - 1)), "PointOff");
			var button = Button("GateGb3Button" + i, gb3.transform, 0, 0, 0.3f * (i - 1));
			(gb3Controller.itsButtons[i] = button.AddComponent<GateGb3SwControllerB>()).itsButtonIndex = i;
		}

		// GateGb6: the drop switch under its lid and under the chandelier (Power), two gates and the fence
		var drop = Button("GateGb6SwButton", null, 120, 1.2f, 0, 0.3f);
		// The drop switch is a radius-0.3 Button whose field (key 1059) and controller go on the
		// inner object; its controller holds the two gates that GateGb6 builds at z 12 and 24.
		Field(drop, 1059, 0);
		var dropController = drop.AddComponent<GateGb6SwButtonController>();
		dropController.itsGateControllers = new[] { GateGb6("GateGb6A", 120, 12), GateGb6("GateGb6B", 120, 24) };
		var lid = Make("GateGb6Sw", null, 120, 0.5f, 0);
		lid.AddComponent<GateGb6SwController>();
		Make("GateGb6SwLid", Make("GateGb6SwShaft", lid.transform, 0, 0, 0).transform, 0, 0, 0);
		// The lid's radius-2 trigger, 0.35 above the lid, is kept in itsGateGb6SwTrigger because
		// the chandelier it needs is made later, in Power.
		var lidTrigger = Make("TriggerSphere", lid.transform, 0, 0.35f, 0);
		itsGateGb6SwTrigger = lidTrigger.AddComponent<GateGb6SwTrigger>();
		Trigger(lidTrigger, 2);
		var fence = Make("FenceGb6", null, 132, 0, 12);
		var fenceController = fence.AddComponent<FenceGb6Controller>();
		Make("FenceGb6Body", Make("FenceGb6Guide", fence.transform, 0, 0, 0).transform, 0, 0, 0);
		// The fence trigger stands 2 in -z from the fence at the player's height, radius 1.5,
		// owned by the fence controller.
		var fenceTrigger = Make("FenceGb6Trigger", null, 132, 0.85f, 10);
		fenceTrigger.AddComponent<FenceGb6Trigger>().itsOwner = fenceController;
		Trigger(fenceTrigger, 1.5f);

		// GateGb7: the button on its post raises and lowers the gate
		var gb7 = Make("GateGb7", null, 150, 0, 0);
		// The button nests post, base, button; with Island at the origin it ends at (148.5, 1.2,
		// -0.5), from 150 − 1.5, 0 + 1.2 and 0 − 0.5.
		Field(gb7, 1065, 0);
		gb7.AddComponent<GateGb7Controller>();
		Make("GateGb7Guide", gb7.transform, 0, 0, 0);
		var gb7Button = Make("GateGb7Button", Make("GateGb7ButtonBase", Make("GateGb7Post", gb7.transform, -1.5f, 0, -0.5f).transform, 0, 1.2f, 0).transform, 0, 0, 0);
		gb7Button.AddComponent<GateGb7ButtonController>();
		Solid(gb7Button, 0.1f);

		// GateC2: the general switch powers the door, which opens while the player stands in it
		var gateC2 = Make("GateC2", null, 175, 0.85f, 0);
		var gateC2Controller = gateC2.AddComponent<GateC2Controller>();
		Trigger(gateC2, 1.5f, false);
		Make("GateC2Door", Make("GateC2Guide", gateC2.transform, 0, 0, 0).transform, 0, 0, 0);
		// GeneralSwitch places it at (170, 1.65, 0), five short of the gate in x, with key 1071;
		// the door trigger above starts disabled.
		gateC2Controller.itsSwitch = GeneralSwitch("GeneralSwitchC2", 170, 0, 1071);
		gateC2Controller.itsPlayerTransform = itsPlayer;

		// Terrace: seven knobs and the button on the panel (played from its -z side), the fountain and the gate
		var terrace = Make("TerracePanel", null, 190, 0, 0).transform;
		// Button's base-and-origin pattern, built without the helper, at height 1.2 on the panel.
		var terraceButton = Make("TerraceSw", Make("TerraceSwBase", terrace, 0, 1.2f, 0).transform, 0, 0, 0);
		var terraceController = terraceButton.AddComponent<TerraceSwController>();
		Solid(terraceButton, 0.1f);
		var fountain = Make("Fountain", null, 195, 0, 5).AddComponent<FountainController>();
		// itsEmitter and, below, itsKnobTransform are written by index without being allocated
		// here, so both components must already hold arrays of at least seven; emitters sit at
		// local x -3 to 3, one apart.
		for (int i = 0; i < 7; i++) fountain.itsEmitter[i] = Make("FountainEmitter" + i, fountain.transform, i - 3, 0, 0).AddComponent<ParticleSystem>();
		terraceController.itsFountainController = fountain;
		var terraceGate = Make("TerraceGate", null, 200, 0, 0);
		terraceGate.transform.localEulerAngles = new Vector3(0, 12.5f, 0);
		terraceController.itsGateController = terraceGate.AddComponent<TerraceGateController>();
		for (int i = 0; i < 7; i++) {
			// Knobs run 0.1 apart from x -0.3 to 0.3 at height 1.3; each knob's trigger stores
			// index i, the same slot its transform takes in itsKnobTransform.
			var knob = Make("TerraceKnob" + i, terrace, 0.1f * (i - 3), 1.3f, 0);
			var knobTrigger = knob.AddComponent<TerraceSwTrigger>();
			knobTrigger.itsOwner = terraceController;
			knobTrigger.itsIndex = i;
			Solid(knob, 0.05f);
			terraceController.itsKnobTransform[i] = knob.transform;
		}

		// Doors that meet the player
		var trapDoor = Make("TrapDoor", null, 210, 0, 0).AddComponent<TrapDoorController>();
		// The trap door trigger is 1.5 in -z from the door at the player's height, radius 1;
		// SummitDoor gets only its controller.
		Make("TrapDoorShaft", trapDoor.transform, 0, 0, 0);
		var trapTrigger = Make("TrapDoorTrigger", null, 210, 0.85f, -1.5f);
		trapTrigger.AddComponent<TrapDoorTrigger>().itsOwner = trapDoor;
		Trigger(trapTrigger, 1);
		Make("SummitDoor", null, 220, 0, 0).AddComponent<SummitDoorController>();
	}

	/// <summary>
	/// Written in Gates and read in Power, because the lid trigger and the chandelier are built in
	/// different steps.
	/// </summary>
	static GateGb6SwTrigger itsGateGb6SwTrigger;

	/// <summary>
	/// Each gate stands at y 1 with a radius-1 solid collider and two door halves at its origin;
	/// its trigger sits 2 back on local z and 0.15 down, at y 0.85, the player's centre height.
	/// </summary>
	static GateGb6Controller GateGb6(string name, float x, float z) {
		var gate = Make(name, null, x, 1, z);
		var controller = gate.AddComponent<GateGb6Controller>();
		Solid(gate, 1);
		Paint(Make("GateGb6CloseR", gate.transform, 0, 0, 0), "GateGb6Door");
		Paint(Make("GateGb6CloseL", gate.transform, 0, 0, 0), "GateGb6Door");
		var trigger = Make("TriggerSphere", gate.transform, 0, -0.15f, -2);
		trigger.AddComponent<GateGb6Trigger>();
		Trigger(trigger, 1.5f);
		return controller;
	}

	// ---- transports (J22-J29) ----
	static void Transports() {
		// Elevator: the general switch, the upper stop (ElevatorOut) and the lower stop 10000 m east and 6 m down (ElevatorIn)
		var elevatorOut = Make("ElevatorOut", null, 240, 0, 0);
		// The upper stop's trigger is at the player's height, and only its ring is tinted red,
		// which Paint's per-call material allows.
		ElevatorTrigger(elevatorOut, 0.85f);
		Paint(Make("ElevatorOutFloor", elevatorOut.transform, 0, 0, 0), "ElevatorFloor");
		Paint(Make("ElevatorOutRing", elevatorOut.transform, 0, 0.05f, 0), "ElevatorRing").material.color = new Color(1, 0, 0);
		// The lower stop is 10000 further east and its trigger at -5.15 is 6 below the upper one's
		// 0.85; the elevator controller lives here and reaches the upper stop through
		// itsElevatorOut, with its general switch at (236, 1.65, 0).
		var elevatorIn = Make("ElevatorIn", null, 10240, 0, 0);
		ElevatorTrigger(elevatorIn, -5.15f);
		Make("ElevatorInFloor", elevatorIn.transform, 0, 0, 0);
		var elevator = elevatorIn.AddComponent<ElevatorController>();
		elevator.itsElevatorOut = elevatorOut.transform;
		elevator.itsSwitch = GeneralSwitch("GeneralSwitchElevator", 236, 0, 1086);
		elevator.itsPlayerTransform = itsPlayer;

		// Shuttle: the lever inside sends it 140 m along (-x, +z) and back
		var shuttle = Make("Shuttle", null, 40, 0, 200).AddComponent<ShuttleController>();
		// The door is a child 1 along local z; the lever is 0.2 above a shaft at (0.5, 1.2, 0.5)
		// inside the shuttle, and the shuttle holds the lever's switch component.
		shuttle.itsDoor = Make("ShuttleDoor", shuttle.transform, 0, 0, 1).transform;
		var lever = Make("ShuttleLever", Make("ShuttleLeverShaft", shuttle.transform, 0.5f, 1.2f, 0.5f).transform, 0, 0.2f, 0);
		shuttle.itsSwitch = lever.AddComponent<ShuttleSwController>();
		Solid(lever, 0.1f);
		shuttle.itsPlayer = itsPlayer;

		// Gondola: three levels (0, 14 and 20 m), the switch and its buttons inside, a call trigger at each level
		var gondola = Make("Gondola", null, 300, 0, 0).AddComponent<GondolaController>();
		// GondolaGuide is raised 14, the middle level; the switch is 1.65 up on the shaft, and its
		// three buttons sit at -0.1, 0 and 0.1 on it, each with a 0.05 collider.
		gondola.itsPlayerTransform = itsPlayer;
		var gondolaShaft = Make("GondolaShaft", Make("GondolaGuide", gondola.transform, 0, 14, 0).transform, 0, 0, 0).transform;
		var gondolaSwitch = Make("GondolaSw", gondolaShaft, 0, 1.65f, 0.2f).AddComponent<GondolaSwController>();
		gondolaSwitch.itsGondola = gondola;
		gondolaSwitch.itsButtons = new GondolaSwButtonController[3];
		for (int i = 0; i < 3; i++) {
			var button = Make("GondolaSwButton" + i, gondolaSwitch.transform, 0.1f * (i - 1), 0, 0);
			gondolaSwitch.itsButtons[i] = button.AddComponent<GondolaSwButtonController>();
			Solid(button, 0.05f);
		}
		// Call triggers stand at x 303 and heights 0.85, 14.85 and 20.85, the player's centre at
		// each level, and itsId is the index into levels.
		int[] levels = { 0, 14, 20 };
		for (int i = 0; i < 3; i++) {
			var call = Make("GondolaTrigger" + i, null, 303, levels[i] + 0.85f, 0);
			var trigger = call.AddComponent<GondolaTrigger>();
			trigger.itsGondola = gondola;
			trigger.itsId = i;
			Trigger(call, 1);
		}

		// Dome lift: underground (x + 10000), its button raises the player to the surface
		var dome = Make("Dome", null, 10400, -4.15f, 0).AddComponent<DomeController>();
		// Branch1Sw at (10400, -2.5, 0.6) stands 1.65 above the dome's origin at y -4.15, and its
		// controller is linked to the dome.
		dome.itsLiftTransform = Make("DomeLift", dome.transform, 0, 0, 0).transform;
		dome.itsPlayerTransform = itsPlayer;
		Button("Branch1Sw", null, 10400, -2.5f, 0.6f).AddComponent<Branch1SwController>().itsDomeController = dome;

		// Reef belvedere: the lever rides on the lift
		var belvedere = Make("ReefBelvedere", null, 330, 0, 0).AddComponent<ReefBelvedereController>();
		// The lever's shaft is a child of the lift, 1.2 up and 0.8 along z, so it moves with the
		// lift; the door is 1 along -z.
		belvedere.itsLiftTransform = Make("ReefBelvedereLift", belvedere.transform, 0, 0, 0).transform;
		belvedere.itsDoorTransform = Make("ReefBelvedereDoor", belvedere.transform, 0, 0, -1).transform;
		belvedere.itsPlayerTransform = itsPlayer;
		belvedere.itsCameraViewController = itsCameraView;
		var belvedereLever = Make("ReefBelvedereLever", Make("ReefBelvedereLeverShaft", belvedere.itsLiftTransform, 0, 1.2f, 0.8f).transform, 0, 0, 0);
		belvedereLever.AddComponent<ReefBelvedereSwController>().itsBelvedereController = belvedere;
		Solid(belvedereLever, 0.1f);

		// Bridge1: the lever (head, base, shaft, lever) closes and opens the bascule; the shadow follows
		var bridge1 = Make("Bridge1", null, 365, 0, 0).AddComponent<Bridge1Controller>();
		// The lever nests four deep: head at (360, 1.2, 0), base, shaft, then the lever 0.2 up;
		// its field (key 2046) and controller sit on the innermost object.
		var bascule = Make("Bridge1Act", bridge1.transform, 0, 0, 0).transform;
		var bridge1Lever = Make("Bridge1Lever", Make("Bridge1LeverShaft", Make("Bridge1LeverBase", Make("Bridge1LeverHead", null, 360, 1.2f, 0).transform, 0, 0, 0).transform, 0, 0, 0).transform, 0, 0.2f, 0);
		Field(bridge1Lever, 2046, 0);
		bridge1Lever.AddComponent<Bridge1SwController>().itsBridge1Controller = bridge1;
		Solid(bridge1Lever, 0.1f);
		var shadow = Make("Bridge1Shadow", null, 365, 0, 0);
		var shadowMotor = shadow.AddComponent<Bridge1ShadowMotor>();
		// Both shadow halves use the material name Bridge1Shadow but separate Material objects.
		shadowMotor.itsWaterPlaneTransform = itsWater;
		shadowMotor.itsBridge1ActTransform = bascule;
		Paint(Make("Bridge1ShadowDn", shadow.transform, 0, 0, 0), "Bridge1Shadow");
		Paint(Make("Bridge1ShadowUp", shadow.transform, 0, 0, 0), "Bridge1Shadow");

		// Bridge3: the lever lowers and raises the five girders
		var bridge3 = Make("Bridge3", null, 385, 0, 20).AddComponent<Bridge3Controller>();
		// Girders go at local x 0, 2, 4, 6 and 8, world x 385 to 393; the lever, 0.2 above its
		// shaft at (380, 1.2, 20), carries field key 3015.
		bridge3.itsGirderController = new Bridge3GirderController[5];
		for (int i = 0; i < 5; i++) bridge3.itsGirderController[i] = Make("Bridge3Girder" + i, bridge3.transform, 2 * i, 0, 0).AddComponent<Bridge3GirderController>();
		var bridge3Lever = Make("Bridge3Lever", Make("Bridge3LeverShaft", null, 380, 1.2f, 20).transform, 0, 0.2f, 0);
		Field(bridge3Lever, 3015, 0);
		bridge3Lever.AddComponent<Bridge3SwController>().itsBridge3Controller = bridge3;
		Solid(bridge3Lever, 0.1f);

		// Warp fields (a linked pair, at the player's height) and a link trigger
		var warpA = WarpField("WarpFieldA", 420, 0);
		// The fields are 100 apart in z at y 0.85, and each gets the other as itsWarpLink, so both
		// must exist before linking.
		var warpB = WarpField("WarpFieldB", 420, 100);
		warpA.itsWarpLink = warpB;
		warpB.itsWarpLink = warpA;
		var link = Make("LinkTrigger", null, 440, 0.85f, 0);
		link.AddComponent<LinkTrigger>().itsWarpDirection = new Vector3(0, 0, 30);
		Trigger(link, 1);
	}

	/// <summary>
	/// Both stops get a disabled 3.5-radius trigger named TriggerSphere, the name the GateGb6
	/// triggers also carry.
	/// </summary>
	static void ElevatorTrigger(GameObject stop, float height) {
		var trigger = Make("TriggerSphere", stop.transform, 0, height, 0);
		trigger.AddComponent<ElevatorTrigger>();
		Trigger(trigger, 3.5f, false);
	}

	/// <summary>
	/// The three parts are hidden and share the WarpField material name; the controller is added
	/// last and returned.
	/// </summary>
	static WarpFieldController WarpField(string name, float x, float z) {
		var field = Make(name, null, x, 0.85f, z);
		foreach (var part in new[] { "WarpFieldC", "WarpFieldL", "WarpFieldR" }) Paint(Make(part, field.transform, 0, 0, 0), "WarpField", false);
		return field.AddComponent<WarpFieldController>();
	}

	// ---- power station, chandelier, lighthouse, pointer, global timer (J30-J33) ----
	static void Power() {
		// The chandelier hangs over the GateGb6 drop switch, resting in its pit (y = -2) until lifted to 10
		var chandelier = Make("Chandelier", null, 120, -2, 0);
		// The chandelier starts straight over the drop switch; ChandelierPole ends 3 above it, at
		// y 1, and its probe names the chandelier as host.
		var chandelierController = chandelier.AddComponent<ChandelierController>();
		chandelier.AddComponent<ChandelierMotor>();
		var pole = Make("ChandelierPole", Make("ChandelierLink", chandelier.transform, 0, 3, 0).transform, 0, 0, 0);
		pole.AddComponent<PowerStationTerminalProbe>().itsHostObject = chandelier;
		var light = Make("ChandelierLight", chandelier.transform, 0, 0, 0);
		light.AddComponent<ChandelierLightController>();
		Paint(light, "ChandelierLight");
		// The shadow lies at y 0.01, hidden, and its motor targets the chandelier.
		var shadow = Make("ChandelierShadow", null, 120, 0.01f, 0);
		shadow.AddComponent<ChandelierShadowMotor>().itsTarget = chandelier.transform;
		Paint(shadow, "ChandelierShadow", false);
		var access = Make("ChandelierAccess", null, 112, 0, -10);
		access.AddComponent<ChandelierAccessController>();
		Make("ChandelierAccessConsole", access.transform, 0, -1, 0);
		// Completes the link begun in Gates; until this line the lid trigger's itsChandelier keeps
		// its default.
		itsGateGb6SwTrigger.itsChandelier = chandelier.transform;

		// The power station: its pole, head and beam, its switch (PowerStationSw) and the chandelier's (ChandelierSw)
		var station = Make("PowerStation", null, 500, 0, 0);
		station.AddComponent<PowerStationController>();
		var status = station.AddComponent<PowerStationStatusManager>();
		Field(station, 2031, 0, 0);
		// The head is 12 up the pole; the beam's terminal is ChandelierPole and its single beam
		// point is at (300, 30, 0) under Island.
		var head = Make("PowerStationHead", Make("PowerStationPole", station.transform, 0, 0, 0).transform, 0, 12, 0);
		var beam = head.AddComponent<PowerStationBeamController>();
		beam.itsHostObject = station;
		beam.itsTerminal = pole.transform;
		beam.itsBeamPoints = new[] { Make("PowerStationBeamPoint", null, 300, 30, 0).transform };
		Line(Make("PowerStationBeam", head.transform, 0, 0, 0), "PowerStationBeam");
		// Two switches in this order: the station's at (495, 1, 0) hosting the station, and the
		// chandelier's at (132, 1, -10) hosting the chandelier.
		status.itsSwitch = new[] { PowerSwitch("PowerStationSw", 495, 0, station), PowerSwitch("ChandelierSw", 132, -10, chandelier) };
		status.itsTerminalController = chandelierController;

		// The lighthouse (its switch turns from 180 to the top, 0) and the pointer that it aims at
		var pointer = Make("Pointer", null, 620, 0, 0);
		// Key 1023 with two zeros; the ring 1 up shows PointerRing, and PointerRingAimed is handed
		// over as the other material.
		Field(pointer, 1023, 0, 0);
		var pointerController = pointer.AddComponent<PointerController>();
		pointerController.itsRingRenderer = Paint(Make("PointerRing", pointer.transform, 0, 1, 0), "PointerRing");
		pointerController.itsAltMaterial = Assets.Material("PointerRingAimed");
		var pointerSwitch = Make("PointerSw", Make("PointerSwBase", null, 615, 1.2f, 0).transform, 0, 0, 0);
		pointerController.itsSwitch = pointerSwitch.AddComponent<PointerSwController>();
		Solid(pointerSwitch, 0.1f);

		var lighthouse = Make("Lighthouse", null, 600, 20, 0);
		// The beam group holds the spotlight, the beam line and the flare link; both lights start
		// disabled through Lamp.
		var lighthouseController = lighthouse.AddComponent<LighthouseController>();
		lighthouseController.itsLampOffMaterial = Assets.Material("LampOff");
		lighthouseController.itsLampOnMaterial = Assets.Material("LampOn");
		lighthouseController.itsPointerController = pointerController;
		var lighthouseBeam = Make("LighthouseBeam", lighthouse.transform, 0, 0, 0).transform;
		Lamp(Make("LighthouseSpotlight", lighthouseBeam, 0, 0, 0));
		Line(Make("LighthouseBeam0", lighthouseBeam, 0, 0, 0), "LighthouseBeam");
		var flareLink = Make("LighthouseFlareLink", lighthouseBeam, 0, 0, 0);
		flareLink.AddComponent<LighthouseFlareController>();
		Paint(Make("LighthouseFlare", flareLink.transform, 0, 0, 0), "LighthouseFlare", false);
		var lamp = Make("LighthouseLamp", lighthouse.transform, 0, 0, 0);
		Paint(lamp, "LampOff");
		Lamp(Make("LighthousePointlight", lamp.transform, 0, 0, 0));
		var lighthouseSwitch = Make("LighthouseSw", null, 590, 1.65f, 0);
		// Key 1017 with one entry, 180; the switch stands at 1.65 with a 0.2 collider and its own
		// renderer.
		Field(lighthouseSwitch, 1017, 180);
		lighthouseSwitch.AddComponent<LighthouseSwController>().itsLighthouseController = lighthouseController;
		Solid(lighthouseSwitch, 0.2f);
		Paint(lighthouseSwitch, "LighthouseSw");

		// The global timer: ten base-5 bars and the dial
		var timer = Make("GlobalTimer", null, 650, 0, 0);
		Field(timer, 2019, 0);
		var timerController = timer.AddComponent<GlobalTimerController>();
		timerController.itsDialTransform = Make("GlobalTimerDial", timer.transform, 0, 1.5f, 0).transform;
		timerController.itsTimerBarMotor = new GlobalTimerBarMotor[10];
		// Bars are built from 9 down to 0 so that bar i + 1 already exists when bar i takes it as
		// itsNextBar; bar 9 gets null and ends the chain. Built upward, each read would find an
		// empty slot. Bar x is 0.1 × i − 0.45, from -0.45 to 0.45.
		for (int i = 9; i >= 0; i--) {
			var bar = timerController.itsTimerBarMotor[i] = Make("GlobalTimerBar" + i, timer.transform, 0.1f * i - 0.45f, 0, 0).AddComponent<GlobalTimerBarMotor>();
			bar.itsNextBar = i < 9 ? timerController.itsTimerBarMotor[i + 1] : null;
		}
	}

	/// <summary>
	/// The switch stands at y 1; its bar 0.3 up has a material named after the switch plus Bar with
	/// texture offset 0.5 in u, and ten buttons run 0.1 apart from x -0.45 to 0.45.
	/// </summary>
	static PowerStationSwController PowerSwitch(string name, float x, float z, GameObject hostObject) {
		var o = Make(name, null, x, 1, z);
		var sw = o.AddComponent<PowerStationSwController>();
		sw.itsHostObject = hostObject;
		Paint(Make("PowerStationSwBar", o.transform, 0, 0.3f, 0), name + "Bar").material.mainTextureOffset = new Vector2(0.5f, 0);
		sw.itsButtons = new PowerStationSwButtonController[10];
		for (int i = 0; i < 10; i++) {
			var button = Make(name + "Button" + i, o.transform, 0.1f * i - 0.45f, 0, 0);
			sw.itsButtons[i] = button.AddComponent<PowerStationSwButtonController>();
			Solid(button, 0.05f);
		}
		return sw;
	}

	// ---- scenery that follows the player (J34) ----
	static void Scenery() {
		var monument = Make("Monument", null, 700, 0, 0).AddComponent<MonumentController>();
		monument.itsMessageMaterial = new[] { Assets.Material("MonumentMessage0"), Assets.Material("MonumentMessage1") };
		Paint(Make("MonumentPlane", monument.transform, 0, 1.5f, 0), "MonumentMessage0");
		var placard = Make("Placard", null, 710, 0, 0);
		placard.AddComponent<PlacardController>();
		Paint(Make("PlacardPlane", placard.transform, 0, 1.5f, 0), "PlacardPlane");
		var seabed = Make("SeabedPlane", null, 0, -10, 0);
		seabed.AddComponent<SeabedPlaneController>();
		Paint(seabed, "Seabed");
		// Untagged, so Camera.main still finds the player's MainCamera.
		var sky = Make("SkyCamera", null, 0, 100, 0);
		sky.AddComponent<Camera>();
		sky.AddComponent<SkyCameraController>();
		Make("Talisman", null, 720, 1, 0).AddComponent<TalismanController>();
		var shrine = Make("ShrineLight", null, 730, 2, 0);
		shrine.AddComponent<Light>();
		shrine.AddComponent<ShrineLightController>();
		// Two DummyObjects at (-20, 0, 0) and (-20, 0, 2), each with a DummyObjectCleaner.
		for (int i = 0; i < 2; i++) Make("DummyObject" + i, null, -20, 0, 2 * i).AddComponent<DummyObjectCleaner>();
	}
}
