/*
 * Button handlers for the pause popup. Resume hides the popup, restores Time.timeScale and unlocks
 * input, and the other buttons reset GameContex to different depths before loading a scene.
 */
using UnityEngine;

public class PopupPause : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	
	public void ButtonResume()
	{
		MainScene.Instance.isStopClick = false;
		TCore.SoundManager.PlayClickButton();
		gameObject.SetActive(false);
		Time.timeScale = 1;
	}
	
	public void ButtonRestart()
	{
		TCore.SoundManager.PlayClickButton();
		// Restores coin and score from MainScene's level-start snapshot but keeps lives and level,
		// so the same level replays.
		GameContex.numCoin = MainScene.Instance.numCoinStartLV;
		GameContex.numScore = MainScene.Instance.numScoreStartLV;
		GameContex.isSupperMario = false;
		GameContex.isShooting = false;
		GameContex.isShield = false;
		Application.LoadLevel("Main");
	}
	
	public void ButtonNewGame()
	{
		TCore.SoundManager.PlayClickButton();
		// Resets the whole run: level 1, next level 2, 8 lives, zero score and coins.
		GameContex.numLifes = 8;
		GameContex.curLevel = 1;
		GameContex.nextLevel = 2;
		GameContex.numScore = 0;
		GameContex.numCoin = 0;
		GameContex.isSupperMario = false;
		GameContex.isShooting = false;
		GameContex.isShield = false;
		Application.LoadLevel("Main");
	}
	
	public void ButtonHome()
	{
		TCore.SoundManager.PlayClickButton();
		// Clears only the power flags and keeps score, lives and level.
		GameContex.isSupperMario = false;
		GameContex.isShooting = false;
		GameContex.isShield = false;
		Application.LoadLevel("Ready");
	}
}
