using UnityEngine;
using UnityEngine.SceneManagement;

public class AnimationEventController : MonoBehaviour {

    ScenaControler _scenaControler;
    StoryManager _storyManager;
    ActorManager _actorManager;

    void Start() {
        _scenaControler = GameObject.Find("Canvas").GetComponent<ScenaControler>();

        // The story managers exist only in story scenes. In MainMenu and EndMenu scenes these
        // fields stay null, so events that use them must not fire there.
        if (SceneManager.GetActiveScene().name != "MainMenu") {
            if (!SceneManager.GetActiveScene().name.Contains("EndMenu")) {
                _storyManager = GameObject.Find("Aplikacija").GetComponent<StoryManager>();
                _actorManager = GameObject.Find("Aplikacija").GetComponent<ActorManager>();
            }
        }
    }

    /// <summary>
    /// Poziva se na svaki kraj animacija zatvaranja trenutne scene.
    /// Poziva se bez obzira da smo mi na trenutnoj sceni zatvorili odredjeni deo ili sve.
    /// </summary>
    public void GoToNextScene() {

        // isNextScene 2 goes to the end menu, 1 goes to the next scene, and any other value goes
        // home.
        if (GlobalVariables.isNextScene == 2) {
            _scenaControler.GoToEndMenuAfterAnim();
        }
        else if (GlobalVariables.isNextScene == 1) {
            _scenaControler.GoToNextSceneAfterAnima();
        }
        else {
            _scenaControler.GoToHomeAfterAnim();
        }
    }

    /// <summary>
    /// Poziva se sa eventa animacije trenutnog aktera.
    /// Kraj pomeranja akter sa desne pozadine na levu.
    /// </summary>
    public void ActorFinishLeftToRigh() {
        Transform trans = this.gameObject.transform;
        // The Choiceser object also plays this animation but never moves the text box.
        if (trans != null && this.gameObject.name != "Choiceser") {
            // At the end of this move only the protagonist takes the text box. Other actors are
            // leaving the scene.
            if (trans.name == "Actor_Me") {
                _storyManager._textBox.SetPosition(trans);
            }
            else {
                Debug.Log("-+-" + trans.name + " izlazi sa scene");
            }
        }
    }

    /// <summary>
    /// Poziva se sa eventa animacije trenutnog aktera.
    /// Kraj pomeranja akter sa leve pozadine na desnu.
    /// </summary>
    public void ActorFinishRightToLeft() {
        Transform trans = this.gameObject.transform;
        if (trans != null && this.gameObject.name != "Choiceser") {
            // This is the mirror of ActorFinishLeftToRigh: every actor except the protagonist
            // takes the text box.
            if (trans.name != "Actor_Me") {
                _storyManager._textBox.SetPosition(trans);
            }
            else {
                Debug.Log("-+-" + trans.name + " izlazi sa scene");
            }
        }
    }

    #region Blindfold-Animation

    /// <summary>
    /// Poziva se za animaciju Kranja 
    /// </summary>
    /// <param name="i"></param>
    public void AnswerShow(int i) {
        _storyManager.AnswerAnimation(i);
    }
    #endregion
    #region ActorController

    /// <summary>
    /// Animation events pass an int. 1 shows the current actor and any other value hides it.
    /// </summary>
    public void SetActiveCurrentActor(int isShow) {
        _actorManager.ShowCurrentActor(isShow == 1);
    }
    #endregion
    #region Sounds

    public void SoundOn(string clip) {
        SoundManager.SoundAction(clip);
    }

    #endregion

    #region ChoicesersCallBack

    public void ChoiceserFinish() {
        _actorManager.CheckFinishChoiceser();
    }

    public void KissAnimationFinish() {
        _storyManager._textBox.Next();
    }
    #endregion
}
