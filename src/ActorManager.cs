/*
 * Keeps the actors of a story scene in a name-to-GameObject dictionary built in Start from the
 * actors listed in GlobalVariables.storyBook, and shows one actor at a time by playing open and
 * stop animations through MenuManager. For each line, SetActor makes the line's actor current,
 * slides the background toward that actor's tag and sets its emotion sprite. Clothes and hair are
 * changed by loading sprites from texture folders through GlobalVariables.GetSpriteByName, and the
 * choice is written back into the storyBook data or into the player's saved look. It also turns
 * clock hands from a coroutine and shows the protagonist kiss and flower objects, whose actor and
 * mode are kept in shared fields between calls. Awake resolves the Canvas and Aplikacija
 * references, and dicActors stays null until Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

//*
// * Klasa koja je zaduzena za pravilno aktiranje likova
//*/
public class ActorManager : MonoBehaviour {

    // Odeca glumaca
    public List<Sprite[]> tex_Actor;

    // Skup svih glumaca
    private Dictionary<string, GameObject> dicActors;

    // Trenutni glumac koji je aktivan
    private string currentActor = "none";
    /// <summary>
    /// Holds the key of the actor whose thought cloud was last opened by "SelfCloud";
    /// "SelfCloudStop" looks it up in dicActors, and it starts as "Me".
    /// </summary>
    private string actorCloud = "Me";

    // MenuManager za animaciju nepotrebnih objetaka
    private MenuManager _menuManager;

    // Za cuvanje Animatora scene
    private Animator anim_backgound;

    private StoryManager _storyManager;

    // Za za Choiceser
    string actor = "none";
    /// <summary>
    /// Together with actor, holds a pending kiss or flower request between KissAnimation(actor,
    /// mode) and CheckFinishChoiceser; "none" means nothing is pending.
    /// </summary>
    string animMode = "none";

    // Za ClockAnim -------------------
    int animaH = 0;
    /// <summary>
    /// animaH and animaMin hold the simulated time that AnimaClock advances; AnimationClock resets
    /// them to 0:00.
    /// </summary>
    int animaMin = 0;

    // Na koji glumac je zadnji bio aktivan
    private string lastShowActor = "none";

    /// <summary>
    /// The background animator lives at one of two hierarchy paths, and the ImageHolder path is
    /// used only when "Canvas/Panel/Image" is absent.
    /// </summary>
    private void Awake() {
        _menuManager = GameObject.Find("Canvas").GetComponent<MenuManager>();
        
        if (GameObject.Find("Canvas/Panel/Image") != null) {
            anim_backgound = GameObject.Find("Canvas/Panel/Image").GetComponent<Animator>();
        }
        else {
            anim_backgound = GameObject.Find("Canvas/Panel/ImageHolder/Image").GetComponent<Animator>();
        }

        _storyManager = GameObject.Find("Aplikacija").GetComponent<StoryManager>();
    }

    // Use this for initialization
    void Start () {
        // For every actor name in the storyBook data, a child called "Actor_<name>" is looked for
        // under Talk; for example, "Ellen" maps to "Actor_Ellen". Names without a matching child
        // are warned about and left out, so later lookups by those names fail. Keys come from a
        // dictionary, so Add never meets a duplicate. Saved clothes other than "Default" and hair
        // other than "Straight" are applied again.
        dicActors = new Dictionary<string, GameObject>();
        Transform now_panel = GameObject.Find("Canvas/Panel/Talk").transform;
        foreach (string name in GlobalVariables.storyBook.dicActorsData.Keys) {
            Transform find = now_panel.Find("Actor_" + name);
            if (find) {
                dicActors.Add(name, find.gameObject);
                if (GlobalVariables.storyBook.dicActorsData[name].clothes != "Default") {
                    ChangeClothes(GlobalVariables.storyBook.dicActorsData[name].clothes, name);
                }
                if (GlobalVariables.storyBook.dicActorsData[name].hair != "Straight") {
                    ChangeHairStyle(GlobalVariables.storyBook.dicActorsData[name].hair, name);
                }
            }
            else {
                Debug.LogWarning("Nema ga odgovarajuci actor : _" + name + "_");
            }
        }

        // ShowActor walks dicActors, so hiding every actor has to wait until the dictionary is
        // filled.
        CloseAll();

        // The player's saved look is applied to "Me" and to at most one pair object. The else-if
        // chain checks Me_Michael, then Me_Steven, then Me_Andrew, and dresses only the first one
        // that exists.
        ChangeClothes(GlobalVariables.strMyChlothes, "Me");
        ChangeHairStyle(GlobalVariables.strMyHairstyle, "Me");

        if (GameObject.Find("Canvas/Panel/Talk/Me_Michael") != null) {
            ChangeClothes(GlobalVariables.strMyChlothes, "MeMichael");
            ChangeHairStyle(GlobalVariables.strMyHairstyle, "MeMichael");
        }
        else if (GameObject.Find("Canvas/Panel/Talk/Me_Steven") != null) {
            ChangeClothes(GlobalVariables.strMyChlothes, "MeSteven");
            ChangeHairStyle(GlobalVariables.strMyHairstyle, "MeSteven");
        }
        else if (GameObject.Find("Canvas/Panel/Talk/Me_Andrew") != null) {
            ChangeClothes(GlobalVariables.strMyChlothes, "MeAndrew");
            ChangeHairStyle(GlobalVariables.strMyHairstyle, "MeAndrew");
        }
    }

