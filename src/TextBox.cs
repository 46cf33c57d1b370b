/*
 * Types story text into a speech box one character at a time and switches the end-of-line and Next
 * buttons around it. StoryManager hands a Line to ShowLine, then SetPosition moves the box onto an
 * actor and starts its open animation. Typing begins in AnimScaleFinish, which runs the ShowText
 * coroutine on text wrapped by FormatLine. While typing, ButtonEOL lets EndOfLine show the whole
 * line at once; afterwards ButtonNext calls Next, which asks StoryManager for the following line.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextBox : MonoBehaviour
{
	StoryManager _storyManager;
	public ActorManager _actorManager;

	Text textLine;

	Button btnEndOfLine;
	public Button btnNext;
	bool isShowTextProgress = false;
	Line _line;

	MenuManager _menuManager;

	void Awake(){
		_menuManager = GameObject.Find("Canvas").GetComponent<MenuManager>();

		_storyManager = GameObject.Find("Aplikacija").GetComponent<StoryManager>();
		// Registers this box with StoryManager, which has no lookup of its own for it.
		_storyManager._textBox = this;

		_actorManager = GameObject.Find("Aplikacija").GetComponent<ActorManager>();

		textLine = this.transform.Find("Text").GetComponent<Text>();
		btnEndOfLine = this.transform.parent.Find("ButtonEOL").GetComponent<Button>();
		btnNext = this.transform.parent.Find("ButtonNext").GetComponent<Button>();

		if (LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir")
		{
			textLine.alignment = TextAnchor.UpperRight;
		}
		else
		{
			textLine.alignment = TextAnchor.UpperLeft;
		}
	}

	void Start () {
		btnEndOfLine.gameObject.SetActive(false);
		btnNext.gameObject.SetActive(false);
	}

	private IEnumerator ShowText(object lineO){
		ShowTextStarted();

		string line = (string)lineO;
		textLine.text = string.Empty;

		if (LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir")
		{
			// For these languages each line is revealed from its end: "abc" shows "c", "bc", then
			// "abc". Finished lines are kept in oldStr with a line break.
			string[] linesToDisplay = line.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
			string oldStr = string.Empty;
			foreach(string lineToDisplay in linesToDisplay)
			{
				for (int i = 1; i <= lineToDisplay.Length; i++)
				{
					textLine.text = oldStr  + lineToDisplay.Substring(lineToDisplay.Length-i, i);
					yield return new WaitForSeconds(0.03f);
				}
				oldStr = textLine.text;
				oldStr = oldStr + Environment.NewLine;
				textLine.text = oldStr;
				yield return new WaitForSeconds(0.03f);
			}
		}else{
			for (int i = 1; i <= line.Length; i++) {
				textLine.text = line.Substring(0, i);
				yield return new WaitForSeconds(0.03f);
			}
		}

		ShowTextEnded();
	}

	void ShowTextStarted(){
		isShowTextProgress = true;
		btnEndOfLine.gameObject.SetActive(true);
		btnNext.gameObject.SetActive(false);
		_actorManager.AnimationNaratorSet(true);
	}

	void ShowTextEnded(){
		btnEndOfLine.gameObject.SetActive(false);
		btnNext.gameObject.SetActive(true);
		isShowTextProgress = false;
		_actorManager.AnimationNaratorSet(false);
	}

	public void SetText(string strText){
		// Stopping by name works because ShowText is started with the string overload of
		// StartCoroutine.
		StopCoroutine("ShowText");
		textLine.text = FormatLine(strText);
		isShowTextProgress = false;
	}

	public void EndOfLine(){
		StopCoroutine("ShowText");
		// Needs a stored line; it shows the full formatted text and swaps ButtonEOL for
		// ButtonNext.
		textLine.text = FormatLine(_line.textLine);
		isShowTextProgress = false;
		btnEndOfLine.gameObject.SetActive(false);
		btnNext.gameObject.SetActive(true);
	}

	public void Next(){
		textLine.text = string.Empty;

		SoundManager.StopAllEffect();

		btnNext.gameObject.SetActive(false);
		_storyManager.Next();
	}

	/// <summary>
	/// Only stores the line; typing waits for AnimScaleFinish.
	/// </summary>
	public void ShowLine(Line tempLine){
		_line = tempLine;
	}

	public void AnimScaleFinish() {
		if (_line != null) {
			StartCoroutine("ShowText", FormatLine(_line.textLine));
		}
		SetColor();
	}

	public void SetPosition(Transform actor){
		this.transform.SetParent(actor.Find("HolderTexBox/PositionTexBox"));
		this.transform.SetAsLastSibling();
		this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

		// When the open animation does not start, typing begins immediately; otherwise
		// AnimScaleFinish is left to be called later.
		bool animStarted = _menuManager.PlayOpenSingleAnimaton(this.gameObject.GetComponent<Animator>());
		if (!animStarted)
		{
			AnimScaleFinish();
		}
		else
		{
			SetColor();
		}
	}

	/// <summary>
	/// Replaces "****" with the player's name, then wraps at word boundaries when the text exceeds
	/// 32 characters, or 40 for _ar and _ir.
	/// </summary>
	string FormatLine(string strLine){

		int byteToCount = 32;
		if (LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir")
		{
			byteToCount = 40;
		}
		string lineOtput = string.Empty;

		strLine = strLine.Replace("****", GlobalVariables.strMyName);

		if (strLine.Length > byteToCount) {
			string[] wordsArray = strLine.Split(new char[] { ' ' });

			int charsCount = 0;
			for (int i = 0; i < wordsArray.Length; i++) {
				string word = wordsArray[i];
				// charsCount is the current row length with trailing spaces: at 28, a 5-letter
				// word gives 33, not below 32, so a break goes before it and charsCount becomes 6.
				if (charsCount + word.Length < byteToCount) {
					charsCount = charsCount + word.Length + 1;
				} else {
					lineOtput += Environment.NewLine;
					charsCount = word.Length + 1;
				}
				lineOtput += (i == wordsArray.Length) ? word : word + " ";
			}
		}else{
			lineOtput = strLine;
		}

		if (LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir")
		{
			GlobalVariables.SetTackaForArabian(ref lineOtput);
			lineOtput = ArabicSupport.ArabicFixer.Fix(lineOtput , false ,false);
		}

		return lineOtput;
	}

	void SetColor() {
	}

	public void CheckCloud(string strAnimActor){
		if (strAnimActor == "SelfCloud") {
		}

	}
}
