using UnityEngine;

/// <summary>
/// Opens and closes the animated menu screens and objects. Open or closed is the Animator's
/// "IsOpen" parameter; its clips play the opening and closing and fire their events.
/// </summary>
public class MenuManager : MonoBehaviour {

	// Screen koji je zadnji otvoren
	Animator currentMenu;

	/// <summary>
	/// Opens a menu screen and closes the one opened before it.
	/// </summary>
	public void PlayOpenAnimation(Animator anim){
		if (currentMenu != null && currentMenu != anim) {
			PlayStopSingleAnimaton(currentMenu);
		}
		anim.SetBool("IsOpen", true);
		currentMenu = anim;
	}

	/// <summary>
	/// Opens one object without touching others. False when it is already open, so no open
	/// animation (and no finish event) comes.
	/// </summary>
	public bool PlayOpenSingleAnimaton(Animator anim){
		if (anim.GetBool("IsOpen")) {
			return false;
		}
		anim.SetBool("IsOpen", true);
		return true;
	}

	public void PlayStopSingleAnimaton(Animator anim){
		anim.SetBool("IsOpen", false);
	}
}
