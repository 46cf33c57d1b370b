/*
 * Turns a story action, picked by its function string, into calls on ActorManager, StoryManager,
 * SoundManager, GlobalVariables and an analytics singleton. Start looks up both managers on the
 * "Aplikacija" object, so DoAction can only work after Start has run. Parameters are read by
 * position from action.listParameter, and each case reads only the indexes it needs, mostly 0 and
 * sometimes 1. An unknown function name is logged as an error, and a null function is only logged.
 */
using UnityEngine;
using UnityEngine.UI;

//*
// * Obezbedjuje da za svaku akciju koja je definisana u kodu i title-u, pogadja se odgovarajuca funkcija
// * u okviru unity aplikacija.
//*/
public class ActionManager : MonoBehaviour {

    /// <summary>
    /// Although public, this field is overwritten in Start with the component found on
    /// "Aplikacija", so a value set in the Inspector does not survive.
    /// </summary>
    public ActorManager _actorManager;
    StoryManager _storyManager;

    /// <summary>
    /// Both managers are found by object name, so the scene must contain an object called
    /// "Aplikacija" that carries both components.
    /// </summary>
    private void Start() {
        _actorManager = GameObject.Find("Aplikacija").GetComponent<ActorManager>();
        _storyManager = GameObject.Find("Aplikacija").GetComponent<StoryManager>();
    }

