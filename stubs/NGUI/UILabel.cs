// Stand-in for NGUI's UILabel: a label's text and colour, with nothing drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
	public Color color = Color.white;
}