    /// <summary>
    /// Zatvara sve aktere na sceni 
    /// </summary>
    public void CloseAll() {
        // "none" is compared against every key; as long as no actor has that name, every actor
        // gets its stop animation and currentActor becomes "none".
        ShowActor("none");
	}

    /// <summary>
    /// Prikazuje akter-a cije se ime prosledjuju kao parametar
    /// </summary>
    /// <param name="name"></param>
    public void ShowActor(string name) {
        // The matching actor gets its open animation, and every other actor gets its stop
        // animation and has its special animation stopped. When PlayOpenSingleAnimaton returns
        // false, the text box scale animation is finished and its scale is forced to one;
        // otherwise CloseTextBox stops the text box animator after a short delay. currentActor is
        // set even when the name matches no key.
        foreach (string actorName in dicActors.Keys) {
            if (name == actorName) {
                bool isOpen = _menuManager.PlayOpenSingleAnimaton(dicActors[actorName].GetComponent<Animator>());
                if (!isOpen) {
                    Debug.Log("!!!!!!!!!! _storyManager._textBox.AnimScaleFinish()");
                    _storyManager._textBox.AnimScaleFinish();
                    _storyManager._textBox.GetComponent<RectTransform>().localScale = Vector3.one;
                }
                else {
                    StartCoroutine("CloseTextBox");
                }
            }
            else {
                _menuManager.PlayStopSingleAnimaton(dicActors[actorName].GetComponent<Animator>());
                AnimationActorStop(dicActors[actorName].transform);
            }
        }
        currentActor = name;
    }

    IEnumerator CloseTextBox() {
        // The 0.05 second wait lets the actor's open animation start before the text box animator
        // is stopped.
        yield return new WaitForSeconds(0.05f);
        _menuManager.PlayStopSingleAnimaton(_storyManager._textBox.GetComponent<Animator>());
    }

    /// <summary>
    /// Prikazuje akter-a cija je akcija zadata u liniji koja se prosledjuje kao parametar
    /// </summary>
    /// <param name="_line"></param>
    public void SetActor(Line _line) {
        // Any exception inside, such as a missing "emotion" child or an actor absent from the
        // storyBook data, is caught and logged with the actor's name instead of being thrown on.
        try {
            // Proverava da li u skupu akter-a nalazi glumac cije je ime dato u liniji
            if (dicActors.ContainsKey(_line.actor)) {
                // Aktivira  se aktivan akter
                ShowActor(_line.actor);
                // The background moves according to the tag of the actor that was just shown.
                BackgroundSet(_line.actor);

                // Aktivira emotikon
                if (!_line.actor.Contains("Narator")) {
                    // Actors whose key contains "Narator" get no emotion. When no sprite is found,
                    // the image is disabled so that the previous emotion does not stay on screen.
                    Sprite emotion = GlobalVariables.GetSpriteEmotion(_line.emotion.ToString(), GlobalVariables.storyBook.dicActorsData[_line.actor]);
                    if (emotion) {
                        // Postavlja se emotikon na PNG koji je zadat u linij-i
                        dicActors[_line.actor].transform.Find("emotion").GetComponent<Image>().enabled = true;
                        dicActors[_line.actor].transform.Find("emotion").GetComponent<Image>().sprite = emotion;
                    }
                    else {
                        dicActors[_line.actor].transform.Find("emotion").GetComponent<Image>().enabled = false;
                    }
                }

            }
            else {
                Debug.LogError("Ne postoji actor : -" + _line.actor + "-");
            }
        }
        catch {
            Debug.LogError("GLUMAC GRESAN: " + _line.actor);
        }
    }

