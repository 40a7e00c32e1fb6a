// Stand-in for the 2D Toolkit (tk2d) sprite, text, animator and button components. There is no art:
// a sprite or text holds its sorting order, the animator the name of the clip it plays.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public string clip;

	public void Play(string name)
	{
		clip = name;
	}
}

public class tk2dSprite : MonoBehaviour
{
	public int SortingOrder;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text;
	public int SortingOrder;
}

public class tk2dButton : MonoBehaviour
{
}
