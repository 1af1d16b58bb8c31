/*
 * Builds every scene in code. Build, registered as Application.sceneBuilder, makes the shared
 * objects and then invokes the public static method named after the scene. Each scene gets a fresh
 * inactive Prefabs holder, a UIRoot and a Fade prefab whose tween calls its LevelFadeSwapper when
 * it finishes; Button hands that prefab to every scene button. Make creates an object under a
 * parent and adds components in the given order, so later lines can wire fields to components that
 * already exist.
 */
using System;
using System.Linq;
using UnityEngine;

// Builds each scene as its scene file would, for Application.LoadLevel.
public static class Scenes
{
	/// <summary>
	/// Objects below it are not live, so Find, FindObjectsOfType and frame messages skip them, and
	/// their components get Awake only when cloned.
	/// </summary>
	static Transform prefabs;
	static GameObject fade;

	public static void Build(string scene)
	{
		// Prefabs sit under an inactive object, out of the scene.
		prefabs = Make("Prefabs", null).transform;
		prefabs.gameObject.SetActive(false);
		Make("UIRoot", null).tag = "UIRoot";
		fade = Make("Fade", prefabs, typeof(UITweener));
		// Instantiate remaps a delegate's target into the clone, so a cloned fade calls its own
		// swapper.
		EventDelegate.Add(fade.GetComponent<UITweener>().onFinished, fade.AddComponent<LevelFadeSwapper>().GotoLevel);
		// GetMethod sees only public methods, so Manager cannot be loaded as a scene, and an
		// unknown name gives null here and a NullReferenceException.
		typeof(Scenes).GetMethod(scene).Invoke(null, null);
	}

	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		foreach(Type type in components) g.AddComponent(type);
		return g;
	}

	/// <summary>
	/// T is added after the listed components, so when the object is live, T's Awake can already
	/// find them.
	/// </summary>
	static T Make<T>(string name, Transform parent, params Type[] components) where T : Component => Make(name, parent, components).AddComponent<T>();

	static GameObject Button(string name, string levelName)
	{
		FadeToLevelOnClick button = Make<FadeToLevelOnClick>(name, null);
		button.levelName = levelName;
		button.levelSwapper = fade;
		return button.gameObject;
	}

	/// <summary>
	/// The click command's OnClick message reaches this UIButton, which then runs callback.
	/// </summary>
	static void OnClick(Component c, EventDelegate.Callback callback) { EventDelegate.Add(c.gameObject.AddComponent<UIButton>().onClick, callback); }

	// Three level prefabs, each a movable block over a floor.
	static void Manager()
	{
		LevelManager manager = Make<LevelManager>("LevelManager", null);
		manager.gameObject.tag = "LevelManager";
		// Sizes 2, 40 and 10 give cubic bounds with extents 1, 20 and 5. Each block is a unit box
		// at its level's origin, and the floor lies 2 below it.
		manager.levels = new[] { 2, 40, 10 }.Select((size, i) => {
			Level level = Make<Level>("Level" + i, prefabs);
			level.screenshot = new Texture(64, 64);
			level.levelBounds = new Bounds(Vector3.zero, new Vector3(size, size, size));
			Make("Block", level.transform, typeof(Rigidbody), typeof(Collider)).tag = "Movable";
			Collider floor = Make<Collider>("Floor", level.transform);
			floor.transform.localPosition = new Vector3(0, -2, 0);
			floor.size = new Vector3(10, 0.2f, 10);
			return level;
		}).ToArray();
	}

	public static void LoadingScene()
	{
		LoadingBarManager bar = Make<LoadingBarManager>("LoadingBar", null, typeof(UISlider));
		// While it is disabled, the tween gets no Update, so its factor stays 0 until something
		// enables it.
		bar.doneTween = Button("Continue", "MainMenuScene").AddComponent<UITweener>();
		bar.doneTween.enabled = false;
		bar.spinObject = Make("Spinner", null).transform;
	}

	public static void MainMenuScene()
	{
		Button("Play", "LevelSelectScene");
		Make("Quit", null, typeof(QuitOnClick));
		Make("Fullscreen", null, typeof(ToggleFullscreenOnClick));
		Make("Music", null, typeof(AudioSource)).tag = "Music";
		ToggleMusic music = Make<ToggleMusic>("MusicButton", null);
		OnClick(music, music.Toggle);
		Make("Volume", null, typeof(UISlider), typeof(MasterVolumeSlider));
		Make("Quality", null, typeof(UIPopupList), typeof(QualityDropdown));
		Make("URL", null, typeof(GUIText), typeof(ShowURL));
		AdvertSprite advert = Make<AdvertSprite>("Advert", null, typeof(UITexture));
		advert.AdvertTexture2 = advert.gameObject;
		OnClick(advert, advert.visitStore);
		Make("MoreGamers", null);
	}

	public static void LevelSelectScene()
	{
		Manager();
		LevelSelectItem item = Make<LevelSelectItem>("Item", prefabs, typeof(UIToggle));
		item.toggle = item.GetComponent<UIToggle>();
		EventDelegate.Add(item.toggle.onChange, item.SelectLevel);
		item.lockedGO = Make("Locked", item.transform);
		item.texture = Make<UITexture>("Screenshot", item.transform);
		item.texture.gameObject.tag = "LevelScreenshot";
		item.levelNumber = Make<UILabel>("Number", item.transform);
		item.starContainer = Make("StarBox", item.transform);
		// The array only fixes the count at three; each element is replaced by a new Fill.
		item.starFills = new GameObject[3].Select(fill => Make("Fill", item.starContainer.transform)).ToArray();
		Make<LevelSelectPopulator>("Grid", null, typeof(UIGrid)).levelSelectItemPrefab = item.gameObject;
		TotalStarCounter stars = Make<TotalStarCounter>("Stars", null);
		stars.starCountLabel = stars.gameObject.AddComponent<UILabel>();
		Button("Play", "PlayScene");
		Button("Back", "MainMenuScene");
	}

	public static void PlayScene()
	{
		Manager();
		// The camera hangs 10 units behind Pivot, so rotating the pivot orbits the camera around
		// the pivot's position.
		Transform pivot = Make("Pivot", null, typeof(CameraOrbiter)).transform;
		CameraZoom zoom = Make<CameraZoom>("Camera", pivot, typeof(Camera), typeof(GizmoSpawner));
		zoom.transform.localPosition = new Vector3(0, 0, -10);
		zoom.childCamera = zoom.camera;
		zoom.GetComponent<GizmoSpawner>().gizmoPrefab = Make("Gizmo", prefabs, typeof(Gizmo)).transform;
		Make("HintPanel", null).tag = "HintPanel";
		Make("MenuPanel", null).tag = "MenuPanel";
		LevelScoreManager score = Make<LevelScoreManager>("Score", null);
		score.progressBar = Make<UIProgressBar>("Bar", score.transform);
		score.stars = new GameObject[3].Select((star, i) => {
			star = Make("Star" + i, score.transform);
			Make("Border", star.transform, typeof(UITweener));
			Make("Fill", star.transform, typeof(UITweener), typeof(AudioSource));
			return star;
		}).ToArray();
		LevelNumberText number = Make<LevelNumberText>("LevelNumber", null, typeof(UILabel), typeof(Animation));
		number.label = number.GetComponent<UILabel>();
		number.dismissAnimation = "Dismiss";
		number.bringInAnimation = "BringIn";
		// Playing Dismiss sends Dismissed to this object half a second later.
		number.animation.events["Dismiss"] = "Dismissed";
		Make("Reset", null, typeof(UIButton), typeof(LevelResetButton));
		Make("InterstetialManager", null, typeof(InterstetialManager));
		LevelMessage message = Make<LevelMessage>("Message", null);
		message.dismissTween = message.gameObject.AddComponent<UITweener>();
		message.dismissTween.enabled = false;
		EventDelegate.Add(message.dismissTween.onFinished, message.Kill);
		OnClick(message, message.Dismiss);
		Button("LevelSelect", "LevelSelectScene");
	}
}
