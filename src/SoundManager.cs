/*
 * Keeps one persistent set of named sound-effect children and a global on/off switch for the
 * game's audio. Awake keeps the object across scene loads, destroys any later duplicate, caches
 * each effect child in a static field and applies the saved preference. After each scene load it
 * stops four effects and reapplies the switch. Static Play and Stop helpers, called directly or by
 * name through SoundAction and SoundStopAction, start or stop the AudioSource on a cached child,
 * and playing is skipped while sound is off. The switch also enables or disables background
 * AudioSources found under the current scene's Canvas.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
    #region GameObjects defined for all srouces

    /// <summary>
    /// These fields are static so the helpers work without an instance. They are set only in the
    /// Awake of the first surviving manager, and until then they are null, so helper calls before
    /// that throw.
    /// </summary>
    private static GameObject clock;
    private static GameObject phone;
    private static GameObject bell;
    private static GameObject calling;
    private static GameObject doorKnock;
    private static GameObject doorBell;
    private static GameObject doorOpen;
    private static GameObject phoneSMS;
    private static GameObject photoCamera;
    private static GameObject doorBoom;
    private static GameObject aplauz;
    private static GameObject catMeowing;
    private static GameObject catLongMeowing;
    private static GameObject catPrrrr;
    private static GameObject catHsst;
    private static GameObject ambulance;
    private static GameObject footSteps;
    private static GameObject metalThud;
    private static GameObject phoneBusy;
    private static GameObject motoWoosh;
    private static GameObject motorcycle;
    private static GameObject metalClang;
    private static GameObject fbMessenger;
    private static GameObject autoSirena;
    private static GameObject drumRoll;
    private static GameObject throwPaper;
    private static GameObject clickInterface;
    private static GameObject clickChoiceser;
    private static GameObject clickNext;
    #endregion
    /// <summary>
    /// Mirrors the SoundOn preference key, stored as 1 or 0. It stays false until Awake reads the
    /// key or calls SoundOn.
    /// </summary>
    public static bool soundOn;

    private static Dictionary<string, int> bl;
    private static Dictionary<string, int> bm;

    private void Awake() {
        // DontDestroyOnLoad runs before the duplicate check. A second copy loaded with a new scene
        // therefore finds the kept one, counts more than one instance and destroys itself at once,
        // and the static fields keep pointing at the first instance's children.
        DontDestroyOnLoad(gameObject);
        if (FindObjectsOfType(GetType()).Length > 1) {
            DestroyImmediate(gameObject);
        } else {
            // Each lookup needs a child with exactly this name. A missing child makes Find return
            // null, and reading gameObject then throws, which stops the rest of Awake.
            clock = transform.Find("Clock").gameObject;
            phone = transform.Find("Phone").gameObject;
            bell = transform.Find("Bell").gameObject;
            calling = transform.Find("Calling").gameObject;
            doorKnock = transform.Find("DoorKnock").gameObject;
            doorBell = transform.Find("DoorBell").gameObject;
            doorOpen = transform.Find("DoorOpen").gameObject;
            phoneSMS = transform.Find("PhoneSMS").gameObject;
            photoCamera = transform.Find("PhotoCamera").gameObject;
            doorBoom = transform.Find("DoorBoom").gameObject;
            aplauz = transform.Find("Aplauz").gameObject;
            catMeowing = transform.Find("CatMeowing").gameObject;
            catLongMeowing = transform.Find("CatLongMeowing").gameObject;
            catPrrrr = transform.Find("CatPrrrr").gameObject;
            catHsst = transform.Find("CatHsst").gameObject;
            ambulance = transform.Find("Ambulance").gameObject;
            footSteps = transform.Find("FootSteps").gameObject;
            metalThud = transform.Find("MetalThud").gameObject;
            phoneBusy = transform.Find("PhoneBusy").gameObject;
            motoWoosh = transform.Find("MotoWoosh").gameObject;
            motorcycle = transform.Find("Motorcycle").gameObject;
            metalClang = transform.Find("MetalClang").gameObject;
            fbMessenger = transform.Find("FBMessenger").gameObject;
            autoSirena = transform.Find("AutoSirena").gameObject;
            drumRoll = transform.Find("DrumRoll").gameObject;
            throwPaper = transform.Find("ThrowPaper").gameObject;
            clickInterface = transform.Find("Click_Interface").gameObject;
            clickChoiceser = transform.Find("Click_Choiceser").gameObject;
            clickNext = transform.Find("Click_Next").gameObject;

            // Any nonzero stored value means on. With no key yet, SoundOn turns sound on and
            // writes the key, so the first run starts with sound enabled.
            if (PlayerPrefs.HasKey("SoundOn")) {
                soundOn = PlayerPrefs.GetInt("SoundOn") != 0;
                CheckBackgroundMusic();
            } else {
                SoundOn();
            }
        }
    }

    /// <summary>
    /// Unity calls this on the kept instance after each scene load. Only the effects listed in
    /// StopAllEffect are stopped, and the new scene's background sources are set to match the
    /// switch.
    /// </summary>
    void OnLevelWasLoaded(int level) {
        StopAllEffect();
        CheckBackgroundMusic();
    }

    /// <summary>
    /// Works from the current scene's Canvas and does nothing when no object named Canvas exists.
    /// The Canvas itself must have an AudioSource, or the first assignment throws. Panel and the
    /// two rain paths are optional and are skipped when absent or when they have no AudioSource.
    /// </summary>
    public static void CheckBackgroundMusic() {
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas != null) {
            canvas.GetComponent<AudioSource>().enabled = soundOn;
            if (canvas.transform.Find("Panel") != null) {
                AudioSource as1 = canvas.transform.Find("Panel").GetComponent<AudioSource>();
                if (as1 != null) {
                    as1.enabled = soundOn;
                }
            }
            if (canvas.transform.Find("Panel/Image/Rain") != null) {
                AudioSource as1 = canvas.transform.Find("Panel/Image/Rain").GetComponent<AudioSource>();
                if (as1 != null) {
                    as1.enabled = soundOn;
                }
            }
            if (canvas.transform.Find("Panel/Image/HeavyRain") != null) {
                AudioSource as1 = canvas.transform.Find("Panel/Image/HeavyRain").GetComponent<AudioSource>();
                if (as1 != null) {
                    as1.enabled = soundOn;
                }
            }
        }
    }
    /// <summary>
    /// Flips the switch. Each branch also saves the new value.
    /// </summary>
    public static void SoundSwitch() {
        if (soundOn) {
            SoundOff();
        } else {
            SoundOn();
        }
    }
    /// <summary>
    /// Besides saving the value and muting the Canvas sources, this stops every child of the effect
    /// holder. The holder is found as the parent of the cached clock child, so Awake must have run
    /// first.
    /// </summary>
    public static void SoundOff() {
        soundOn = false;
        PlayerPrefs.SetInt("SoundOn", 0);
        PlayerPrefs.Save();
        CheckBackgroundMusic();
        foreach (Transform effect in clock.transform.parent) {
            StopOnObject(effect.gameObject);
        }
    }
    /// <summary>
    /// Turning sound back on does not restart effects stopped earlier; they play again only when
    /// next requested.
    /// </summary>
    public static void SoundOn() {
        soundOn = true;
        PlayerPrefs.SetInt("SoundOn", 1);
        PlayerPrefs.Save();
        CheckBackgroundMusic();
    }
    /// <summary>
    /// Maps a sound name to its effect, and the names match the child object names. Example:
    /// SoundAction("DoorBell") plays the DoorBell child if sound is on. Unknown names only log an
    /// error.
    /// </summary>
    public static void SoundAction (string sound) {
        switch (sound) {
            case "Clock":
                PlayClock();
                break;
            case "Phone":
                PlayPhone();
                break;
            case "Bell":
                PlayBell();
                break;
            case "Calling":
                PlayCalling();
                break;
            case "DoorKnock":
                PlayDoorKnock();
                break;
            case "DoorBell":
                PlayDoorBell();
                break;
            case "DoorOpen":
                PlayDoorOpen();
                break;
            case "PhoneSMS":
                PlayPhoneSMS();
                break;
            case "PhotoCamera":
                PlayPhotoCamera();
                break;
            case "DoorBoom":
                PlayDoorBoom();
                break;
            case "Aplauz":
                PlayAplauz();
                break;
            case "CatMeowing":
                PlayCatMeowing();
                break;
            case "CatLongMeowing":
                PlayCatLongMeowing();
                break;
            case "CatPrrrr":
                PlayCatPrrrr();
                break;
            case "CatHsst":
                PlayCatHsst();
                break;
            case "Ambulance":
                PlayAmbulance();
                break;
            case "FootSteps":
                PlayFootSteps();
                break;
            case "MetalThud":
                PlayMetalThud();
                break;
            case "PhoneBusy":
                PlayPhoneBusy();
                break;
            case "MotoWoosh":
                PlayMotoWoosh();
                break;
            case "Motorcycle":
                PlayMotorcycle();
                break;
            case "MetalClang":
                PlayMetalClang();
                break;
            case "FBMessenger":
                PlayFBMessenger();
                break;
            case "AutoSirena":
                PlayAutoSirena();
                break;
            case "DrumRoll":
                PlayDrumRoll();
                break;
            case "ThrowPaper":
                PlayThrowPaper();
                break;
            case "ClassroomQuiet":
                // These four cases load a clip from Resources and put it on the Canvas's own
                // AudioSource, replacing the current background clip, then play it. A path missing
                // from Resources leaves the clip null.
                AudioClip clip = (AudioClip)Resources.Load("Audio/UcionicaTisina");
                GameObject.Find("Canvas").GetComponent<AudioSource>().clip = clip;
                // PlayOnObject still checks the switch, so with sound off the new clip is set but
                // not played.
                PlayOnObject(GameObject.Find("Canvas"));
                break;
            case "PartyMusic":
                clip = (AudioClip)Resources.Load("Audio/ZurkaMusic");
                GameObject.Find("Canvas").GetComponent<AudioSource>().clip = clip;
                PlayOnObject(GameObject.Find("Canvas"));
                break;
            case "SkolskoDvoriste":
                clip = (AudioClip)Resources.Load("Audio/Skolsko dvoriste");
                GameObject.Find("Canvas").GetComponent<AudioSource>().clip = clip;
                PlayOnObject(GameObject.Find("Canvas"));
                break;
            case "RockMusic":
                clip = (AudioClip)Resources.Load("Audio/RockMus");
                GameObject.Find("Canvas").GetComponent<AudioSource>().clip = clip;
                PlayOnObject(GameObject.Find("Canvas"));
                break;
            default:
                Debug.LogError("Ne postoji akcija za SoundAction_" + sound);
                break;
        }
    }

    /// <summary>
    /// Stops an effect by name. The four background-clip names and the click effects have no case
    /// here and fall through to the error log.
    /// </summary>
    public static void SoundStopAction(string sound) {
        switch (sound) {
            case "Clock":
                StopClock();
                break;
            case "Phone":
                StopPhone();
                break;
            case "Bell":
                StopBell();
                break;
            case "Calling":
                StopCalling();
                break;
            case "DoorKnock":
                StopDoorKnock();
                break;
            case "DoorBell":
                StopDoorBell();
                break;
            case "DoorOpen":
                StopDoorOpen();
                break;
            case "PhoneSMS":
                StopPhoneSMS();
                break;
            case "PhotoCamera":
                StopPhotoCamera();
                break;
            case "DoorBoom":
                StopDoorBoom();
                break;
            case "Aplauz":
                StopAplauz();
                break;
            case "CatMeowing":
                StopCatMeowing();
                break;
            case "CatLongMeowing":
                StopCatLongMeowing();
                break;
            case "CatPrrrr":
                StopCatPrrrr();
                break;
            case "CatHsst":
                StopCatHsst();
                break;
            case "Ambulance":
                StopAmbulance();
                break;
            case "FootSteps":
                StopFootSteps();
                break;
            case "MetalThud":
                StopMetalThud();
                break;
            case "PhoneBusy":
                StopPhoneBusy();
                break;
            case "MotoWoosh":
                StopMotoWoosh();
                break;
            case "Motorcycle":
                StopMotorcycle();
                break;
            case "MetalClang":
                StopMetalClang();
                break;
            case "FBMessenger":
                StopFBMessenger();
                break;
            case "AutoSirena":
                StopAutoSirena();
                break;
            case "DrumRoll":
                StopDrumRoll();
                break;
            case "ThrowPaper":
                StopThrowPaper();
                break;
            default:
                Debug.LogError("Ne postoji akcija za SoundAction_" + sound);
                break;
        }
    }

    /// <summary>
    /// Stops only the bell, clock, phone and calling effects. Every other effect keeps playing
    /// across a scene load.
    /// </summary>
    public static void StopAllEffect() {
        StopBell();
        StopClock();
        StopPhone();
        StopCalling();
    }

    #region Play individual strings

	    /// <summary>
	    /// Each Play method passes its cached child to PlayOnObject and each Stop method passes it
	    /// to StopOnObject. So they share the same rules: play only while sound is on, and stop
	    /// regardless of the switch.
	    /// </summary>
	    public static void PlayClock() {
		PlayOnObject(clock);
    }
    public static void StopClock() {
		StopOnObject(clock);
    }
    public static void PlayCatMeowing() {
        PlayOnObject(catMeowing);
    }
    public static void StopCatMeowing() {
        StopOnObject(catMeowing);
    }
    public static void PlayCatLongMeowing() {
        PlayOnObject(catLongMeowing);
    }
    public static void StopCatLongMeowing() {
        StopOnObject(catLongMeowing);
    }
    public static void PlayCatPrrrr() {
        PlayOnObject(catPrrrr);
    }
    public static void StopCatPrrrr() {
        StopOnObject(catPrrrr);
    }
    public static void PlayCatHsst() {
        PlayOnObject(catHsst);
    }
    public static void StopCatHsst() {
        StopOnObject(catHsst);
    }

    public static void PlayPhone () {
        PlayOnObject(phone);
    }
    public static void StopPhone () {
        StopOnObject(phone);
    }

    public static void PlayBell () {
        PlayOnObject(bell);
    }
    public static void StopBell () {
        StopOnObject(bell);
    }

    public static void PlayCalling () {
        PlayOnObject(calling);
    }
    public static void StopCalling () {
        StopOnObject(calling);
    }

    public static void PlayDoorKnock() {
        PlayOnObject(doorKnock);
    }

    public static void StopDoorKnock() {
        StopOnObject(doorKnock);
    }

    public static void PlayDoorBell() {
        PlayOnObject(doorBell);
    }

    public static void StopDoorBell() {
        StopOnObject(doorBell);
    }

    public static void PlayDoorOpen() {
        PlayOnObject(doorOpen);
    }

    public static void StopDoorOpen() {
        StopOnObject(doorOpen);
    }

    public static void PlayPhoneSMS() {
        PlayOnObject(phoneSMS);
    }

    public static void StopPhoneSMS() {
        StopOnObject(phoneSMS);
    }

    public static void PlayPhotoCamera() {
        PlayOnObject(photoCamera);
    }

    public static void StopPhotoCamera() {
        StopOnObject(photoCamera);
    }

    public static void PlayDoorBoom() {
        PlayOnObject(doorBoom);
    }

    public static void StopDoorBoom() {
        StopOnObject(doorBoom);
    }

    public static void PlayAplauz() {
        PlayOnObject(aplauz);
    }

    public static void StopAplauz() {
        StopOnObject(aplauz);
    }


    /// <summary>
    /// The click effects have no name in SoundAction or SoundStopAction, so these methods are the
    /// only way to reach them.
    /// </summary>
    public static void PlayClickInterface() {
        PlayOnObject(clickInterface);
    }

    public static void StopClickInterface() {
        StopOnObject(clickInterface);
    }

    public static void PlayClickChoiceser() {
        PlayOnObject(clickChoiceser);
    }

    public static void StopClickChoiceser() {
        StopOnObject(clickChoiceser);
    }

    public static void PlayClickNext() {
        PlayOnObject(clickNext);
    }

    public static void StopClickNext() {
        StopOnObject(clickNext);
    }

    public static void PlayAmbulance() {
        PlayOnObject(ambulance);
    }

    public static void StopAmbulance() {
        StopOnObject(ambulance);
    }

    public static void PlayFootSteps() {
        PlayOnObject(footSteps);
    }

    public static void StopFootSteps() {
        StopOnObject(footSteps);
    }

    public static void PlayMetalThud() {
        PlayOnObject(metalThud);
    }

    public static void StopMetalThud() {
        StopOnObject(metalThud);
    }

    public static void PlayPhoneBusy() {
        PlayOnObject(phoneBusy);
    }

    public static void StopPhoneBusy() {
        StopOnObject(phoneBusy);
    }

    public static void PlayMotoWoosh() {
        PlayOnObject(motoWoosh);
    }

    public static void StopMotoWoosh() {
        StopOnObject(motoWoosh);
    }

    public static void PlayMotorcycle() {
        PlayOnObject(motorcycle);
    }

    public static void StopMotorcycle() {
        StopOnObject(motorcycle);
    }

    public static void PlayMetalClang() {
        PlayOnObject(metalClang);
    }

    public static void StopMetalClang() {
        StopOnObject(metalClang);
    }

    public static void PlayFBMessenger() {
        PlayOnObject(fbMessenger);
    }

    public static void StopFBMessenger() {
        StopOnObject(fbMessenger);
    }

    public static void PlayAutoSirena() {
        PlayOnObject(autoSirena);
    }

    public static void StopAutoSirena() {
        StopOnObject(autoSirena);
    }

    public static void PlayDrumRoll() {
        PlayOnObject(drumRoll);
    }

    public static void StopDrumRoll() {
        StopOnObject(drumRoll);
    }

    public static void PlayThrowPaper() {
        PlayOnObject(throwPaper);
    }
    
    public static void StopThrowPaper() {
        StopOnObject(throwPaper);
    }

    #endregion

    /// <summary>
    /// Play starts the clip again from the beginning if it is already playing. A child without an
    /// AudioSource is skipped without any message, and a null child throws.
    /// </summary>
    public static void PlayOnObject(GameObject childSource) {
        if (childSource.GetComponent<AudioSource>() != null && soundOn)
            childSource.GetComponent<AudioSource>().Play();
		}
	/// <summary>
	/// Stopping ignores the switch, which lets SoundOff silence effects that are already playing.
	/// </summary>
	public static void StopOnObject(GameObject childSource) {
		if (childSource.GetComponent<AudioSource>() != null)
            childSource.GetComponent<AudioSource>().Stop();
    }
}
