// The example program does the engine's part: it builds the two scenes as the editor would, turns
// typed commands into input and runs frames. Run it as `dotnet run --project example [-- hard]`.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GameJolt.API.Core;

public static class Game {

	public const string Help = "commands: click, rclick, key up|down|left|right|1, mouse Y (0 to 1), wait N, press NAME (a menu button of loadLvl1), signin NAME";
	/// <summary>
	/// The names of public parameterless methods of loadLvl1 that the press command calls by
	/// reflection. A name that is not in this list gives the help line and is never looked up.
	/// </summary>
	static readonly string[] buttons = { "ResetGame", "LoadLevel", "BackToMenu", "ShowLeaderboards", "ShowLogin", "soundSwitch", "DisableSound", "EnableSound", "ExitGame" };
	/// <summary>
	/// A word's index is cast straight to KeyCode, so this order must match the enum: up, down,
	/// right, left, then 1. For example, "left" is index 3, which is LeftArrow.
	/// </summary>
	static readonly string[] keyNames = { "up", "down", "right", "left", "1" };

	/// <summary>
	/// Level sets these, so Screen and the tests can reach scene 1. After another scene loads, they
	/// still point at the last level's objects.
	/// </summary>
	public static bool hardMode;
	public static Rotate dial;
	public static PunchingScript fist;
	public static ScoreScript score;

	static void Main(string[] args) {
		Start(args.Contains("hard"));
		Console.WriteLine(Help);
		Console.WriteLine(Screen());
		string line;
		// Stops at the end of input, or once a frame has called Application.Quit.
		while (!Application.hasQuit && (line = Console.ReadLine()) != null) {
			Console.WriteLine(Run(line));
		}
	}

	/// <summary>Registers the two scenes, as Unity's build settings list them, and loads the menu.</summary>
	public static void Start(bool hard) {
		// Makes the F1 and F2 formats, and the volume joined as text, use a dot on every machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		hardMode = hard;
		Engine.Reset();
		// Dropping the singletons forgets the signed-in user and the stored scores; the next
		// access makes fresh ones.
		MonoSingleton<GameJolt.API.Manager>.Instance = null;
		MonoSingleton<GameJolt.UI.Manager>.Instance = null;
		Engine.Scenes[0] = Menu;
		Engine.Scenes[1] = Level;
		// The menu is built at once, before any frame runs.
		Engine.Load(0);
	}

