using UnityEngine;

public class HomeButton : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Plays the click first, then loads the Ready scene.
	/// </summary>
	public void ButtonPlay(){
		TCore.SoundManager.PlayClickButton ();
		Application.LoadLevel ("Ready");
	}

	public void ButtonRate(){
		TCore.SoundManager.PlayClickButton ();
		Application.OpenURL ("market://details?id=com.example.game");
	}

	public void ButtonQuit(){
		TCore.SoundManager.PlayClickButton ();
		HomeScene.Instance.popupExit.SetActive (true);
	}



}