    /// <summary>
    /// Each case expects listParameter to hold as many entries as it indexes. For example,
    /// "ChangeClothesOther" with ["Jacket", "Ellen"] calls ActorManager.ChangeClothes("Jacket",
    /// "Ellen"), while a one-entry list would throw when index 1 is read.
    /// </summary>
    public void DoAction(ActionStory action) {
        if (action.function != null) {
            // Promena odece
            switch (action.function) {

                // Promena glavne protagonisitkinje
                case "ChangeClothes":
                ChangeClothes(action.listParameter[0]);
                break;
                // Promena ostalih
                case "ChangeClothesOther":
                ChangeClothesOther(action.listParameter[0], action.listParameter[1]);
                break;

                // Promena frizura
                case "ChangeHairstyle": // protagonista
                // The protagonist is addressed by the fixed actor key "Me", the same key that
                // ChangeClothes passes.
                _actorManager.ChangeHairStyle(action.listParameter[0], "Me");
                break;
                case "ChangeHairstyleOther":
                _actorManager.ChangeHairStyle(action.listParameter[0], action.listParameter[1]);
                break;

                //ANIMATION
                case "AnimationActor":
                // AnimationActor stores the name in GlobalVariables.strAnimActor and plays it on
                // the current actor; the same name is then handed to the text box cloud check.
                AnimationActor(action.listParameter[0]);
                _storyManager._textBox.CheckCloud(action.listParameter[0]);
                break;
                case "AnimationActorStop":
                AnimationActor(action.listParameter[0]);
                _actorManager.AnimationActorCurrActor();
                _storyManager._textBox.CheckCloud(action.listParameter[0]);
                break;
                case "BasketballAnim":
                _storyManager.BallAnimation(action.listParameter[0]);
                break;
                case "BasketBall":
                _storyManager.BallSetActive(action.listParameter[0]);
                break;
                case "PaperAnim":
                _storyManager.PaperAnimation();
                break;
                case "PhotoAnim":
                _storyManager.PhotoAnimation();
                break;
                case "MomentAnimStay":
                _storyManager.MomentAnimationStay(action.listParameter[0]);
                break;
                case "MomentAnim":
                _storyManager.MomentAnimation();
                break;
                case "MomentAnim1":
                _storyManager.MomentAnimation1();
                break;
                case "MomentAnim2":
                _storyManager.MomentAnimation2();
                break;
                case "MomentAnim3":
                _storyManager.MomentAnimation3();
                break;
                case "Blindfold":
                _storyManager.Blindfold(action.listParameter[0]);
                break;
                case "BirthdayHat":
                _storyManager.BirthdayHat(action.listParameter[0], action.listParameter[1]);
                break;
                case "Rain":
                _storyManager.Rain(action.listParameter[0]);
                break;
                case "HeavyRain":
                _storyManager.HeavyRain(action.listParameter[0]);
                break;
                case "DreamSequence":
                _storyManager.DreamSequence(action.listParameter[0]);
                break;
                case "FlashlightAnim":
                _storyManager.FlashlightAnimation();
                break;
                case "TeddyBear":
                _storyManager.TeddyBearAnimation();
                break;
                case "Particle":
                _storyManager.ParticleOn(action.listParameter[0]);
                break;
                case "BackgroundShake":
                _storyManager.BackgroundShake();
                break;

                // ZVUK
                case "SoundOn":
                // Sounds are started and stopped by the clip name given as the first parameter.
                SoundManager.SoundAction(action.listParameter[0]);
                break;
                case "SoundOff":
                SoundManager.SoundStopAction(action.listParameter[0]);
                break;

                // ANALITICA
                case "AnalitcStoryItem":
                // The event name is built by concatenation, so parameters "5" and "Ring" give
                // "StortyItem|scene|5|item|Ring".
                ZenvirixCMS.Instance.FlurryEvent("StortyItem|scene|" + action.listParameter[0] + "|item|" + action.listParameter[1]);
                break;
                case "LoadFBVideo":
                ZenvirixCMS.Instance.LoadFbVideo(action.listParameter[0]);
                    break;
                case "NextScene": // Ido na sledecu scenu
                // The raw parameter string is passed on unchanged, and GlobalVariables decides how
                // to read it.
                GlobalVariables.SetNextScene(action.listParameter[0]);
                break;
                case "Finished": // Da li glavna prica ima jos nastavki ili je ovo kraj price
                GlobalVariables.SetFinished(action.listParameter[0]);
                break;

                // MAMA SCENA - CLOCK
                case "ClockSet": // Okretanje kazaljki
                // Both parameters go through int.Parse, so non-numeric text throws
                // FormatException; "3" and "30" set the hands to 3:30.
                _actorManager.ClockSet(int.Parse(action.listParameter[0]), int.Parse(action.listParameter[1]));
                break;
                case "ClockAnima":
                // Only the exact text "On" starts the clock animation, and any other value stops
                // it.
                _actorManager.AnimationClock(action.listParameter[0] == "On");
                break;

                // SCENA 11
                case "ShowChoiceser":
                _storyManager.ShowChoiceser();
                break;

                // SCENA 16
                case "LightRoom":
                // "On" restores a white tint on the background image, and any other value darkens
                // it to an even grey of about 0.26 per channel.
                if (action.listParameter[0] == "On") {
                    GameObject.Find("Canvas/Panel/Image").GetComponent<Image>().color = Color.white;
                }
                else {
                    GameObject.Find("Canvas/Panel/Image").GetComponent<Image>().color = new Color(0.25882354f, 0.25882354f, 0.25882354f);
                }
                break;


                // SCENA 5
                case "StevenKiss":
                // The plain kiss cases only store the actor and mode unless the mode is "Move";
                // they are performed later when AnimationEventController.ChoiceserFinish calls
                // CheckFinishChoiceser. The "NoChoser" variants call CheckFinishChoiceser at once,
                // so the stored animation plays immediately.
                _actorManager.KissAnimation("Steven", action.listParameter[0]);
                break;
                case "StevenKissNoChoser":
                _actorManager.KissAnimation("Steven", action.listParameter[0]);
                _actorManager.CheckFinishChoiceser();
                break;

                // SCENA 12
                case "MichaelKiss":
                _actorManager.KissAnimation("Michael", action.listParameter[0]);
                break;
                case "MichaelKissNoChoser":
                _actorManager.KissAnimation("Michael", action.listParameter[0]);
                _actorManager.CheckFinishChoiceser();
                break;

                // SCENA 16
                case "AndrewKiss":
                _actorManager.KissAnimation("Andrew", action.listParameter[0]);
                break;
                case "AndrewKissNoChoser":
                _actorManager.KissAnimation("Andrew", action.listParameter[0]);
                _actorManager.CheckFinishChoiceser();
                break;

                case "PedroFlower":
                // The actor is fixed to "Pedro", and the parameter is stored as the mode before
                // the Flower_Pedro object is shown and brought to the front.
                _actorManager.FlowerAnimation("Pedro", action.listParameter[0]);
                    break;
                default:
                // An unhandled name only logs an error and throws nothing, so the story goes on.
                Debug.LogError("Ne postoji HANDLER za funkciju : " + action.function);
                break;
            }
        }
        else {
            // A null function marks a story line that carries no action, and it is only logged.
            Debug.Log("Nema akcije za ovaj deo price!!!");
        }
    }


    /// <summary>
    /// Calling ActorManager.ChangeClothes with "Me" also saves the outfit through
    /// GlobalVariables.SetMyClothes.
    /// </summary>
    private void ChangeClothes(string typeClothe) {
        _actorManager.ChangeClothes(typeClothe, "Me");
    }

    private void ChangeClothesOther(string typeClothe, string actor) {
        _actorManager.ChangeClothes(typeClothe, actor);
    }

    /// <summary>
    /// The order matters: strAnimActor must be set before AnimationActorCurrActor, which reads it
    /// and then resets it to "none", so each value is used only once.
    /// </summary>
    private void AnimationActor(string anima) {
        GlobalVariables.strAnimActor = anima;
        _actorManager.AnimationActorCurrActor();
    }

}