    /// <summary>
    /// Vraca akter-a za koji se prosledio string
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject GetActor(string name) {
        // Unknown names, including "none" after CloseAll, give null.
        if (dicActors.ContainsKey(name)) {
            return dicActors[name];
        }
        return null;
    }

    /// <summary>
    /// Vraca zadnji postavljeni akter
    /// </summary>
    /// <returns></returns>
    public GameObject GetCurrentActor() {
        return GetActor(currentActor);
    }


    #region ACTOR CONTROLL

    /// <summary>
    /// Animira pozadinu scene u kojoj se nalaze akter-i
    /// </summary>
    public void BackgroundSet(string name) {
        // The actor's tag picks a trigger, which is set only when layer 0 is not already in the
        // matching state, so consecutive lines from the same side do not restart the slide. For
        // example, a "Left" actor while the state is "CenterToLeft" sets no trigger, and any other
        // tag logs an error.
        switch (dicActors[name].gameObject.tag) {
            case "Center":
            if (!anim_backgound.GetCurrentAnimatorStateInfo(0).IsName("Center")) {
                    anim_backgound.SetTrigger("goCenter");
                }
                break;
            case "Left":
                if (!anim_backgound.GetCurrentAnimatorStateInfo(0).IsName("CenterToLeft")) {
                    anim_backgound.SetTrigger("goLeftCenter");
                }
                break;
            case "Right":
                if (!anim_backgound.GetCurrentAnimatorStateInfo(0).IsName("CenterToRight")) {
                    anim_backgound.SetTrigger("goRightCenter");
                }
                break;
            default:
                Debug.LogError("BackgroundSet - invalid TAG : " + name);
                break;
        }
    }

    /// <summary>
    /// Menja odecu aktera
    /// </summary>
    /// <param name="typeClothe"></param>
    public void ChangeClothes(string typeClothe, string actorName) {
        // The texture folder depends on actor and outfit, and it defaults to girl_texture. The
        // protagonist and her pair objects use girl_texture1 for the listed outfits, and Peter
        // uses other_texture3 for "Smoking" or other_texture otherwise. Steve matches two checks
        // and the later one wins, so Steve gets other_texture1 while George stays in
        // other_texture; Ellen uses other_texture2.
        string momRootPath = "Texture/girl_texture";

        // Pokusaj sa default
        if (actorName == "Me" || actorName == "MeMichael" || actorName == "MeSteven" || actorName == "MeAndrew") {
            if (typeClothe == "Christmas" ||
                typeClothe == "Sweater" ||
                typeClothe == "Jacket" ||
                typeClothe == "Boho" ||
                typeClothe == "Relaxed" ||
                typeClothe == "Chic" ||
                typeClothe == "Cool" ||
                typeClothe == "PromDress"
                ) {
                momRootPath = "Texture/girl_texture1";
            }
        }
        if (actorName == "Peter") {
            if (typeClothe == "Smoking") {
                momRootPath = "Texture/other_texture3";
            }
            else {
                momRootPath = "Texture/other_texture";
            }
        }
        if (actorName == "Steve" || actorName == "George") {
            momRootPath = "Texture/other_texture";
        }
        if (actorName == "Steve") {
            momRootPath = "Texture/other_texture1";
        }
        if (actorName == "Ellen") {
            momRootPath = "Texture/other_texture2";
        }

        // Ostale odece
        string name_me = actorName;
        // The pair objects reuse the protagonist's sprites. ("Jacket", "MeSteven") loads
        // "Me_Jacket" from girl_texture1 and writes it to the Me_Steven/You/Telo image.
        if (actorName == "MeMichael" || actorName == "MeSteven" || actorName == "MeAndrew") {
            name_me = "Me";
        }

        Sprite sprite_tex = GlobalVariables.GetSpriteByName(name_me + "_" + typeClothe, momRootPath);
        if (sprite_tex != null) {
            // Pair objects are reached by fixed scene paths and record nothing in storyBook. Every
            // other actor, "Me" included, has its outfit recorded in dicActorsData, so it must be
            // present there and in dicActors.
            if (actorName == "MeMichael") {
                GameObject.Find("Canvas/Panel/Talk/Me_Michael/You/Telo").GetComponent<Image>().sprite = sprite_tex;
            }
            else if (actorName == "MeSteven") {
                GameObject.Find("Canvas/Panel/Talk/Me_Steven/You/Telo").GetComponent<Image>().sprite = sprite_tex;
            }
            else if (actorName == "MeAndrew") {
                GameObject.Find("Canvas/Panel/Talk/Me_Andrew/You/Telo").GetComponent<Image>().sprite = sprite_tex;
            }
            else {
                GlobalVariables.storyBook.dicActorsData[actorName].clothes = typeClothe;
                dicActors[actorName].transform.Find("Telo").GetComponent<Image>().sprite = sprite_tex;
            }
        }
        else {
            // A missing sprite only logs and leaves the actor's look unchanged.
            Debug.LogError("Ne postoji tip odece : " + typeClothe);
        }

        // The player's outfit is saved for "Me" whether or not the sprite was found.
        if (actorName == "Me") {
            GlobalVariables.SetMyClothes(typeClothe);
        }
    }


