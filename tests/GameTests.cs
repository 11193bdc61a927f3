/*
 * Plays the game through Game.Start and Game.Run, the same commands the example program reads, and
 * checks the screen line and the objects of the built scenes. Helpers chain commands and wait
 * frame by frame for a condition, with a limit of 1000 frames. Further helpers walk a round from
 * the menu through aim, power and swing to the score. Game.Start resets the engine and the Game
 * Jolt singletons, so every test begins with Start or Enter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameJolt.API.Core;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test runs the game as the example program joins it, through its scenes and commands.</summary>
public class GameTests {

	/// <summary>
	/// Returns the screen after the last command, or null when no command is given.
	/// </summary>
	static string Run(params string[] commands) {
		string screen = null;
		foreach (var command in commands) screen = Game.Run(command);
		return screen;
	}

	/// <summary>
	/// The condition is checked before each frame, so this returns at once when it already holds.
	/// </summary>
	static void WaitFor(Func<bool> done) {
		for (int frame = 0; !done(); frame++) {
			Assert.True(frame < 1000, "waited too long");
			Run("wait 1");
		}
	}

	/// <summary>
	/// GameObject.Find sees only active objects in the scene; a missing one throws here rather than
	/// returning null.
	/// </summary>
	static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	/// <summary>
	/// ScoreScript sits on the ragdoll, so its Rigidbody is the ragdoll's.
	/// </summary>
	static Rigidbody Ragdoll { get { return Game.score.GetComponent<Rigidbody>(); } }
	static GameJolt.API.Manager GameJoltApi { get { return MonoSingleton<GameJolt.API.Manager>.Instance; } }
	static GameJolt.UI.Manager GameJoltUi { get { return MonoSingleton<GameJolt.UI.Manager>.Instance; } }

	/// <summary>Starts the game and plays from the menu into scene 1, where the dial starts turning.</summary>
	static void Enter(bool hard = false) {
		Game.Start(hard);
		Play();
	}

	static void Play() {
		Run("press ResetGame");
		WaitFor(() => Application.loadedLevel == 1);
	}

	/// <summary>Presses a button of scene 1 and waits until that scene is gone.</summary>
	static void Reload(string button) {
		// The object is taken before the press because Level replaces Game.dial. Once the old dial
		// has left Engine.Objects, Load has run and the static references point at the new scene.
		var dial = Game.dial.gameObject;
		Run("press " + button);
		WaitFor(() => !Engine.Objects.Contains(dial));
	}

	/// <summary>Clicks once the dial has turned up to the angle; with no angle, waits for it to swing back.</summary>
	static float Aim(float angle) {
		if (angle > 0) {
			WaitFor(() => Game.dial.transform.eulerAngles.z >= angle);
			Run("click");
		}
		WaitFor(() => Game.fist.enabled);
		return Game.dial.transform.eulerAngles.z;
	}

	static void Power(int units) {
		Run("wait 1");
		// Each unit is a left click frame followed by a right click frame.
		for (int i = 0; i < units; i++) Run("click", "rclick");
		WaitFor(() => !Game.fist.canvas.activeSelf);
	}

	/// <summary>Aims, builds the power, and swings the mouse from the bottom to the top.</summary>
	static void Launch(int units) {
		Aim(30);
		Power(units);
		// Each mouse command runs one frame, so the fist sees the bottom, middle and top positions
		// in three frames in a row.
		Run("mouse 0.05", "mouse 0.5", "mouse 0.95");
	}

	static void Round(int units) {
		Launch(units);
		WaitFor(() => Game.score.canvasObj.activeSelf);
	}

	/// <summary>
	/// The figure starts at x 15.02, and two world units count as one metre; for example, x 41.02
	/// gives 13.
	/// </summary>
	static int Metres() { return Mathf.RoundToInt((Game.score.transform.position.x - 15.02f) / 2f); }

	// 1. Play
	[Fact]
	public void PlayFadesTheMenuOutAndTheLevelIn() {
		Game.Start(false);
		Run("press ResetGame");
		Assert.InRange(Find<Image>("White").color.a, .1f, .9f);
		WaitFor(() => Application.loadedLevel == 1);
		var levelStart = Find<Image>("Level Start");
		Assert.True(levelStart.enabled && levelStart.color.a == 1);
		Run("wait 30");
		Assert.False(levelStart.enabled);
	}

	// 2. Sound
	[Fact]
	public void SoundButtonsAndKeyOneSetTheVolumeAndItStays() {
		Game.Start(false);
		Assert.Contains("volume 0", Run("key 1", "wait 5"));
		Assert.Contains("volume 1", Run("press soundSwitch", "wait 5"));
		Assert.Contains("volume 0", Run("press DisableSound", "wait 5"));
		Assert.Contains("volume 1", Run("press EnableSound", "wait 5"));
	}

	// 3. Aim: under 45, over 45, and the swing coming back to minRot with no click
	[Theory]
	[InlineData(30f)]
	[InlineData(60f)]
	[InlineData(0f)]
	public void AimLocksTheAngleIntoTheLaunchDirection(float click) {
		Enter();
		var angle = Aim(click);
		var direction = angle < 45 ? new Vector3(1, angle / 45, 0) : new Vector3(1 - (angle - 45) / 45, 1, 0);
		Run("wait 10");
		Assert.Equal(angle, Game.dial.transform.eulerAngles.z);
		Assert.Equal(direction.x, Game.dial.rotation.x, 4);
		Assert.Equal(direction.y, Game.dial.rotation.y, 4);
		Assert.False(Game.dial.image1.enabled || Game.dial.image2.enabled || Game.dial.image3.enabled);
		if (click == 0) Assert.InRange(angle, 5, 10);
	}

	// 4. Power, normal mode
	[Fact]
	public void ClickPairsBuildPowerUntilTheTimeRunsOut() {
		Enter();
		Aim(30);
		Run("wait 1");
		for (int i = 0; i < 7; i++) Run("click", "rclick");
		Assert.Contains("1 X", Run("click", "wait 1"));
		Assert.Equal(.4f, Game.fist.multiplierCount.value, 4);
		// 17 frames have run since the fist was enabled: wait 1, 7 pairs, a click and wait 1. That
		// is 0.34 s of a 4.5 s timer, so the fill is 1 - 0.34/4.5, about 0.924.
		Assert.Equal(1 - 17 * .02f / 4.5f, Game.fist.TimerImage.fillAmount, 3);
		Run("rclick");
		for (int i = 0; i < 30; i++) Run("click", "rclick");
		Assert.Contains("5 X", Game.Screen());
		Assert.True(Game.fist.canvas.activeSelf);
		// 78 frames have run so far; 150 more make 228 frames, or 4.56 s, past the 4.5 s timer.
		Run("wait 150");
		Assert.False(Game.fist.canvas.activeSelf);
	}

	// 5. Power, hard mode: any of the four keys comes up, a wrong key is ignored, 5 X ends it early
	[Fact]
	public void ArrowKeysShownBuildPowerInHardMode() {
		var shown = new HashSet<string>();
		for (int round = 0; round < 3; round++) {
			Enter(true);
			Aim(30);
			Run("wait 49");
			// 49 frames are about one second of a 6.5 second timer: 1 - 1/6.5 is about 0.846,
			// checked to two places.
			Assert.Equal(1 - 1 / 6.5f, Game.fist.TimerImage.fillAmount, 2);
			var key = Game.fist.keyboardKey.overrideSprite.name;
			// Takes the first arrow that is not the one shown, so the press is always wrong.
			Run("key " + new[] { "up", "down", "right", "left" }.First(k => k != key));
			Assert.Equal(0, Game.fist.multiplierCount.value);
			for (int press = 0; press < 25; press++) {
				key = Game.fist.keyboardKey.overrideSprite.name;
				shown.Add(key);
				Run("key " + key);
			}
			Assert.Contains("5 X", Game.Screen());
			Assert.False(Game.fist.canvas.activeSelf);
		}
		// Over three rounds of 25 presses, each of the four arrow sprites came up at least once.
		Assert.Equal(4, shown.Count);
	}

	// 6. Swing and launch: the multiplier earned or none, a fast or a slow swing
	[Theory]
	[InlineData(25, 0, 5f, .94f * 20000)]
	[InlineData(0, 0, .5f, .94f * 20000)]
	[InlineData(25, 50, 5f, 2000f)]
	public void SwingUpLaunchesTheRagdoll(int units, int frames, float multiplier, float speed) {
		Enter();
		var angle = Aim(30);
		Power(units);
		Run("mouse 0.05");
		// The fist starts at x 12; mouse 0.05 with maxMove 4 gives 12 + 0.2 - 2 = 10.2.
		Assert.Equal(12 + .05f * 4 - 2, Game.fist.transform.position.x, 3);
		Run("wait " + frames, "mouse 0.5", "mouse 0.95");
		Assert.False(Game.fist.peoplePhysicless.activeSelf);
		Assert.True(Game.fist.peopleRagdoll.activeSelf);
		// With mass 100 and one 0.02 step, the x velocity is multiplier × speed × 0.02 / 100; for
		// example, 5 × 18800 × 0.02 / 100 = 18.8. y is scaled by angle/45 and has already had one
		// step of gravity, 9.81 × 0.02.
		Assert.Equal(multiplier * speed * .02f / 100, Ragdoll.velocity.x, 2);
		Assert.Equal(angle / 45 * multiplier * speed * .02f / 100 - 9.81f * .02f, Ragdoll.velocity.y, 2);
		Assert.Contains(Engine.Objects, g => g.GetComponent<AudioSource>()?.clip?.name == "punch");
		Assert.True(Game.fist.musicSource.isPlaying && Game.fist.musicSource.clip.name == "rock" && Game.fist.musicSource.volume == .5f);
	}

	// 7. Landing and score, with the countdown restarting when the figure moves a metre
	[Fact]
	public void LandingStopsTheGruntAndShowsTheScoreOnceStill() {
		Enter();
		Launch(25);
		Run("wait 1");
		var grunt = Game.score.GetComponent<RandomSound>().gruntSource;
		Assert.True(grunt.isPlaying);
		// The ragdoll's velocity is zeroed only when it lands.
		WaitFor(() => Ragdoll.velocity.x == 0);
		Assert.False(grunt.isPlaying);
		Assert.Equal("oof", AudioSource.lastPlayed.name);
		Assert.True(Metres() > 10);
		Assert.Contains("| " + Metres() + " M |", Run("wait 50"));
		// Moving two units is one metre. The results then stay hidden for 95 frames and show
		// within 10 more, which fits a two second (100 frame) countdown.
		Game.score.transform.position += new Vector3(2, 0, 0);
		Run("wait 95");
		Assert.False(Game.score.canvasObj.activeSelf);
		Run("wait 10");
		Assert.True(Game.score.canvasObj.activeSelf);
		Assert.Equal(Metres() + "M", Game.score.scoreTxt.text);
	}

	// 8. Best score: created by the first, kept across a reload, replaced by a higher score only
	[Fact]
	public void BestScoreMarkerKeepsTheHighestScore() {
		Enter();
		Round(0);
		Run("wait 1");
		var low = Metres() + "M";
		Assert.Contains("best " + low, Game.Screen());
		Reload("LoadLevel");
		Round(25);
		var high = Metres() + "M";
		Assert.Contains("best " + high, Run("wait 1"));
		// A higher score updates the single marker instead of adding another.
		Assert.Single(Engine.Objects, g => g.tag == "HighScore");
		Reload("LoadLevel");
		Round(0);
		Assert.Contains("best " + high, Run("wait 1"));
		Reload("BackToMenu");
		Assert.Contains("best -", Run("wait 1"));
	}

	// 9. Game Jolt
	[Fact]
	public void GameJoltPostsScoresOnlyForASignedInUser() {
		Enter();
		Round(25);
		// No user has signed in, so the finished round posts nothing.
		Assert.Empty(GameJoltApi.Scores);
		Reload("BackToMenu");
		Run("press ShowLogin");
		Assert.Equal("Sign in", GameJoltUi.Shown);
		GameJoltUi.Shown = null;
		Run("signin ann", "press ShowLogin");
		// Once signed in, ShowLogin opens no window.
		Assert.Null(GameJoltUi.Shown);
		Assert.False(Find<Button>("Login").interactable);
		Play();
		Round(25);
		Assert.Equal(new[] { "ann " + Metres() + "M" }, GameJoltApi.Scores);
		Run("press ShowLeaderboards");
		Assert.Equal("Leaderboard: ann " + Metres() + "M", GameJoltUi.Shown);
	}

	// 10. Retry and menu
	[Fact]
	public void RetryAndMenuFadeInAndLoadTheirScene() {
		Enter();
		var levelStart = Find<Image>("Level Start");
		Run("wait 30");
		Assert.False(levelStart.enabled);
		Reload("LoadLevel");
		Assert.True(levelStart.enabled && levelStart.color.a >= .999f);
		Assert.Equal(1, Application.loadedLevel);
		Run("wait 30");
		Reload("BackToMenu");
		Assert.Equal(0, Application.loadedLevel);
		Assert.NotNull(GameObject.Find("Login"));
	}

	// 11. Exit
	[Theory]
	[InlineData(false, false, true, true)]
	[InlineData(true, false, false, false)]
	[InlineData(false, true, true, false)]
	public void ExitQuitsAndItsButtonShowsOnlyInAStandalonePlayer(bool webPlayer, bool editor, bool quits, bool shown) {
		Game.Start(false);
		Application.isWebPlayer = webPlayer;
		Application.isEditor = editor;
		Run("wait 1");
		// Only a standalone player (neither web player nor editor) keeps the Exit button after the
		// first frame.
		Assert.Equal(shown, GameObject.Find("Exit") != null);
		Run("press ExitGame");
		Assert.Equal(quits, Application.hasQuit);
	}

	// 12. Camera
	[Fact]
	public void CameraEasesTowardTheFigure() {
		Enter();
		Launch(25);
		Run("wait 20");
		var camera = Camera.main.transform;
		Vector3 before = camera.position, figure = Ragdoll.transform.position;
		Run("wait 1");
		// Each frame the camera covers a fifth of the gap to the figure, aiming two units above
		// it; for a gap of 10 it moves 2.
		Assert.Equal(before.x + (figure.x - before.x) * .2f, camera.position.x, 3);
		Assert.Equal(before.y + (figure.y + 2 - before.y) * .2f, camera.position.y, 3);
		Assert.Equal(-10, camera.position.z);
		Assert.Equal(Ragdoll.transform.position.y, GameObject.Find("Height Marker").transform.position.y);
	}

	// 13. Motion
	[Fact]
	public void PosLerpSwingsAndScaleChangerPulses() {
		Game.Start(false);
		Run("wait 13");
		var title = GameObject.Find("Title").transform;
		// Time.time advances after Update, so the thirteenth frame's Update sees 12 × 0.02 = 0.24.
		Assert.Equal(1 + Mathf.Cos(.24f * 4 * Mathf.PI) + .25f, title.localScale.x, 3);
		Assert.Equal(26, title.eulerAngles.z, 2);
		Enter();
		var sign = GameObject.Find("Swinging Sign").transform;
		Run("wait 20");
		// The sign is still at the bottom after 20 frames, near the top after 45 and back near the
		// bottom after 70.
		Assert.Equal(0, sign.localPosition.y);
		Run("wait 25");
		Assert.InRange(sign.localPosition.y, .9f, 1);
		Run("wait 25");
		Assert.InRange(sign.localPosition.y, 0, .1f);
	}

	// 14. Grunts: any grunt of the array can come up at start
	[Fact]
	public void AudioSrcAndRandomSoundPlayAnyGrunt() {
		Enter();
		var played = new HashSet<string>();
		// With three grunts, the chance that one of them never comes up in 30 loads is about 3 ×
		// (2/3)^30, roughly 0.00002.
		for (int i = 0; i < 30; i++) {
			Reload("LoadLevel");
			Run("wait 1");
			played.Add(AudioSource.lastPlayed.name);
		}
		Assert.Equal(new[] { "grunt 1", "grunt 2", "grunt 3" }, played.OrderBy(n => n));
		Launch(0);
		Run("wait 1");
		var grunt = Game.score.GetComponent<RandomSound>().gruntSource;
		Assert.True(grunt.isPlaying);
		Assert.StartsWith("grunt", grunt.clip.name);
	}

	[Fact]
	public void UnknownOrMalformedCommandsChangeNothing() {
		Enter();
		var screen = Game.Screen();
		var time = Time.time;
		// None of these commands runs a frame, so both the time and the screen stay as they were.
		foreach (var command in new[] { "", "jump", "wait", "wait x", "wait -1", "key space", "mouse 2", "press Nope", "click 2", "signin" })
			Assert.Equal(Game.Help, Game.Run(command));
		Assert.Equal(screen, Game.Screen());
		Assert.Equal(time, Time.time);
	}
}
