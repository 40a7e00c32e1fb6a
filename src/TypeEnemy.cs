using UnityEngine;

public enum TypeEnemy {
	Enemy1,
	Enemy2,
	Enemy3,
	Enemy4
}
