/*
 * Boots one scene, then feeds typed lines to Run until Application.Quit is called or input ends.
 * Start sets the culture, platform, page address, stream progress, scene builder and quality names
 * that the scripts read, then queues the scene. Run maps the first word to input, a widget value
 * or a message, and prints any exception's message. Every line then advances one 0.02-second
 * frame. Show prints the readable state of live components.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// Plays Unity's part: starts the game, then turns each typed line into input and runs a frame.
public static class Program
{
	public static void Main(string[] args)
	{
		// Without an argument the platform is LinuxPlayer; a name that is not a RuntimePlatform
		// value makes Enum.Parse throw.
		Start(args.FirstOrDefault() ?? "LinuxPlayer", "LoadingScene");
		string line;
		while(!Application.hasQuit && (line = Console.ReadLine()) != null) Run(line);
	}

	public static void Start(string platform, string scene)
	{
		// Floats then parse and print with a dot on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Application.platform = Enum.Parse<RuntimePlatform>(platform);
		Application.absoluteURL = new Uri(Directory.GetCurrentDirectory() + "/").AbsoluteUri;
		Application.streamProgress = [1, 1, 1, 1];
		Application.sceneBuilder = Scenes.Build;
		QualitySettings.names = ["Fastest", "Simple", "Good", "Better", "Best"];
		Application.LoadLevel(scene);
		// LoadLevel only queues the scene; this zero-length frame builds it and runs Start without
		// moving time.
		Application.Frame(0);
	}

	public static void Run(string line)
	{
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float Number(int i) => float.Parse(word[i]);
		GameObject Named() => GameObject.Find(word[1]) ?? throw new ArgumentException("no object " + word[1]);
		bool shift = word.Contains("shift");
		if(shift) Input.held.Add(KeyCode.LeftShift);
		try {
			switch(word[0]) {
				case "click": Named().SendMessage("OnClick"); break;
				// Frames of 0.02 s run while more than 0.01 s is left, so wait 1 gives 50 frames,
				// plus the one that every line ends with.
				case "wait": for(float t = Number(1); t > 0.01f; t -= 0.02f) Application.Frame(0.02f); break;
				case "slide": Named().GetComponent<UISlider>().value = Number(2); break;
				case "pick": Named().GetComponent<UIPopupList>().value = word[2]; break;
				case "drag":
					// A shift drag holds mouse button 0 instead of 1.
					Input.held.Add(shift ? 0 : 1);
					Input.axes["Mouse X"] = Number(1);
					Input.axes["Mouse Y"] = Number(2);
					break;
				case "touch":
					Touch touch = new Touch { deltaPosition = new Vector2(Number(1), Number(2)) };
					Input.touches = [touch, touch];
					break;
				case "tap":
					Input.mousePosition = new Vector3(Number(1), Number(2), 0);
					Input.held.Add(0);
					Input.pressed.Add(0);
					break;
				case "stream": Application.streamProgress = word.Skip(1).Select(float.Parse).ToArray(); break;
				case "goal": GameObject.FindGameObjectWithTag("LevelManager").SendMessage("LevelComplete"); break;
				case "show": Show(); break;
				case "prefs": Console.WriteLine(string.Join("\n", PlayerPrefs.values)); break;
			}
		}
		catch(Exception e) { Console.WriteLine(e.Message); }
		Application.Frame(0.02f);
	}

	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName);
		foreach(Component c in UnityEngine.Object.FindObjectsOfType<Component>()) {
			// The first matching arm wins, so a UISlider prints as a UIProgressBar; null skips the
			// component.
			string value = c switch {
				UILabel label => label.text,
				GUIText text => text.text,
				UIProgressBar bar => "" + bar.value,
				UIPopupList list => list.value,
				UIToggle toggle => toggle.value + ", enabled " + toggle.enabled,
				UITexture texture => texture.mainTexture?.width + " wide, alpha " + texture.alpha,
				UITweener tween => "tween " + tween.tweenFactor,
				AudioSource audio => "sound " + audio.enabled,
				CameraOrbiter orbiter => "" + orbiter.transform.rotation,
				CameraZoom zoom => "zoom " + zoom.transform.localPosition.z,
				Gizmo gizmo => "on " + gizmo.target.name,
				_ => null
			};
			if(value != null) Console.WriteLine(c.name + ": " + value);
		}
		Console.WriteLine($"volume {AudioListener.volume}, quality {QualitySettings.GetQualityLevel()}, {Screen.width}x{Screen.height}, fullscreen {Screen.fullScreen}");
	}
}
