/*
 * Plays the game through Program.Start and Program.Run, then checks scenes, widget values, saved
 * prefs and logged lines. Engine state sits in statics that all tests share. So before each test
 * the constructor clears prefs, captures Console output and sets requestedLevel to 0 on a new
 * LevelManager. Helpers look up live objects by name, and Tap turns a world position into a tap
 * command through the Camera.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Each test plays the game through the example's commands.
public class GameTests
{
	/// <summary>
	/// Debug.Log and Program's prints land here, so assertions can search the log.
	/// </summary>
	StringWriter output = new();

	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		Console.SetOut(output);
		new LevelManager().requestedLevel = 0;
	}

	static void Play(string scene, params string[] lines)
	{
		Program.Start("LinuxPlayer", scene);
		Run(lines);
	}

	static void Run(params string[] lines) => Array.ForEach(lines, Program.Run);
	static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
	static Transform Find(string name) => GameObject.Find(name).transform;
	static string Scene => Application.loadedLevelName;
	static float Bar => Get<UIProgressBar>("Bar").value;
	static float Border(int star) => Find("Score").FindChild("Star" + star).FindChild("Border").GetComponent<UITweener>().tweenFactor;
	/// <summary>
	/// How far the pivot's forward axis has moved from (0, 0, 1): 0 when unturned, 2 when facing
	/// back.
	/// </summary>
	static float Turned => (Find("Pivot").rotation * new Vector3(0, 0, 1) - new Vector3(0, 0, 1)).magnitude;

	static void Tap(string name, string shift = "")
	{
		Vector3 point = Get<Camera>("Camera").WorldToViewportPoint(Find(name).position);
		// Viewport coordinates times the screen size give pixels; shift carries its own leading
		// space so that it becomes the last word.
		Run($"tap {point.x * Screen.width} {point.y * Screen.height}{shift}");
	}

	[Fact]
	public void LoadingScreenWaitsForEveryScene()
	{
		Play("LoadingScene", "stream 1 1 0.5 0");
		// 0.625 is the mean of the four progress values: (1 + 1 + 0.5 + 0) / 4.
		Assert.Equal((0.625f, 0f), (Get<UISlider>("LoadingBar").value, Get<UITweener>("Continue").tweenFactor));
		Run("stream 1 1 1 1", "wait 1.5");
		Assert.Equal(1, Get<UITweener>("Continue").tweenFactor);
		Program.Start("Android", "LoadingScene");
		Assert.Equal("MainMenuScene", Scene);
	}

	[Fact]
	public void SceneButtonsFadeToTheirScene()
	{
		Play("MainMenuScene", "click Play", "wait 1.5");
		Assert.Equal("PlayScene", Scene);
		// With a completed level saved, Play is expected to lead to level select instead.
		PlayerPrefs.SetInt("HighestCompletedLevel", 1);
		Play("MainMenuScene", "click Play", "wait 1.5");
		Assert.Equal("LevelSelectScene", Scene);
		// An empty level name is expected to keep the current scene.
		Get<FadeToLevelOnClick>("Back").levelName = "";
		Run("click Back", "wait 1.5");
		Assert.Equal("LevelSelectScene", Scene);
	}

	[Fact]
	public void QuitStopsTheGame()
	{
		Play("MainMenuScene", "click Quit");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void FullscreenToggles()
	{
		Screen.fullScreen = false;
		Play("MainMenuScene", "click Fullscreen", "click Fullscreen");
		// From 800x600 windowed, the first click is expected to switch to the largest listed
		// resolution and the second to switch back.
		Assert.Contains("SetResolution 1920x1080 fullscreen\nSetResolution 800x600 windowed", output.ToString());
	}

	[Fact]
	public void MusicToggles()
	{
		Play("MainMenuScene", "click MusicButton");
		Assert.False(Get<AudioSource>("Music").enabled);
		Run("click MusicButton");
		Assert.True(Get<AudioSource>("Music").enabled);
	}

	[Fact]
	public void VolumeIsAppliedAndSaved()
	{
		PlayerPrefs.SetFloat("SavedMasterVolume", 0.3f);
		Play("MainMenuScene");
		Assert.Equal(0.3f, AudioListener.volume);
		Run("slide Volume 0.8");
		Assert.Equal((0.8f, 0.8f), (AudioListener.volume, PlayerPrefs.GetFloat("SavedMasterVolume", 0)));
	}

	[Fact]
	public void QualityIsPickedAndSaved()
	{
		Play("MainMenuScene");
		UIPopupList list = Get<UIPopupList>("Quality");
		Assert.Equal(["迅速", "简单", "好", "较好", "最好"], list.items);
		Assert.Equal("最好", list.value);
		Run("pick Quality 好");
		// The third name, index 2, is expected to set and save quality level 2.
		Assert.Equal((2, 2), (QualitySettings.GetQualityLevel(), PlayerPrefs.GetInt("SavedQualityLevel", 0)));
	}

	[Fact]
	public void LevelSelectShowsLocksAndStarsAndPicksTheLevel()
	{
		PlayerPrefs.SetInt("LevelStars0", 2);
		Play("LevelSelectScene");
		LevelSelectItem[] items = Object.FindObjectsOfType<LevelSelectItem>();
		Assert.Equal(["1", "2", "3"], items.Select(i => i.levelNumber.text));
		Assert.Equal(2, items[0].starFills.Count(f => f.activeSelf));
		Assert.Same(Object.FindObjectOfType<LevelManager>().levels[0].screenshot, items[0].texture.mainTexture);
		// Level 3 is expected to be locked: half alpha, a disabled toggle and hidden stars.
		Assert.Equal((0.5f, false, false), (items[2].texture.alpha, items[2].toggle.enabled, items[2].starContainer.activeSelf));
		Run("click 1", "click Play", "wait 3");
		Assert.Equal("2", Get<UILabel>("LevelNumber").text);
	}

	[Fact]
	public void TotalStarsAreCounted()
	{
		PlayerPrefs.SetInt("LevelStars0", 2);
		PlayerPrefs.SetInt("LevelStars1", 3);
		Play("LevelSelectScene");
		// Two plus three stars, out of three per level over three levels.
		Assert.Equal("5/9", Get<UILabel>("Stars").text);
	}

	[Fact]
	public void PlayingALevelScoresAndMovesOn()
	{
		Play("PlayScene", "wait 1");
		Assert.Equal(("1", true), (Get<UILabel>("LevelNumber").text, Bar > 0.8f));
		Run("wait 10");
		Assert.Equal((1f, true), (Border(2), Bar > 0.8f));
		Run("goal", "wait 4");
		Assert.Equal((2, 1), (PlayerPrefs.GetInt("LevelStars0", 0), PlayerPrefs.GetInt("HighestCompletedLevel", 0)));
		Assert.Equal("2", Get<UILabel>("LevelNumber").text);
		// 2 is the last level index, so finishing it is expected to return to level select.
		Object.FindObjectOfType<LevelManager>().requestedLevel = 2;
		Run("wait 2", "goal", "wait 3");
		Assert.Equal("LevelSelectScene", Scene);
	}

	[Fact]
	public void ResetShowsTheInterstitialAndReplaysTheLevel()
	{
		Play("PlayScene", "wait 3");
		Level first = Object.FindObjectOfType<Level>();
		Run("click Reset", "wait 1.5");
		Assert.Contains("Interstitial shown: ResetGame", output.ToString());
		// The bool cast checks liveness, so the first level is expected to be destroyed and a new
		// one to be live.
		Assert.Equal((false, true, true), ((bool)first, (bool)Object.FindObjectOfType<Level>(), Bar > 0.9f));
	}

	[Fact]
	public void LevelMessageIsDismissed()
	{
		Play("PlayScene", "click Message", "wait 0.5");
		Assert.True(Get<UITweener>("Message").tweenFactor > 0);
		Run("wait 1");
		Assert.Null(GameObject.Find("Message"));
	}

	[Fact]
	public void CameraOrbitsAndResetsDuringASwap()
	{
		Play("PlayScene", "drag 10 0", "wait 1");
		Assert.True(Turned > 0.1f);
		// The opposite drag undoes the first turn, and the shift drag, which holds mouse button 0,
		// is expected to turn the pivot again.
		Run("drag -10 0", "drag 0 10 shift", "wait 1");
		Assert.True(Turned > 0.1f);
		Run("click Reset");
		Assert.Equal((Vector3.zero, Quaternion.identity), (Find("Pivot").position, Find("Pivot").rotation));
		// On Android the touch command is expected to drive the orbit.
		Program.Start("Android", "PlayScene");
		Run("touch 40 0", "wait 1");
		Assert.True(Turned > 0.1f);
	}

	[Fact]
	public void CameraZoomsToTheLevel()
	{
		Play("PlayScene", "wait 3");
		float z = Find("Camera").localPosition.z;
		// From the starting -10, the camera is expected to close in on the 2-unit first level.
		Assert.InRange(z, -9, -2);
		Run("click Reset", "wait 0.5");
		Assert.True(Find("Camera").localPosition.z < z);
		// Level 1 is the 40-unit one, so the camera is expected to end near -20.
		new LevelManager().requestedLevel = 1;
		Run("wait 5");
		Assert.InRange(Find("Camera").localPosition.z, -20.5f, -20);
	}

	[Fact]
	public void GizmoIsPlacedOnMovableBlocksOnly()
	{
		Play("PlayScene", "wait 1");
		Tap("Block");
		Gizmo gizmo = Object.FindObjectOfType<Gizmo>();
		Assert.Same(Find("Block"), gizmo.target);
		// The tap's ray is expected to meet the unit block's near face, 0.5 in front of its
		// centre.
		Assert.Equal(-0.5f, gizmo.transform.position.z, 3);
		Tap("Floor");
		Tap("Block", " shift");
		Find("HintPanel").localPosition = new Vector3(-100, 0, 0);
		Tap("Block");
		// Floor taps, shift taps and taps with HintPanel moved aside are expected to add no second
		// gizmo.
		Assert.Single(Object.FindObjectsOfType<Gizmo>());
	}

	[Fact]
	public void AdvertShowsABannerAndOpensItsStore()
	{
		Play("MainMenuScene", "click Advert");
		Assert.DoesNotContain("OpenURL", output.ToString());
		Run("wait 1");
		Texture banner = Get<UITexture>("Advert").mainTexture;
		// 450 is the width of the Standard banner size.
		Assert.Equal(450, banner.width);
		Run("click Advert");
		Assert.Contains("OpenURL market:", output.ToString());
		Assert.NotSame(banner, Get<UITexture>("Advert").mainTexture);
	}

	[Fact]
	public void PageAddressIsShown()
	{
		Play("MainMenuScene");
		Assert.Equal(Application.absoluteURL, Get<GUIText>("URL").text);
	}

	[Fact]
	public void ScoreKeepsTheBestAndStopsAtNoStars()
	{
		PlayerPrefs.SetInt("LevelStars0", 2);
		Play("PlayScene", "wait 31");
		Assert.Equal((1, 1, 1, 0), (Border(0), Border(1), Border(2), Bar));
		Run("goal", "wait 2");
		// The stored 2 is expected to stay after a finish with no stars left.
		Assert.Equal(2, PlayerPrefs.GetInt("LevelStars0", 0));
	}

	[Fact]
	public void LevelSelectButtonInPlaySceneIsNotRedirected()
	{
		Play("PlayScene", "click LevelSelect", "wait 1.5");
		Assert.Equal("LevelSelectScene", Scene);
	}
}