    /// <summary>
    /// Menja frizuru aktera. Bira iz foldera (Texture/girl_texture) varijaciju iste frizure
    /// </summary>
    public void ChangeHairStyle(string typeHair, string actorName) {
        Debug.Log("Menjam hairstyle, promeniti sprite : " + typeHair);

        // Pair objects load the "Me" sprites, the same mapping ChangeClothes uses.
        string name_me = actorName;
        if (actorName == "MeMichael" || actorName == "MeSteven" || actorName == "MeAndrew") {
            name_me = "Me";
        }

        Sprite sprite_tex_back = null;
        Sprite sprite_tex_front = null;
        // "Prom" hair is stored in a separate folder. It is girl_texture1 for "Me" and its pair
        // objects, and other_texture2 for everyone else.
        if (typeHair == "Prom") {
            if (name_me == "Me") {
                sprite_tex_back = GlobalVariables.GetSpriteByName(name_me + "_HairBack_" + typeHair, "Texture/girl_texture1");
                sprite_tex_front = GlobalVariables.GetSpriteByName(name_me + "_HairFront_" + typeHair, "Texture/girl_texture1");
            }
            else {
                sprite_tex_back = GlobalVariables.GetSpriteByName(name_me + "_HairBack_" + typeHair, "Texture/other_texture2");
                sprite_tex_front = GlobalVariables.GetSpriteByName(name_me + "_HairFront_" + typeHair, "Texture/other_texture2");
            }
        }
        else {
            // Every other style comes from girl_texture for any actor; for example, ("Straight",
            // "Ellen") loads "Ellen_HairBack_Straight" and "Ellen_HairFront_Straight".
            sprite_tex_back = GlobalVariables.GetSpriteByName(name_me + "_HairBack_" + typeHair, "Texture/girl_texture");
            sprite_tex_front = GlobalVariables.GetSpriteByName(name_me + "_HairFront_" + typeHair, "Texture/girl_texture");
        }
        // Both the back and the front sprite must exist; if either one is missing, nothing on
        // screen changes.
        if (sprite_tex_back && sprite_tex_front) {

            Transform hairFolder;

            // Iza
            if (actorName == "MeMichael" || actorName == "MeSteven" || actorName == "MeAndrew") {
                // Substring(2) removes the "Me" prefix, so "MeAndrew" gives the path
                // "Canvas/Panel/Talk/Me_Andrew/You/Kosa_Iza". The front layer path below has one
                // extra "Image" level.
                hairFolder = GameObject.Find("Canvas/Panel/Talk/Me_" + actorName.Substring(2) + "/You/Kosa_Iza").transform;
            }
            else {
                GlobalVariables.storyBook.dicActorsData[actorName].hair = typeHair;
                hairFolder = dicActors[actorName].transform.Find("Kosa_Iza");
            }

            // Each hair layer holds one child per style, named after it. The matching child is
            // enabled and gets the sprite, and all its siblings are disabled, so only one style
            // shows; without a matching child, nothing is toggled.
            if (hairFolder.Find(typeHair) != null) {
                foreach (Transform hairFilter in hairFolder) {
                    if(hairFilter.name == typeHair) {
                        hairFilter.GetComponent<Image>().enabled = true;
                        hairFilter.GetComponent<Image>().sprite = sprite_tex_back;
                    }
                    else {
                        hairFilter.GetComponent<Image>().enabled = false;
                    }
                }
            }
            else {
                Debug.LogError("U hijerarhiji ne postoji kosa");
            }

            // Ispred
            if (actorName == "MeMichael" || actorName == "MeSteven" || actorName == "MeAndrew") {
                hairFolder = GameObject.Find("Canvas/Panel/Talk/Me_" + actorName.Substring(2) + "/You/Image/Kosa_Ispred").transform;
            }
            else {
                hairFolder = dicActors[actorName].transform.Find("Kosa_Ispred");
            }

            if (hairFolder.Find(typeHair) != null) {
                foreach (Transform hairFilter in hairFolder) {
                    if (hairFilter.name == typeHair) {
                        hairFilter.GetComponent<Image>().enabled = true;
                        hairFilter.GetComponent<Image>().sprite = sprite_tex_front;
                    }
                    else {
                        hairFilter.GetComponent<Image>().enabled = false;
                    }
                }
            }
            else {
                Debug.LogError("U hijerarhiji ne postoji kosa");
            }
        }
        else {
            Debug.LogError("Ne postoji tip frizure : " + typeHair);
        }

        // The player's saved hairstyle is updated only for "Me", and even when the sprites were not
        // found.
        if (actorName == "Me") {
            GlobalVariables.SetMyHairstyle(typeHair);
        }
    }


