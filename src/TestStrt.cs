/*
 * Stores the name of the scene active at Start in a public field.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestStrt : MonoBehaviour {

	public string nameScena;

	// Use this for initialization
	void Start () {
		nameScena = SceneManager.GetActiveScene().name;
	}

}
