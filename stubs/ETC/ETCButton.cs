// Stand-in for Easy Touch Controls' ETCButton: the on-screen button's three events. A touch (the
// example's part) raises onDown once, onPressed every frame while held and onUp on release.
using UnityEngine;
using UnityEngine.Events;

public class ETCButton : MonoBehaviour
{
	public UnityEvent onDown = new UnityEvent();
	public UnityEvent onPressed = new UnityEvent();
	public UnityEvent onUp = new UnityEvent();
}
