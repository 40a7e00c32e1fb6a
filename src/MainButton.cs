using UnityEngine;

public class MainButton : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{

	}

	public void Btn_Reset(tk2dButton button_)
	{
		TCore.SoundManager.PlayClickButton();
		Application.LoadLevel("Main");
	}

	/// <summary>
	/// Pausing is blocked while isStopClick is set, so a second press or a pause during level end
	/// does nothing, the sound included.
	/// </summary>
	public void ButtonPause()
	{
		if (!MainScene.Instance.isStopClick)
		{
			TCore.SoundManager.Pause();
			MainScene.Instance.popupPause.SetActive(true);
			MainScene.Instance.isStopClick = true;
			Time.timeScale = 0;
		}
	}
}
