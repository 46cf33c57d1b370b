// The host's part of the scene files: builds, for each scene the game loads, the objects that the
// scripts look up by name and path, with the components, fields and button wiring the Inspector sets.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Each hairstyle name becomes a child under both hair groups that Me builds, so one more name
	/// here adds two Image objects to every body.
	/// </summary>
	static readonly string[] hairstyles = { "Straight", "Ponytail" };
	/// <summary>
	/// Story builds each of these paths under Canvas/Panel/Talk as a bare object. The first entry
	/// is nested, so Obj also creates its BasketballMoving parent, and Story later gives that Ball
	/// an Animator.
	/// </summary>
	static readonly string[] props = { "BasketballMoving/Ball", "PaperFlaying", "FoundPhoto", "MomentStay", "Moment", "Moment1", "Moment2", "Moment3",
		"ThrowFlashlight", "TeddyBear", "Flower_Pedro" };
	/// <summary>
	/// Actor names listed here get an extra Hat child. The test in Actor is an exact,
	/// case-sensitive match through Enumerable.Contains.
	/// </summary>
	static readonly string[] hats = { "Ellen", "Peter", "George", "Luke", "Scarlett", "Steve" };
	/// <summary>
	/// BuildPersistent makes one AudioSource child of SoundManager for each name, in this order.
	/// </summary>
	static readonly string[] sounds = { "Clock", "Phone", "Bell", "Calling", "DoorKnock", "DoorBell", "DoorOpen", "PhoneSMS", "PhotoCamera", "DoorBoom",
		"Aplauz", "CatMeowing", "CatLongMeowing", "CatPrrrr", "CatHsst", "Ambulance", "FootSteps", "MetalThud", "PhoneBusy", "MotoWoosh", "Motorcycle",
		"MetalClang", "FBMessenger", "AutoSirena", "DrumRoll", "ThrowPaper", "Click_Interface", "Click_Choiceser", "Click_Next" };
	/// <summary>
	/// Keys are both the button labels and the object names under Canvas/StartLanguage. Values are
	/// the codes that ChooseLanguage hands to GlobalVariables.SetMyLanguge.
	/// </summary>
	public static readonly Dictionary<string, string> languages = new Dictionary<string, string> { { "English", "_usa" }, { "Srpski", "_srb" }, { "العربية", "_ar" }, { "فارسی", "_ir" } };

	/// <summary>The objects kept across scenes: the SoundManager and the ad SDK's object.</summary>
	public static void BuildPersistent()
	{
		// Everything runs inside EngineHost.Build, so Awake is held back until every object in the
		// lambda exists. The scripts therefore wake with their AudioSource children and sibling
		// components already in place.
		EngineHost.Build(() =>
		{
			foreach (string sound in sounds) Add<AudioSource>("SoundManager/" + sound);
			Obj("SoundManager").AddComponent<SoundManager>();
			// Both components go on the one ZenvirixCMS object, because Obj returns the object it
			// found or made on the first call.
			Add<ZenvirixCMS>("ZenvirixCMS");
			Add<NotificationLogic>("ZenvirixCMS");
		});
	}

	public static void Build(string scene)
	{
		// Picks the builder by scene name: an exact match for MainMenu, then the EndMenu_ and
		// scene_ prefixes. For example, "scene_3" goes to Story. Any other name builds nothing, so
		// that scene loads empty.
		if (scene == "MainMenu") MainMenu();
		else if (scene.StartsWith("EndMenu_")) EndMenu();
		else if (scene.StartsWith("scene_")) Story();
	}

	/// <summary>
	/// Builds the main menu: the shared Canvas scripts, the language and name screens, the PopUp
	/// with its eight buttons, the chapter strip with one template item, and the menu buttons.
	/// Every close action goes through MenuManager.PlayStopSingleAnimaton with an animator built
	/// here.
	/// </summary>
	static void MainMenu()
	{
		Add<Aplikacija>("Aplikacija");
		ScenaControler scena = Canvas();
		// The MenuManager is fetched after Canvas() because Canvas() is what adds it to the same
		// object.
		MenuManager menu = scena.GetComponent<MenuManager>();
		Add<NativeManager>("Canvas");

		Animator language = Anim("Canvas/StartLanguage");
		foreach (KeyValuePair<string, string> l in languages)
		{
			// In C# each foreach iteration has its own copy of l, so every button's lambda keeps
			// its own language code.
			Btn("Canvas/StartLanguage/" + l.Key, l.Key, () => ChooseLanguage(l.Value));
		}
		Animator insertName = Anim("Canvas/InsertName");
		Label("Canvas/InsertName/Text", "Type: name <your name>");
		Btn("Canvas/InsertName/ButtonOK", "OK", () => menu.PlayStopSingleAnimaton(insertName));

		PopUpManager popUp = Add<PopUpManager>("Canvas/PopUp");
		Animator popUpAnim = Anim("Canvas/PopUp");
		// One close action shared by the popup buttons. It toggles the PopUp animator through
		// MenuManager.
		UnityAction close = () => menu.PlayStopSingleAnimaton(popUpAnim);
		// All three panels start with empty text.
		foreach (string panel in new[] { "Panel", "PanelPromotion", "PanelOtherPromotion" }) Label("Canvas/PopUp/" + panel + "/Text", "");
		Obj("Canvas/PopUp/PanelOtherPromotion/PromotionOtherImage").AddComponent<Image>().enabled = false;
		popUp.btnUpdate = Btn("Canvas/PopUp/ButtonUpdate", "Update", close);
		popUp.btnUpdateClose = Btn("Canvas/PopUp/ButtonUpdateClose", "Later", close);
		// The two-step buttons first close the popup, then call PopUpManager, in that fixed order.
		popUp.btnPrevious = Btn("Canvas/PopUp/ButtonPrevious", "OK", () => { close(); popUp.ConfirmFinishPrevios(); });
		popUp.btnClosePrevious = Btn("Canvas/PopUp/ButtonClosePrevious", "Close", close);
		popUp.btnPromotion = Btn("Canvas/PopUp/ButtonPromotion", "Play", close);
		popUp.btnPromotionClose = Btn("Canvas/PopUp/ButtonPromotionClose", "Close", close);
		popUp.btnOtherPromotion = Btn("Canvas/PopUp/ButtonOtherPromotion", "Get it", () => { close(); popUp.OtherPromotion(); });
		popUp.btnOtherPromotionClose = Btn("Canvas/PopUp/ButtonOtherPromotionClose", "Close", close);

		// The ScrollRect is wired to its Scrollbar here, as the Inspector would do. Both live
		// under Canvas/Chapters.
		Add<ScrollRect>("Canvas/Chapters/ChapterScroll").horizontalScrollbar = Add<Scrollbar>("Canvas/Chapters/Scrollbar");
		// Every Sprite under Resources/ChapterThumbs is handed to ScrollManager as one array.
		// Resources.LoadAll gives an empty array when there are none.
		Add<ScrollManager>("Canvas/Chapters/ChapterScroll/Scroll").spriteChapterThumb = Resources.LoadAll<Sprite>("ChapterThumbs");
		Add<Scroll>("Canvas/Chapters/ChapterScroll/Scroll");
		HorizontalLayoutGroup layout = Add<HorizontalLayoutGroup>("Canvas/Chapters/ChapterScroll/Scroll");
		layout.spacing = 20;
		layout.padding.left = 10;
		// ButtonEmpty is the single chapter template. It is laid out by the HorizontalLayoutGroup
		// just set on Scroll, with 20 units between items and 10 on the left.
		ChapterItem("Canvas/Chapters/ChapterScroll/Scroll/ButtonEmpty");

		popUp.btnPlay = Btn("Canvas/ButtonPlay", "Play", scena.GoToNextScene);
		Btn("Canvas/ButtonChapters", "Chapters", scena.SetScrollChapters);
		Btn("Canvas/ButtonName", "Name", scena.ShowInsertName);
		Btn("Canvas/ButtonSound", "Sound", SoundManager.SoundSwitch);
		// These three buttons are built with no click action; only the references are handed to
		// ScenaControler.
		scena.btnRemoveAds = Btn("Canvas/ButtonRemoveAds", "Remove ads", null);
		scena.btnRestore = Btn("Canvas/ButtonRestore", "Restore", null);
		scena.btnUnlockAll = Btn("Canvas/ButtonUnlockAll", "Unlock all", null);
	}

	/// <summary>What a language button does: stores the code, closes the screen and shows the list in it.</summary>
	public static void ChooseLanguage(string code)
	{
		// Canvas is found by name at call time, so this only works once MainMenu has built Canvas
		// with MenuManager and ScenaControler. When StartLanguage is absent, the animation step is
		// skipped, but the code is still stored and the chapter list is still refreshed.
		GlobalVariables.SetMyLanguge(code);
		GameObject canvas = GameObject.Find("Canvas");
		Transform screen = canvas.transform.Find("StartLanguage");
		if (screen != null) canvas.GetComponent<MenuManager>().PlayStopSingleAnimaton(screen.GetComponent<Animator>());
		canvas.GetComponent<ScenaControler>().RefreshChapterInterface();
	}

	/// <summary>
	/// Builds the end-of-story menu: the Canvas scripts, the transition cover, a transparent
	/// Bg_EndStory image with two children switched off, one chapter item that also carries
	/// ScrolItemChapter, and the Home and Unlock all buttons.
	/// </summary>
	static void EndMenu()
	{
		Add<Aplikacija>("Aplikacija");
		ScenaControler scena = Canvas();
		Transition();
		Image end = Add<Image>("Canvas/MainMenu/BgIntro/Bg_EndStory");
		// Alpha 0 keeps the image invisible at load; the colour channels stay at 1.
		end.color = new Color(1, 1, 1, 0);
		Obj("Canvas/MainMenu/BgIntro/Bg_EndStory/B2/Lisce").SetActive(false);
		Obj("Canvas/MainMenu/BgIntro/Bg_EndStory/B1/Zvezide_na_nebu").SetActive(false);
		ChapterItem("Canvas/MainMenu/ButtonEmpty").AddComponent<ScrolItemChapter>();
		Btn("Canvas/ButtonHome", "Home", scena.GoToHome);
		scena.btnUnlockAll = Btn("Canvas/ButtonUnlockAll", "Unlock all", null);
	}

	/// <summary>
	/// Builds a story scene. It adds the four story scripts on Aplikacija, one actor per key of
	/// GlobalVariables.storyBook.dicActorsData, the three Me_ pairs, the props, the text box and
	/// the answer chooser. The actor loop relies on Parser.ReadXMLBook having filled the book
	/// first; otherwise no actors are built.
	/// </summary>
	static void Story()
	{
		Add<Aplikacija>("Aplikacija");
		StoryManager story = Add<StoryManager>("Aplikacija");
		Add<ActorManager>("Aplikacija");
		Add<ActionManager>("Aplikacija");
		ScenaControler scena = Canvas();
		Transition();
		Add<AudioSource>("Canvas/Panel");
		Add<Image>("Canvas/Panel/Image");
		Add<Animator>("Canvas/Panel/Image");
		foreach (string weather in new[] { "Rain", "HeavyRain" }) Add<AudioSource>("Canvas/Panel/Image/" + weather);
		Obj("Canvas/Panel/Image/WhiteSmoke");
		Add<Animator>("Canvas/Panel/ImageHolder");

		foreach (string name in GlobalVariables.storyBook.dicActorsData.Keys) Actor(name);
		foreach (string partner in new[] { "Michael", "Steven", "Andrew" }) Me("Canvas/Panel/Talk/Me_" + partner);
		foreach (string prop in props) Obj("Canvas/Panel/Talk/" + prop);
		Add<Animator>("Canvas/Panel/Talk/BasketballMoving/Ball");
		Add<ParticleSystem>("Canvas/Panel/Talk/Particle/Effect");

		TextBox textBox = Add<TextBox>("Canvas/Panel/Talk/TextBox");
		Anim("Canvas/Panel/Talk/TextBox");
		Label("Canvas/Panel/Talk/TextBox/Text", "");
		Btn("Canvas/Panel/Talk/ButtonEOL", "Show all", textBox.EndOfLine);
		Btn("Canvas/Panel/Talk/ButtonNext", "Next", textBox.Next);

		// The black cover starts 3000 units above its anchor, out of view.
		Obj("Canvas/Panel/Talk/BlackCoverChoiceser").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 3000);
		story.choiceser = Obj("Canvas/Panel/Talk/BlackCoverChoiceser/Choiceser");
		Anim("Canvas/Panel/Talk/BlackCoverChoiceser/Choiceser");
		story.choiceser.AddComponent<AnimationEventController>();
		story.listBtnAnswers = new List<GameObject>();
		story.listAnswerThumbs = Resources.LoadAll<Sprite>("AnswerThumbs");
		// Exactly four answer slots are built, Answer0 to Answer3, and listBtnAnswers holds them
		// in that order.
		for (int i = 0; i < 4; i++)
		{
			string path = "Canvas/Panel/Talk/BlackCoverChoiceser/Choiceser/Answer" + i;
			GameObject answer = Obj(path);
			// answer is declared inside the loop body, so each lambda captures its own slot and
			// ChoseAnswer receives the object that was clicked.
			Btn(path, "", () => story.ChoseAnswer(answer));
			Anim(path);
			Add<Image>(path + "/Thumb/Image");
			story.listBtnAnswers.Add(answer);
		}

		Btn("Canvas/ButtonHome", "Home", scena.GoToHome);
		Btn("Canvas/ButtonSound", "Sound", SoundManager.SoundSwitch);
	}

	/// <summary>
	/// Builds one actor under Canvas/Panel/Talk/Actor_&lt;name&gt;. The tag records the side: "Me"
	/// is Left, names starting with Narator are Center, and all others are Right. For example,
	/// "Narator_Clock" is Center and gets no body or Cloud, only the Clock animator and its two
	/// child objects.
	/// </summary>
	static void Actor(string name)
	{
		string path = "Canvas/Panel/Talk/Actor_" + name;
		GameObject actor = Anim(path).gameObject;
		actor.tag = name == "Me" ? "Left" : name.StartsWith("Narator") ? "Center" : "Right";
		actor.AddComponent<AnimationEventController>();
		Add<Image>(path + "/emotion");
		Obj(path + "/HolderTexBox/PositionTexBox");
		if (!name.StartsWith("Narator"))
		{
			Me(path);
			Add<Animator>(path + "/HolderTexBox/Cloud");
		}
		if (name == "Narator") Add<Animator>(path + "/HolderTexBox/Image/Shadow/Mic");
		if (name == "Narator_SchoolBell") Add<Animator>(path + "/HolderTexBox/Image/Shadow");
		if (name == "Narator_Clock")
		{
			Add<Animator>(path + "/HolderTexBox/Image/Shadow/Clock");
			Obj(path + "/HolderTexBox/Image/Shadow/Clock/mala");
			Obj(path + "/HolderTexBox/Image/Shadow/Clock/velika");
		}
		// This uses Contains, not equality, so any name holding Phone anywhere gets a Phone
		// animator, Narator names included.
		if (name.Contains("Phone")) Add<Animator>(path + "/Phone");
		if (name == "Ana") Add<ParticleSystem>(path + "/Money");
		if (name == "Me") Obj(path + "/blindfold");
		if (hats.Contains(name)) Obj(path + "/Hat");
	}

	/// <summary>Body and hair of the protagonist, on an actor or on a "Me_" pair object ("You").</summary>
	static void Me(string path)
	{
		// There are two layouts. On an actor, the parts hang off the actor path itself. On a Me_
		// pair, they go under You, the pair also gets an Animator, and the front hair sits one
		// level deeper under Image. For example, .../Me_Steven builds
		// .../Me_Steven/You/Kosa_Iza/Straight and .../Me_Steven/You/Image/Kosa_Ispred/Straight.
		bool pair = path.Contains("/Me_");
		if (pair) Anim(path);
		string body = pair ? path + "/You" : path;
		Add<Image>(body + "/Telo");
		foreach (string hair in hairstyles)
		{
			Add<Image>(body + "/Kosa_Iza/" + hair);
			Add<Image>(body + (pair ? "/Image" : "") + "/Kosa_Ispred/" + hair);
		}
	}

	static GameObject ChapterItem(string path)
	{
		// A chapter entry is a 300 by 400 button with no Text child and no click action, plus its
		// image, lock, slider and texts. The object is returned so callers can add more components
		// to it.
		Btn(path, null, null).GetComponent<RectTransform>().sizeDelta = new Vector2(300, 400);
		Add<Image>(path + "/Chapter_Img");
		Label(path + "/Chapter/Text", "");
		Add<Image>(path + "/ImgLock");
		Add<Slider>(path + "/Slider");
		Label(path + "/Slider/TextTime", "");
		Add<Image>(path + "/ButtonWatchVideo");
		return Obj(path);
	}

	static ScenaControler Canvas()
	{
		// These are the four scripts every menu and story scene puts on Canvas. ScenaControler is
		// returned because each builder wires buttons to it.
		ScenaControler scena = Add<ScenaControler>("Canvas");
		Add<MenuManager>("Canvas");
		Add<AudioSource>("Canvas");
		Add<TestStrt>("Canvas");
		return scena;
	}

	static void Transition()
	{
		// EndMenu and Story call this; MainMenu does not. The cover's animator starts closed
		// through Anim.
		Anim("Canvas/TransitionCover").gameObject.AddComponent<AnimationEventController>();
	}

	/// <summary>The object at a path from a root of the scene being built, made with its parents when missing.</summary>
	public static GameObject Obj(string path)
	{
		// Walks the path one name at a time. The first part is matched only among roots whose
		// scene is the active one, so a same-named root kept across scenes is not reused. Each
		// missing part is created and parented to the previous one. Repeated calls return the same
		// object, which lets the builders call Obj and Add on one path many times.
		string[] parts = path.Split('/');
		GameObject root = SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(r => r.name == parts[0]) ?? new GameObject(parts[0]);
		Transform t = root.transform;
		foreach (string part in parts.Skip(1))
		{
			// When two children share a name, Find returns the first, and later parts descend from
			// it.
			Transform child = t.Find(part);
			if (child == null)
			{
				child = new GameObject(part).transform;
				child.SetParent(t);
			}
			t = child;
		}
		return t.gameObject;
	}

	static T Add<T>(string path) where T : Component
	{
		GameObject go = Obj(path);
		// The existing component of type T is returned when there is one, so a path built twice
		// keeps one component of each type.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>An animated object; closed until MenuManager opens it.</summary>
	static Animator Anim(string path)
	{
		Animator anim = Add<Animator>(path);
		// SetBool runs on every call, so each build starts the animator with IsOpen false.
		anim.SetBool("IsOpen", false);
		return anim;
	}

	static Text Label(string path, string text)
	{
		Text label = Add<Text>(path);
		// The text is set even when the component already existed, so the last call on a path
		// wins.
		label.text = text;
		return label;
	}

	static Button Btn(string path, string label, UnityAction click)
	{
		// Every button gets a Button and an Image on the same object. A null label adds no Text
		// child. A null click adds no listener, and otherwise the action is stored as a persistent
		// listener, the kind the Inspector wiring makes.
		Button button = Add<Button>(path);
		Add<Image>(path);
		if (label != null) Label(path + "/Text", label);
		if (click != null) button.onClick.AddPersistentListener(click);
		return button;
	}
}