    /// <summary>
    /// Each special name plays only when the given actor fits it, for example "Clock" only on
    /// Actor_Narator_Clock, and otherwise an error is logged. Either way strAnimActor is reset to
    /// "none", so a request plays at most once.
    /// </summary>
    public void AnimationActor(Transform currActor) {
        // Specijalne animacija u odnosu od akcije
        if (GlobalVariables.strAnimActor != "none") {
            Debug.Log("+++++++++++ Pustamo animaciju : " + GlobalVariables.strAnimActor);
            if (GlobalVariables.strAnimActor == "Clock" && currActor.name == "Actor_Narator_Clock") {
                _menuManager.PlayOpenSingleAnimaton(currActor.Find("HolderTexBox/Image/Shadow/Clock").GetComponent<Animator>());
            }
            else if (GlobalVariables.strAnimActor == "Phone" && currActor.name.Contains("Phone")) {
                _menuManager.PlayOpenSingleAnimaton(currActor.Find("Phone").GetComponent<Animator>());
            }
            else if (GlobalVariables.strAnimActor == "SelfCloud") {
                _menuManager.PlayOpenSingleAnimaton(currActor.Find("HolderTexBox/Cloud").GetComponent<Animator>());
                // Substring(6) drops the "Actor_" prefix, so "Actor_Me" is stored as "Me".
                // "SelfCloudStop" later stops that actor's cloud whatever currActor is.
                actorCloud = currActor.name.Substring(6);
            }
            else if (GlobalVariables.strAnimActor == "SelfCloudStop") {
                _menuManager.PlayStopSingleAnimaton(dicActors[actorCloud].transform.Find("HolderTexBox/Cloud").GetComponent<Animator>());
            }
            else if (GlobalVariables.strAnimActor == "SchoolBell" && currActor.name == "Actor_Narator_SchoolBell") {
                _menuManager.PlayOpenSingleAnimaton(currActor.Find("HolderTexBox/Image/Shadow").GetComponent<Animator>());
            }
            else if (GlobalVariables.strAnimActor == "Money" && currActor.name == "Actor_Ana") {
                // Calling Stop before Play restarts the money particles from the beginning, even
                // if they are still playing.
                currActor.Find("Money").GetComponent<ParticleSystem>().Stop();
                currActor.Find("Money").GetComponent<ParticleSystem>().Play();
            }
            else {
                Debug.LogError("Neodgovarajuci format funkcije : " + GlobalVariables.strAnimActor + " - za Glumca: " + currActor.name);
            }
            GlobalVariables.strAnimActor = "none";
        }
        else {
            Debug.Log("Neman dodatnih animacija.");
        }
    }

    /// <summary>
    /// Uses the actor last passed to ShowActor, so an actor has to be shown first.
    /// </summary>
    public void AnimationActorCurrActor() {
        AnimationActor(GetCurrentActor().transform);
    }

