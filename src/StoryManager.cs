/*
 * Drives a branching story on screen: lines come from the shared GlobalVariables.storyBook, are
 * shown through TextBox and ActorManager, and their actions are run by ActionManager. Advancing
 * calls Next, which fetches a line and hands it to Show. A null line means the current story item
 * is spent, so Show either opens the answer buttons or moves on, cascading through EndOfScene,
 * EndOfChapter and EndOfStory when nothing follows. ChoseAnswer closes the choices, records the
 * pick with storyBook and resumes the story, while the remaining public methods toggle or trigger
 * scene objects found by fixed hierarchy paths under the Canvas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StoryManager : MonoBehaviour {
	MenuManager _menuManager;

	public ActorManager _actorManager;
	public ActionManager _actionManager;
	public TextBox _textBox;

	/// <summary>
	/// Covers the screen while choices are open: ShowChoiceser moves it to (0,0) and ChoseAnswer
	/// parks it at y 3000.
	/// </summary>
	public GameObject _blackCoverChoiceser;
	public GameObject choiceser;
	/// <summary>
	/// ShowChoiceser reads indices 0 to 3, so this list needs at least four buttons.
	/// </summary>
	public List<GameObject> listBtnAnswers;
	public Sprite[] listAnswerThumbs;

	/// <summary>
	/// _textBox is not looked up here because TextBox.Awake assigns itself into it.
	/// </summary>
	void Awake(){
		_menuManager = GameObject.Find("Canvas").GetComponent<MenuManager>();

		_actorManager = GameObject.Find("Aplikacija").GetComponent<ActorManager>();
		_actionManager = GameObject.Find("Aplikacija").GetComponent<ActionManager>();

		_blackCoverChoiceser = GameObject.Find("Talk").transform.Find("BlackCoverChoiceser").gameObject;
	}

	void Start () {
		GlobalVariables.storyBook.ReadCurrentScene();
		// StartStory runs by name 0.2 seconds later, after every Start has run, including
		// TextBox.Start hiding its buttons; renaming StartStory silently breaks this call.
		Invoke("StartStory", 0.2f);
	}

	/// <summary>
	/// Resets the shared story position and shows the line found there at once.
	/// </summary>
	public void ResetStory(){
		GlobalVariables.ResetStory();
		StartStory();
	}

	public void StartStory(){
		Line tmpLine = GlobalVariables.storyBook.GetCurrentLine();
		Show(tmpLine);
	}

	/// <summary>
	/// StartStory reshows the current line while Next advances first; both end in Show.
	/// </summary>
	public void Next(){
		Line tmpLine = GlobalVariables.storyBook.GetNextLine();
		Show(tmpLine);
	}


	/// <summary>
	/// A non-null line goes to the text box and actor, then each of its actions runs in order. A
	/// null line means the current story item has no more lines.
	/// </summary>
	public void Show(Line _line){
		if (_line != null) {
			_textBox.ShowLine(_line);
			_actorManager.SetActor(_line);

			foreach (ActionStory action in _line.actions) {
				_actionManager.DoAction(action);
			}

			// Only a line whose text is exactly this literal hides Next, so the player cannot
			// advance past it.
			if (_line.textLine == "THE END !!!") {
				_textBox.btnNext.gameObject.SetActive (false);
			}

		} else {
			// A spent Choices item opens the answer buttons instead of advancing.
			if (GlobalVariables.storyBook.GetCurrentType() == GlobalEnum.StoryItemType.Choices){
				ShowChoiceser();
			}else{
				Debug.Log("dosli smo do kraja, treba preci na sledeci StoryItem");
				// When a following item exists, its current line goes back through Show; if that
				// line is null too, this branch repeats for the next item.
				StoryItem item = GlobalVariables.storyBook.GetNextStoryItem();
				if (item != null) {
					Show(GlobalVariables.storyBook.GetCurrentLine());
				}else{
					EndOfScene();
				}
			}
		}
	}


	public void EndOfScene(){
		Debug.Log("dosli smo do kraja, treba preci na sledecu scenu");

		// Hides Next and closes all actors before deciding where to go, so neither remains on
		// screen during the transition.
		_textBox.btnNext.gameObject.SetActive(false);
		_actorManager.CloseAll();

		StoryScene _scene = GlobalVariables.storyBook.GetNextScene();
		if (_scene != null) {
			GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToNextScene();
		}else{
			EndOfChapter();
		}
	}

	/// <summary>
	/// When another chapter exists the end menu opens; only when none remains does EndOfStory run.
	/// </summary>
	public void EndOfChapter(){
		Debug.Log("dosli smo do kraja chaptera, treba preci na sledeci");
		StoryChapter _chapter = GlobalVariables.storyBook.GetNextChapter();
		if (_chapter != null) {
			GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToEndMenu();
		}else{
			EndOfStory();
		}
	}

	/// <summary>
	/// Outside the MainMenu scene the end menu opens; inside it the story position is reset and the
	/// next scene loads.
	/// </summary>
	public void EndOfStory(){
		Debug.Log("dosli smo do kraja price, treba preci na sledecu aplikaciju");

		if (SceneManager.GetActiveScene ().name != "MainMenu") {
			GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToEndMenu();
		} else {
			GlobalVariables.ResetStory();
			GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToNextScene();
		}
	}

	
	/// <summary>
	/// Shows the current question as instant text on the speaker and fills up to four answer
	/// buttons.
	/// </summary>
	public void ShowChoiceser(){
		_menuManager.PlayOpenSingleAnimaton(choiceser.GetComponent<Animator>());

		_textBox.btnNext.gameObject.SetActive(false);
		// Clearing the stored line keeps TextBox.AnimScaleFinish from typing over the question,
		// which SetText shows at once.
		_textBox.ShowLine(null);
		_textBox.SetText(GlobalVariables.storyBook.GetCurrentQuestion().textLine);

		_actorManager.SetActor(GlobalVariables.storyBook.GetCurrentQuestion());

		_blackCoverChoiceser.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		// The text box moves under the cover so it stays visible above it; ChoseAnswer moves it
		// back.
		_textBox.transform.SetParent(_blackCoverChoiceser.transform);

		List<Answer> listAnswer = GlobalVariables.storyBook.GetListAnswer();

		// Slots past the answer count are hidden, so two answers show buttons 0 and 1 and hide 2
		// and 3.
		for (int i = 0; i < 4; i++) {
			if (i < listAnswer.Count) {
				listBtnAnswers[i].gameObject.SetActive(true);

				string answer = listAnswer[i].textAnswer;

				// For these two languages the answer goes through the same steps FormatLine uses
				// before display.
				if (LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir")
				{
					GlobalVariables.SetTackaForArabian(ref answer);
					answer = ArabicSupport.ArabicFixer.Fix(answer , false ,false);
				}

				listBtnAnswers[i].transform.Find("Text").GetComponent<Text>().text = answer;

				// proverava da li je uz slova na kraju i _ pa stavlja tu boju na tekst
				Color textColor = Color.white;
				// A suffix after the first underscore picks a tint: "Answer_Red" gives index 6,
				// controlStr "Red", the red tint, and tex becomes "Answer". Unknown suffixes keep
				// white.
				if (listAnswer[i].tex.Contains("Color_") || listAnswer[i].tex.Contains("Answer_") || listAnswer[i].tex.Contains("Text_")) {

					int index = listAnswer[i].tex.IndexOf('_');

					string controlStr = listAnswer[i].tex.Substring(index+1);
					switch (controlStr) {
						case "Red":
							textColor = new Color(199f/255f,41f/255f,41f/255f);
							break;
						case "Blue":
							textColor = new Color(56f/255f,146f/255f,190f/255f);
							break;
						case "Black":
							textColor = Color.black;
							break;
						case "Pink":
							textColor = new Color(233f/255f, 154f/255f, 214f/255f);
							break;
						case "Green":
							textColor = new Color(0f/255f, 191f/255f, 33f/255f);
							break;
						default:
							break;
					}

					// The answer's tex is shortened in place, so the suffix is gone from that
					// Answer object afterwards.
					listAnswer[i].tex = listAnswer[i].tex.Substring(0, index);
				}

				// Looks up "Thumb_" plus the name first, then the bare name; with neither found,
				// the Thumb child is hidden.
				Sprite sprite = GlobalVariables.GetSpriteFromSpriteArray(listAnswerThumbs, "Thumb_" + listAnswer[i].tex);
				if (sprite == null) {
					sprite = GlobalVariables.GetSpriteFromSpriteArray(listAnswerThumbs, listAnswer[i].tex);
				}

				if (sprite!= null) {
					listBtnAnswers[i].transform.Find("Thumb").gameObject.SetActive(true);
					listBtnAnswers[i].transform.Find("Thumb/Image").GetComponent<Image>().sprite = sprite;
					// The parsed tint colors the thumbnail image, not the label.
					listBtnAnswers[i].transform.Find("Thumb/Image").GetComponent<Image>().color = textColor;

				}else{
					listBtnAnswers[i].transform.Find("Thumb").gameObject.SetActive(false);
					listBtnAnswers[i].transform.Find("Thumb/Image").GetComponent<Image>().sprite = null;
				}

			}else{
				listBtnAnswers[i].gameObject.SetActive(false);
				listBtnAnswers[i].transform.Find("Text").GetComponent<Text>().text = "Answer" + i.ToString();
			}
			// Every slot's background returns to white, undoing the green ChoseAnswer paints on a
			// picked button.
			listBtnAnswers[i].GetComponent<Button>().image.color =  Color.white;

		}
	}

	/// <summary>
	/// Plays each active button's open animation in list order, 0.5 seconds apart, after waiting
	/// one frame.
	/// </summary>
	IEnumerator AnswerAnimation() {
		yield return null;
		for (int i = 0; i < listBtnAnswers.Count; i++) {
			if (listBtnAnswers[i].gameObject.activeSelf) {
				yield return new WaitForSeconds(0.5f);
				_menuManager.PlayOpenSingleAnimaton(listBtnAnswers[i].GetComponent<Animator>());
			}
		}
	}

	public void AnswerAnimation(int i) {
		if (listBtnAnswers[i].gameObject.activeSelf) {
			_menuManager.PlayOpenSingleAnimaton(listBtnAnswers[i].GetComponent<Animator>());
		}
	}

	/// <summary>
	/// A button not in listBtnAnswers gives index -1, so no answer is recorded and no actions run,
	/// but the choices still close.
	/// </summary>
	public void ChoseAnswer(GameObject goBtn){
		List<ActionStory> listAction = null;
		int i = listBtnAnswers.IndexOf(goBtn);
		if (i >= 0) {
			listBtnAnswers[i].GetComponent<Button>().image.color = Color.green;
			listAction = GlobalVariables.storyBook.SetAnswer(i);
		}

		// Undoes ShowChoiceser: the text box returns to the cover's parent and the cover moves off
		// screen.
		_textBox.transform.SetParent(_blackCoverChoiceser.transform.parent);
		_blackCoverChoiceser.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 3000);

		_menuManager.PlayStopSingleAnimaton(choiceser.GetComponent<Animator>());
		_textBox.btnNext.gameObject.SetActive(true);
		_textBox.SetText(string.Empty);

		// The answer's actions run after StartStory, so they follow the actions of the line it
		// shows.
		StartStory();

		if (listAction != null) {
			foreach (ActionStory action in listAction)
			{
				_actionManager.DoAction(action);
			}
		}

		// Stops the open animation on every button, hidden ones included.
		for (int j = 0; j < listBtnAnswers.Count; j++) {
			_menuManager.PlayStopSingleAnimaton(listBtnAnswers[j].GetComponent<Animator>());
		}
	}

	/// <summary>
	/// Any trigger other than "Fly" fires "Catch".
	/// </summary>
	public void BallAnimation(string trigger){
		Animator anim = GameObject.Find("Canvas/Panel/Talk/BasketballMoving/Ball").GetComponent<Animator>();
		if (trigger == "Fly") {
			anim.SetTrigger("Fly");
		}else{
			anim.SetTrigger("Catch");
		}
	}

	public void BallSetActive(string active){
		// GameObject.Find returns only active objects, so a possibly hidden child is reached with
		// transform.Find from an active parent; only "On" shows it, any other value hides it.
		GameObject goBall = GameObject.Find("Canvas/Panel/Talk").transform.Find("BasketballMoving").gameObject;
		goBall.SetActive(active == "On");
	}

	public void PaperAnimation(){
		// Found with GameObject.Find, so this object must already be active when called.
		GameObject goPaperAnim = GameObject.Find("Canvas/Panel/Talk/PaperFlaying");
		goPaperAnim.SetActive(true);
	}

	public void PhotoAnimation(){
		GameObject goPhotoAnim = GameObject.Find("Canvas/Panel/Talk/FoundPhoto");
		goPhotoAnim.SetActive(true);
	}

	public void MomentAnimationStay(string active){
		GameObject goMoment = GameObject.Find("Canvas/Panel/Talk").transform.Find("MomentStay").gameObject;
		goMoment.SetActive(active == "On");
	}

	public void MomentAnimation(){
		GameObject goMoment = GameObject.Find("Canvas/Panel/Talk/Moment");
		goMoment.SetActive(true);

	}

	public void MomentAnimation1(){
		GameObject goMoment = GameObject.Find("Canvas/Panel/Talk/Moment1");
		goMoment.SetActive(true);
	}

	public void MomentAnimation2(){
		GameObject goMoment = GameObject.Find("Canvas/Panel/Talk/Moment2");
		goMoment.SetActive(true);
	}

	public void MomentAnimation3(){
		GameObject goMoment = GameObject.Find("Canvas/Panel/Talk/Moment3");
		goMoment.SetActive(true);
	}

	public void Blindfold(string active){
		GameObject go = GameObject.Find("Canvas/Panel/Talk/Actor_Me").transform.Find("blindfold").gameObject;
		go.SetActive(active == "On");
	}

	/// <summary>
	/// Only the six listed actor names are handled; any other name changes nothing.
	/// </summary>
	public void BirthdayHat(string actor, string active) {
		switch (actor) {
		case "Ellen":
			GameObject goE = GameObject.Find("Canvas/Panel/Talk/Actor_Ellen").transform.Find("Hat").gameObject;
			goE.SetActive(active == "On");
			break;
		case "Peter":
			GameObject goP = GameObject.Find("Canvas/Panel/Talk/Actor_Peter").transform.Find("Hat").gameObject;
			goP.SetActive(active == "On");
			break;
		case "George":
			GameObject goG = GameObject.Find("Canvas/Panel/Talk/Actor_George").transform.Find("Hat").gameObject;
			goG.SetActive(active == "On");
			break;
		case "Luke":
			GameObject goL = GameObject.Find("Canvas/Panel/Talk/Actor_Luke").transform.Find("Hat").gameObject;
			goL.SetActive(active == "On");
			break;
		case "Scarlett":
			GameObject goS = GameObject.Find("Canvas/Panel/Talk/Actor_Scarlett").transform.Find("Hat").gameObject;
			goS.SetActive(active == "On");
			break;
		case "Steve":
			GameObject goSt = GameObject.Find("Canvas/Panel/Talk/Actor_Steve").transform.Find("Hat").gameObject;
			goSt.SetActive(active == "On");
			break;
		default:
			break;
		}

	}

	public void Rain(string active){
		GameObject goRain = GameObject.Find("Canvas/Panel/Image").transform.Find("Rain").gameObject;
		goRain.SetActive(active == "On");
	}

	public void HeavyRain(string active){
		GameObject goRain = GameObject.Find("Canvas/Panel/Image").transform.Find("HeavyRain").gameObject;
		goRain.SetActive(active == "On");
	}

	public void DreamSequence(string active){
		GameObject goSmoke = GameObject.Find("Canvas/Panel/Image").transform.Find("WhiteSmoke").gameObject;
		goSmoke.SetActive(active == "On");
	}

	public void FlashlightAnimation(){
		GameObject go = GameObject.Find("Canvas/Panel/Talk/ThrowFlashlight");
		go.SetActive(true);
	}

	public void TeddyBearAnimation(){
		GameObject go = GameObject.Find("Canvas/Panel/Talk/TeddyBear");
		go.SetActive(true);
	}

	/// <summary>
	/// "On" activates the object and enables emission; any other value only disables emission and
	/// leaves the object active.
	/// </summary>
	public void ParticleOn(string onOff){
		GameObject go = GameObject.Find("Canvas/Panel/Talk/Particle");
		if (onOff == "On") {
			go.SetActive(true);
			go.GetComponentInChildren<ParticleSystem>().enableEmission = true;
		} else {
			go.GetComponentInChildren<ParticleSystem>().enableEmission = false;
		}
	}

	public void BackgroundShake(){
		GameObject go = GameObject.Find("Canvas/Panel/ImageHolder");
		go.GetComponent<Animator>().SetTrigger("Turbulance");
	}

}