	/// <summary>Runs one command and returns what the screen shows after it, or the help line.</summary>
	public static string Run(string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// word is set only when there are exactly two words. So "click 2" fails the click branch,
		// and "wait" on its own fails to parse.
		string command = words.Length > 0 ? words[0] : "", word = words.Length == 2 ? words[1] : null;
		int frames;
		float height;
		if (words.Length == 1 && (command == "click" || command == "rclick")) {
			Input.PressMouseButton(command == "click" ? 0 : 1);
			Engine.Frame();
		} else if (command == "key" && keyNames.Contains(word)) {
			var key = (KeyCode)Array.IndexOf(keyNames, word);
			// Input forgets keys at the end of each frame. The key is down in one frame and up in
			// the next.
			Input.PressKey(key);
			Engine.Frame();
			Input.ReleaseKey(key);
			Engine.Frame();
		} else if (command == "mouse" && float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out height) && height >= 0 && height <= 1) {
			// The x is the screen's centre and the y is a fraction of its height; for example, 0.5
			// gives (400, 300).
			Input.mousePosition = new Vector3(UnityEngine.Screen.width / 2, height * UnityEngine.Screen.height, 0);
			Engine.Frame();
		} else if (command == "wait" && int.TryParse(word, out frames) && frames >= 0) {
			for (int i = 0; i < frames && !Application.hasQuit; i++) Engine.Frame();
		} else if (command == "press" && buttons.Contains(word)) {
			// Runs on the first active object named Fader. Load removes the menu's Fader before
			// Level adds its own, so only one is found.
			typeof(loadLvl1).GetMethod(word).Invoke(GameObject.Find("Fader").GetComponent<loadLvl1>(), null);
			Engine.Frame();
		} else if (command == "signin" && word != null) {
			// No frame runs, yet the returned screen already shows the user.
			MonoSingleton<GameJolt.API.Manager>.Instance.SignIn(word);
		} else {
			// An unknown command runs no frame and changes nothing.
			return Help;
		}
		return Screen();
	}

	/// <summary>One line of what the screen shows.</summary>
	public static string Screen() {
		// Find returns the first active match. The standing figure was created first and the
		// ragdoll starts inactive, so this shows the standing figure until it is deactivated, then
		// the ragdoll.
		var figure = GameObject.Find("People");
		var camera = Camera.main;
		// Level's marker is inactive and outside Engine.Objects, so best shows "-" until an active
		// HighScore object is in the scene.
		var best = GameObject.FindGameObjectWithTag("HighScore");
		var user = MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser;
		var line = "scene " + Application.loadedLevel;
		if (Application.loadedLevel == 1) {
			// The keyboard key has no sprite outside hard mode; ?. then adds nothing after "key".
			line += " | dial " + dial.transform.eulerAngles.z.ToString("F1") + " | " + fist.multipliers.text + " | timer " + fist.TimerImage.fillAmount.ToString("F2")
				+ (hardMode ? " | key " + fist.keyboardKey.overrideSprite?.name : "") + " | fist x " + fist.transform.position.x.ToString("F2")
				+ " | figure " + Position(figure) + " | camera " + Position(camera.gameObject) + " | " + score.ScoreText.text
				+ (score.canvasObj.activeSelf ? " | results " + score.scoreTxt.text : "");
		}
		// The clip is the last one any AudioSource played, in any scene since Start.
		return line + " | best " + (best == null ? "-" : best.GetComponent<TextMesh>().text) + " | volume " + AudioListener.volume
			+ " | user " + (user == null ? "-" : user.Name) + " | clip " + (AudioSource.lastPlayed == null ? "-" : AudioSource.lastPlayed.name);
	}

	static string Position(GameObject g) {
		return g == null ? "-" : g.transform.position.x.ToString("F2") + ", " + g.transform.position.y.ToString("F2");
	}

	/// <summary>
	/// The GameObject constructor registers the object in Engine.Objects, so the component becomes
	/// part of the scene being built.
	/// </summary>
	static T Add<T>(string name) where T : Component, new() {
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>
	/// The White fader is made with alpha 0 so it starts invisible; the other images are opaque.
	/// </summary>
	static Image Image(string name, float alpha) {
		var image = Add<Image>(name);
		image.color = new Color(1, 1, 1, alpha);
		return image;
	}

	static AudioClip[] Grunts() {
		return new[] { new AudioClip("grunt 1"), new AudioClip("grunt 2"), new AudioClip("grunt 3") };
	}

	/// <summary>Scene 0, the menu.</summary>
	static void Menu() {
		Add<loadLvl1>("Fader").whiteIMG = Image("White", 0);
		Add<Button>("Login").gameObject.AddComponent<UserDetect>();
		Add<CheckPlatform>("Exit");
		Add<scaleChanger>("Title");
	}

	/// <summary>Scene 1, the game.</summary>
	static void Level() {
		// The marker is deactivated before its components are added, so their Awake does not run
		// until the marker is activated. Taking it out of Engine.Objects keeps it out of Find and
		// out of the frame loop.
		var marker = new GameObject("HighScore") { tag = "HighScore" };
		marker.SetActive(false);
		Engine.Objects.Remove(marker);
		marker.AddComponent<highScoreHolder>().threeDText = marker.AddComponent<TextMesh>();

		var standing = new GameObject("People");
		// Both figures start at x 15.02, which the tests measure distances from.
		standing.transform.position = new Vector3(15.02f, 1, 0);
		standing.AddComponent<AudioSrc>().audioGrunts = Grunts();

		var ragdoll = new GameObject("People") { tag = "People" };
		// Inactive, the ragdoll gets no Start, no Update and no physics step until it is
		// activated.
		ragdoll.SetActive(false);
		ragdoll.transform.position = new Vector3(15.02f, 1, 0);
		ragdoll.AddComponent<Rigidbody>().mass = 100;
		score = ragdoll.AddComponent<ScoreScript>();
		score.ScoreText = Add<Text>("Distance");
		score.canvasObj = new GameObject("Results");
		score.canvasObj.SetActive(false);
		score.retryBut = new GameObject("Retry");
		score.scoreTxt = Add<Text>("Result");
		score.timerCountDown = 2;
		score.highScorePointer = marker;
		var sound = ragdoll.AddComponent<RandomSound>();
		sound.gruntSource = ragdoll.AddComponent<AudioSource>();
		sound.audioGrunts = Grunts();
		sound.oof = new AudioClip("oof");
		var col = ragdoll.AddComponent<getCol>();
		col.peopleObj = sound;
		col.peopleScore = score;
		ragdoll.AddComponent<StopSound>().gruntSource = sound.gruntSource;

		var camera = Add<Camera>("Main Camera");
		// The tag is what Camera.main looks for.
		camera.gameObject.tag = "MainCamera";
		camera.transform.position = new Vector3(15, 3, -10);
		camera.gameObject.AddComponent<CameraScript>().peopleObj = ragdoll.transform;

		fist = Add<PunchingScript>("Fist");
		// The fist gets no Start or Update until it is enabled; the tests wait for this after
		// aiming.
		fist.enabled = false;
		fist.transform.position = new Vector3(12, 1, 0);
		fist.hardMode = hardMode;
		fist.leftArrow = Image("Left Arrow", 1);
		fist.rightArrow = Image("Right Arrow", 1);
		fist.keyboard = Image("Keyboard", 1);
		fist.keyboardPressed = Image("Keyboard Pressed", 1);
		fist.keyboardKey = Image("Keyboard Key", 1);
		// The sprite names match the first four key words, so the name shown can be typed back as
		// "key NAME".
		fist.keyboardKeyArrow = new[] { new Sprite("up"), new Sprite("down"), new Sprite("right"), new Sprite("left") };
		fist.multipliers = Add<Text>("Multiplier");
		fist.multiplierCount = Add<Slider>("Multiplier Count");
		fist.TimerImage = Image("Timer", 1);
		fist.canvas = new GameObject("Power Canvas");
		fist.punchSound = new AudioClip("punch");
		fist.musicSource = Add<AudioSource>("Music");
		fist.musicSource.clip = new AudioClip("menu music");
		fist.rockMusic = new AudioClip("rock");
		fist.maxMove = 4;
		fist.peoplePhysicless = standing;
		fist.peopleRagdoll = ragdoll;

		// Adding a RectTransform replaces the object's Transform, so the dial turns through it.
		dial = Add<RectTransform>("Dial").gameObject.AddComponent<Rotate>();
		dial.gameObject.tag = "RotationContainer";
		dial.minRot = 10;
		dial.maxRot = 80;
		dial.fistObj = fist.gameObject;
		dial.image1 = Image("Dial Back", 1);
		dial.image2 = Image("Dial Needle", 1);
		dial.image3 = Image("Dial Scale", 1);

		Add<followPeopleHeight>("Height Marker");
		var swinging = Add<PosLerp>("Swinging Sign");
		swinging.pos1 = new Vector3(0, 0, 0);
		swinging.pos2 = new Vector3(0, 1, 0);
		swinging.smoothing = .2f;
		Add<scaleChanger>("Pulsing Title");

		// The level's Fader is made last; the press command finds it once the menu's Fader has
		// gone with the menu.
		var fader = Add<loadLvl1>("Fader");
		fader.lvlStartIMG = Image("Level Start", 1);
		fader.whiteIMG = Image("White", 0);
	}
}