    /// <summary>
    /// Called from ShowActor for each hidden actor and matched by object name; of the cloud
    /// holders, only Actor_Me has its cloud stopped, and names not listed do nothing.
    /// </summary>
    private void AnimationActorStop(Transform currActor) {
        // Specijalne animacija u odnosu od akcije
        if (currActor.name == "Actor_Narator_Clock") {
            _menuManager.PlayStopSingleAnimaton(currActor.Find("HolderTexBox/Image/Shadow/Clock").GetComponent<Animator>());
        }
        else if (currActor.name.Contains("Phone")) {
            _menuManager.PlayStopSingleAnimaton(currActor.Find("Phone").GetComponent<Animator>());
        }
        else if (currActor.name == "Actor_Me") {
            _menuManager.PlayStopSingleAnimaton(currActor.Find("HolderTexBox/Cloud").GetComponent<Animator>());
        }
        else if (currActor.name == "Actor_Narator_SchoolBell") {
            _menuManager.PlayStopSingleAnimaton(currActor.Find("HolderTexBox/Image/Shadow").GetComponent<Animator>());
        }
    }

    public void AnimationNaratorSet(bool isPlay) {
        // The microphone animation runs only when the current actor key is exactly "Narator".
        if (currentActor == "Narator") {
            Animator targetAnim = GetCurrentActor().transform.Find("HolderTexBox/Image/Shadow/Mic").GetComponent<Animator>();
            if (isPlay) {
                _menuManager.PlayOpenSingleAnimaton(targetAnim);
            }
            else {
                _menuManager.PlayStopSingleAnimaton(targetAnim);
            }
        }
    }
    #endregion
    #region CLOCK_ANIMATION
    /// <summary>
    /// Okretanje kazaljki sata za odredjeno vreme
    /// </summary>
    public void ClockSet(int h, int min) {
        // When the current actor has no clock, AnimaClock is stopped, which ends a running clock
        // animation.
        Transform curr = GetCurrentActor().transform;

        Transform folder = curr.Find("HolderTexBox/Image/Shadow/Clock");
        if(folder == null) {
            StopCoroutine("AnimaClock");
            return;
        }


        RectTransform rectTrans = folder.Find("mala").GetComponent<RectTransform>();
        rectTrans.localRotation = new Quaternion(0, 0, 0, 0);
        // The hour hand turns 30 degrees per hour plus a share for the minutes, counted back from
        // 360 so the hand moves clockwise; 3:30 gives 360 - 30 * 3.5 = 255 degrees.
        rectTrans.Rotate(new Vector3(0, 0, 360 - ((360 / 12) * (h + ((float)min / 60)))));

        rectTrans = folder.Find("velika").GetComponent<RectTransform>();
        rectTrans.localRotation = new Quaternion(0, 0, 0, 0);
        // The minute hand turns 6 degrees per minute, so 30 minutes gives 360 - 180 = 180 degrees.
        rectTrans.Rotate(new Vector3(0, 0, 360 - ((360 / 60) * min)));
    }

    /// <summary>
    /// Aktivira animaciju okretanja sata
    /// </summary>
    public void AnimationClock(bool onOff) {
        // Resetting to 0:00 and stopping any running coroutine before starting a new one keeps two
        // clock coroutines from running at once; both calls use the string name, so the stop finds
        // it.
        this.animaH = 0;
        this.animaMin = 0;
        StopCoroutine("AnimaClock");
        if (onOff) {
            StartCoroutine("AnimaClock");
        }
    }

    /// <summary>
    /// Advances one simulated minute per step and rolls over to the next hour at 60, until animaH
    /// reaches 40, which takes 2400 steps. The 0.005 second wait resumes no earlier than the next
    /// frame, so the speed follows the frame rate.
    /// </summary>
    IEnumerator AnimaClock() {
        ClockSet(animaH, animaMin);
        yield return null;
        while (animaH < 40) {
            animaMin++;
            if (animaMin == 60) {
                animaH++;
                animaMin = 0;
            }
            ClockSet(animaH, animaMin);
            yield return new WaitForSeconds(0.005f);
        }

        
    }

