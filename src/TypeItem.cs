using UnityEngine;

public enum TypeItem {
	coin,
	text
}
