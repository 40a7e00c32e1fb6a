using UnityEngine;

public class PopupWin : MonoBehaviour
{
	public void ButtonNext()
	{
		TCore.SoundManager.PlayClickButton();
		// The level that the flag pole or the pipe chose.
		GameContex.curLevel = GameContex.nextLevel;
		Application.LoadLevel("Ready");
	}
}
