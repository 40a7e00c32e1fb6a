using UnityEngine;

/// <summary>
/// Holds no logic; attaching it adds no behaviour to the popup.
/// </summary>
public class PopupLose : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
