using UnityEngine;

/// <summary>
/// A pipe entered sideways (Ngang) or from above (Doc).
/// </summary>
public enum TypeMatCong {
	Ngang,
	Doc
}
