// The host's part of the engine: starts the game, runs frames, fires the animation events that the
// clips would fire, shows what is on screen and delivers the player's taps and typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
	public const float FrameTime = 1 / 30f, ClipTime = 0.25f;
	static readonly Dictionary<Animator, bool> shown = new Dictionary<Animator, bool>(ReferenceEqualityComparer.Instance);
	static readonly Dictionary<Animator, float> clipEnds = new Dictionary<Animator, float>(ReferenceEqualityComparer.Instance);

	/// <summary>What the engine does on start: the persistent objects, then the first scene.</summary>
	public static void Start()
	{
		EngineHost.Reset();
		shown.Clear();
		clipEnds.Clear();
		EngineHost.sceneBuilder = Scenes.Build;
		Scenes.BuildPersistent();
		SceneManager.LoadScene("MainMenu");
		Run(1);
	}

	/// <summary>Runs frames for the given simulated time.</summary>
	public static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += FrameTime)
		{
			EngineHost.Step(FrameTime);
			PlayClips();
		}
	}

	/// <summary>A change of an Animator's IsOpen plays its open or close clip, whose end fires the clip's events.</summary>
	static void PlayClips()
	{
		foreach (Animator anim in UnityEngine.Object.FindObjectsOfType(typeof(Animator)).Cast<Animator>().Where(a => a.HasParameter("IsOpen")))
		{
			bool open = anim.GetBool("IsOpen");
			if (!shown.ContainsKey(anim)) shown[anim] = open;
			else if (shown[anim] != open)
			{
				shown[anim] = open;
				clipEnds[anim] = EngineHost.time + ClipTime;
			}
		}
		foreach (Animator anim in clipEnds.Keys.Where(a => EngineHost.time >= clipEnds[a]).ToList())
		{
			clipEnds.Remove(anim);
			if (anim) ClipEnded(anim, shown[anim]);
		}
	}

	static void ClipEnded(Animator anim, bool opened)
	{
		string name = anim.name;
		if (opened && name.StartsWith("Actor_")) anim.SendMessage(name == "Actor_Me" ? "ActorFinishLeftToRigh" : "ActorFinishRightToLeft");
		else if (opened && name == "TextBox") anim.SendMessage("AnimScaleFinish");
		else if (opened && name == "Choiceser") for (int i = 0; i < 4; i++) anim.SendMessage("AnswerShow", i);
		else if (!opened && name == "Choiceser") anim.SendMessage("ChoiceserFinish");
		else if (!opened && name == "TransitionCover") anim.SendMessage("GoToNextScene");
	}

	/// <summary>Shown: active, and no closed animated screen above it.</summary>
	static bool Visible(GameObject go)
	{
		Animator anim = go.GetComponent<Animator>();
		return go.activeSelf && !(anim != null && anim.HasParameter("IsOpen") && !anim.GetBool("IsOpen") && go.name != "TransitionCover");
	}

	static IEnumerable<GameObject> VisibleObjects()
	{
		List<GameObject> result = new List<GameObject>();
		foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) Walk(root, result);
		return result;
	}

	static void Walk(GameObject go, List<GameObject> result)
	{
		if (!Visible(go)) return;
		result.Add(go);
		foreach (Transform child in go.transform) Walk(child.gameObject, result);
	}

	/// <summary>The buttons that can be tapped, in screen order.</summary>
	public static List<Button> Buttons()
	{
		return VisibleObjects().Select(go => go.GetComponent<Button>()).Where(b => b != null && b.interactable).ToList();
	}

	public static Button Button(string label)
	{
		return Buttons().FirstOrDefault(b => Label(b.gameObject).Contains(label));
	}

	static string Label(GameObject button)
	{
		List<GameObject> inside = new List<GameObject>();
		Walk(button, inside);
		string text = string.Join(" | ", inside.Select(Shown).Where(t => t != null));
		Image locked = button.transform.Find("ImgLock")?.GetComponent<Image>();
		return (text == "" ? button.name : text) + (locked != null && locked.enabled ? " [locked]" : "");
	}

	/// <summary>An object's text, or the name of its picture in brackets; null when it shows neither.</summary>
	static string Shown(GameObject go)
	{
		Text text = go.GetComponent<Text>();
		Image image = go.GetComponent<Image>();
		if (text != null && text.enabled && text.text != "") return text.text;
		if (image != null && image.enabled && image.sprite != null) return "[" + (string.IsNullOrEmpty(image.sprite.name) ? "picture" : image.sprite.name) + "]";
		return null;
	}

	/// <summary>The scene's name, the texts, pictures and sounds that are shown and playing, and the numbered buttons.</summary>
	public static string Screen()
	{
		List<string> lines = new List<string> { "--- " + SceneManager.GetActiveScene().name + " ---" };
		List<Button> buttons = Buttons();
		HashSet<GameObject> inButtons = new HashSet<GameObject>(buttons.SelectMany(b => { List<GameObject> l = new List<GameObject>(); Walk(b.gameObject, l); return l; }));
		foreach (GameObject go in VisibleObjects().Where(go => !inButtons.Contains(go)))
		{
			string shown = Shown(go);
			if (shown != null) lines.Add("  " + shown.Replace(Environment.NewLine, Environment.NewLine + "  "));
		}
		foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(s => s.isPlaying && s.enabled))
		{
			lines.Add("  (sound: " + (source.clip != null ? source.clip.name : source.name) + ")");
		}
		for (int i = 0; i < buttons.Count; i++) lines.Add("  " + (i + 1) + ") " + Label(buttons[i].gameObject));
		return string.Join(Environment.NewLine, lines);
	}

	public static void Tap(Button button)
	{
		try { button.onClick.Invoke(); }
		catch (Exception e) { UnityEngine.Debug.LogException(e); }
		Run(4);
	}

	/// <summary>
	/// A number taps that button; "name X" and "lang CODE" stand in for the scene's text input and
	/// language list; "update" and "promo APP" for the ad SDK opening those pop-ups; "wait S" lets
	/// S real seconds pass. Anything else just runs frames. False on "quit".
	/// </summary>
	public static bool Command(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1] : "";
		GameObject canvas = GameObject.Find("Canvas");
		switch (words[0])
		{
			case "quit":
				return false;
			case "name":
				GlobalVariables.SetMyName(arg);
				Transform screen = canvas.transform.Find("InsertName");
				if (screen != null) canvas.GetComponent<MenuManager>().PlayStopSingleAnimaton(screen.GetComponent<Animator>());
				break;
			case "lang":
				Scenes.ChooseLanguage(arg);
				break;
			case "update":
				canvas.transform.Find("PopUp").GetComponent<PopUpManager>().ShowUpdate();
				break;
			case "promo":
				canvas.transform.Find("PopUp").GetComponent<PopUpManager>().ShowPromotion(arg);
				break;
			case "wait":
				System.Threading.Thread.Sleep((int)(float.Parse(arg) * 1000));
				break;
			default:
				if (int.TryParse(words[0], out int n) && n >= 1 && n <= Buttons().Count)
				{
					Tap(Buttons()[n - 1]);
					return true;
				}
				break;
		}
		Run(2);
		return true;
	}
}
