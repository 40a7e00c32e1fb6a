using UnityEngine;

public class HomeScene : MonoBehaviour {

	public GameObject popupExit;
	private static HomeScene _instance;
	/// <summary>
	/// Falls back to a scene search when nothing is cached; returns null when the scene has no
	/// HomeScene.
	/// </summary>
	public static HomeScene Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<HomeScene> ();

			}

			return _instance;
		}
	}

	// Use this for initialization
	void Start () {
		TCore.SoundManager.PlayHomeBG ();

		// Coming back to the menu clears every power-up flag.
		GameContex.isSupperMario = false;
		GameContex.isShooting = false;
		GameContex.isShield = false;
	}
	
	// Update is called once per frame
	void Update () {

		// GetKeyDown is true only on the frame the key goes down, so a held key runs this once.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			TCore.SoundManager.Pause ();
			TCore.SoundManager.PlayClickButton ();

			popupExit.SetActive ( true );

		}

	}
}