    public void FinishAnimationClock() {
        // Moves the BlackCoverChoiceser object under "Talk" to anchored position (0, 2000).
        GameObject obj = GameObject.Find("Talk").transform.Find("BlackCoverChoiceser").gameObject;
        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 2000);
    }
    #endregion

    #region Protagonist Kiss

    /// <summary>
    /// "Move" runs at once and clears the pending state. Any other mode stays stored until
    /// CheckFinishChoiceser runs it.
    /// </summary>
    public void KissAnimation(string actor, string animMode) {
        this.actor = actor;
        this.animMode = animMode;
        if (animMode == "Move") {
            KissAnimation();
            this.actor = "none";
            this.animMode = "none";
        }
    }

    /// <summary>
    /// Does nothing when no request is pending, so repeated calls are harmless.
    /// </summary>
    public void CheckFinishChoiceser() {
        if(actor != "none") {
            KissAnimation();
            actor = "none";
            animMode = "none";
        }
    }

    public void KissAnimation() {
        // Animator "mode" values: Kiss 1, Slap 2, Push 3. "Move" activates the pair object
        // instead, and every case moves the object to the last sibling so it draws on top.
        switch (animMode) {
            case "Move":
            GameObject.Find("Canvas/Panel/Talk/Me_" + actor).SetActive(true);
            GameObject.Find("Canvas/Panel/Talk/Me_" + actor).transform.SetAsLastSibling();
            break;

            case "Kiss":
            GameObject.Find("Canvas/Panel/Talk/Me_" + actor).GetComponent<Animator>().SetInteger("mode", 1);
            GameObject.Find("Canvas/Panel/Talk/Me_" + actor).transform.SetAsLastSibling();
            break;

            case "Push":
            GameObject.Find("Canvas/Panel/Talk/Me_" + actor).GetComponent<Animator>().SetInteger("mode", 3);
            GameObject.Find("Canvas/Panel/Talk/Me_" + actor).transform.SetAsLastSibling();
            break;

            case "Slap":
            GameObject.Find("Canvas/Panel/Talk/Me_" + actor).GetComponent<Animator>().SetInteger("mode", 2);
            GameObject.Find("Canvas/Panel/Talk/Me_" + actor).transform.SetAsLastSibling();
            break;

        }
    }



    /// <summary>
    /// Poziva se na odredjenim scena, sklanja selektovanog aktora (da se pomeri texBox, da se sakrije od Choiceser-a)
    /// primer: glavna protaginisitkinja se valja po travi i ne zelimo da text prekrije Choiceser za izbor
    /// </summary>
    public void ShowCurrentActor(bool isShow) {
        // Hiding saves currentActor in lastShowActor before CloseAll sets it to "none". It also
        // moves the text box under the actor's PositionTexBox and clears its text. Showing
        // restores that actor, places and clears the text box, and sends the first pair object
        // found to the back; when none exists, Flower_Pedro is deactivated instead.
        if (isShow) {
            Debug.Log(currentActor + " - " + lastShowActor);
            ShowActor(lastShowActor);
            _storyManager._textBox.SetPosition(GetCurrentActor().transform);
            _storyManager._textBox.SetText(string.Empty);

            if (GameObject.Find("Canvas/Panel/Talk/Me_Steven") != null) {
                GameObject.Find("Canvas/Panel/Talk/Me_Steven").transform.SetAsFirstSibling();
            }
            else if (GameObject.Find("Canvas/Panel/Talk/Me_Michael") != null) {
                GameObject.Find("Canvas/Panel/Talk/Me_Michael").transform.SetAsFirstSibling();
            }
            else if (GameObject.Find("Canvas/Panel/Talk/Me_Andrew") != null) {
                GameObject.Find("Canvas/Panel/Talk/Me_Andrew").transform.SetAsFirstSibling();
            }
            else {
                GameObject.Find("Canvas/Panel/Talk/Flower_Pedro").SetActive(false);
            }
        }
        else {
            lastShowActor = currentActor;

            _storyManager._textBox.transform.SetParent(GetCurrentActor().transform.Find("HolderTexBox/PositionTexBox"));
            _storyManager._textBox.transform.SetAsLastSibling();
            _storyManager._textBox.SetText(string.Empty);

            CloseAll();
        }
    }
    #endregion
    #region FLOWER
    public void FlowerAnimation(string actor, string animMode) {
        this.actor = actor;
        this.animMode = animMode;
        FlowerAnimation();
    }

    public void FlowerAnimation() {
        // Transform.Find reaches the flower child even while it is inactive, and it has to be
        // activated first because GameObject.Find on the next line finds only active objects.
        GameObject.Find("Canvas/Panel/Talk").transform.Find("Flower_" + actor).gameObject.SetActive(true);
        GameObject.Find("Canvas/Panel/Talk/Flower_" + actor).transform.SetAsLastSibling();
    }

    #endregion
}
