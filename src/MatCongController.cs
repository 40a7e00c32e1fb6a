using UnityEngine;

/// <summary>
/// Pipe trigger that records itself on the player while the player overlaps it, with a horizontal
/// or vertical type.
/// </summary>
public class MatCongController : MonoBehaviour {
    public TypeMatCong typeMatCong;
    public int numLevelNext;
    public bool isNgang, isDoc;

    // Use this for initialization
    void Start () {
        if (typeMatCong == TypeMatCong.Ngang)
        {
            isNgang = true;
        }
        else if (typeMatCong == TypeMatCong.Doc)
        {
            isDoc = true;
        }
    }
	
	// Update is called once per frame
	void Update () {
	    
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.CompareTag("Player"))
        {
            col.GetComponent<PlayerController>().matCongTrigger = this.gameObject;
        }
    }
    void OnTriggerExit2D(Collider2D col)
    {
        // Exiting clears the reference only while it still points at this pipe, so a second
        // pipe entered meanwhile is kept.
        if (col.CompareTag("Player") && col.GetComponent<PlayerController>().matCongTrigger == this.gameObject)
        {
            col.GetComponent<PlayerController>().matCongTrigger = null;
        }
    }
}
