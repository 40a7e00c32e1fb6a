/*
 * Drives one play session and is reached elsewhere through the lazily found Instance. Start
 * snapshots coin and score, restores time scale, refreshes the labels, starts the countdown and
 * activates the level object that matches GameContex.curLevel. The countdown, the Escape key and
 * the pause button share isStopClick: once it is set, further pauses are blocked and the timer
 * stops decrementing. ChangeScore and ChangeCoin update GameContex and the labels, and collecting
 * coins up to 20 turns them into an extra life. When time runs out, a life is lost, power flags
 * are cleared and the "Ready" scene is loaded.
 */
using UnityEngine;
using System.Collections;

public class MainScene : MonoBehaviour
{    
    public Transform cameraObj;
    public Transform postLeftCamera;
    public Transform postRightCamera;
   
    public GameObject textCoinAdd_obj;
    public GameObject spriteCoinAdd_obj;
    
	public UILabel textScore, textCoin, TextMap, textTime;

	public int numTime;
    
    public bool isStopClick;

	public GameObject bulletEnemy4;
	public LayerMask mask_HeadTrigger;
	public LayerMask mask_DefaultMap;
	public LayerMask layerEnemy;
    public GameObject popupPause;
    public GameObject popupWin;
    public GameObject popupLose;
    public ETCButton btn_PlayerLeft;
    public ETCButton btn_PlayerRight;
    public ETCButton btn_PlayerJump;
    public ETCButton btn_PlayerDown;
    public ETCButton btn_PlayerShoot;

	/// <summary>
	/// Levels
	/// </summary>
	public GameObject level1;
	public GameObject level2;
	public GameObject level3;
	public GameObject level4;
	public GameObject level5;
	public GameObject level6;
	public GameObject level7;
	public GameObject level8;
	public GameObject level9;
	public GameObject level10;

	//Result
	public int numCoinStartLV;
	public int numScoreStartLV;

	public bool isPlayerLeft, isPlayerRight, isPlayerJump, isPlayerShoot;

	public bool readyHead = true;

	public GameObject Ins_Obj_Parent;
	public GameObject effectWinObj,effectAnItem,s1Up;

	public static MainScene Instance
	{
		get
		{
			// The found object is cached in the static field; if no MainScene exists, the field
			// stays null and the search repeats on each access.
			if (_instance == null)
			{
				_instance = FindObjectOfType<MainScene>();
			}

			return _instance;
		}
	}

	static MainScene _instance;


	// Use this for initialization
	void Start()
	{
		numCoinStartLV = GameContex.numCoin;
		numScoreStartLV = GameContex.numScore;
		// Time.timeScale is global and survives scene loads, so a pause that set it to 0 would
		// otherwise carry into this scene.
		Time.timeScale = 1;
		// Adding zero only refreshes the score and coin labels from GameContex.
		ChangeScore(0);
		ChangeCoin(0);
		// Level 3, for example, shows "1-3".
		TextMap.text = "1-" + GameContex.curLevel;
		StartCoroutine("ChangeTime");
		SetLevel();
        ShowAdmob.Instance.RequestShowBigBanner();
	}

	void SetLevel()
	{
		// A curLevel outside 1–10 activates no level object.
		if (GameContex.curLevel == 1)
		{
			level1.SetActive(true);
		}
		else if (GameContex.curLevel == 2)
		{
			level2.SetActive(true);
		}
		else if (GameContex.curLevel == 3)
		{
			level3.SetActive(true);
		}
		else if (GameContex.curLevel == 4)
		{
			level4.SetActive(true);
		}
		else if (GameContex.curLevel == 5)
		{
			level5.SetActive(true);
		}
		else if (GameContex.curLevel == 6)
		{
			level6.SetActive(true);
		}
		else if (GameContex.curLevel == 7)
		{
			level7.SetActive(true);
		}
		else if (GameContex.curLevel == 8)
		{
			level8.SetActive(true);
		}
		else if (GameContex.curLevel == 9)
		{
			level9.SetActive(true);
		}
		else if (GameContex.curLevel == 10)
		{
			level10.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Like ButtonPause, this sets isStopClick, so the buttons and later Escape presses are
		// blocked until Resume.
		if (Input.GetKey(KeyCode.Escape) && !isStopClick)            
		{
            TCore.SoundManager.Pause();
            popupPause.SetActive(true);
            isStopClick = true;
			Time.timeScale = 0;
		}
    }

    public void InstanceTextScore(int numScoreAdd, Vector3 posIns)
    {
        GameObject obj = (GameObject)Instantiate(textCoinAdd_obj, Vector3.zero, Quaternion.identity);
        Transform ObjTrans = obj.transform;
        obj.GetComponent<tk2dTextMesh>().text = "" + numScoreAdd;
        ObjTrans.localPosition = posIns;
        // The local position is set before parenting, so it acts as a world position, and Unity
        // keeps that world position when the parent is assigned.
        ObjTrans.parent = Ins_Obj_Parent.transform;
        ChangeScore(numScoreAdd);
    }

   
    public void ChangeScore(int scoreAdd)
	{
		GameContex.numScore += scoreAdd;
		// Pads the score to six digits, for example 42 becomes "000042"; values of 100000 or more
		// are shown unpadded.
		if (GameContex.numScore < 10)
			textScore.text = "00000" + GameContex.numScore;
		else if (GameContex.numScore < 100)
			textScore.text = "0000" + GameContex.numScore;
		else if (GameContex.numScore < 1000)
			textScore.text = "000" + GameContex.numScore;
		else if (GameContex.numScore < 10000)
			textScore.text = "00" + GameContex.numScore;
		else if (GameContex.numScore < 100000)
			textScore.text = "0" + GameContex.numScore;
		else
			textScore.text = "" + GameContex.numScore;
		

	}

	public void ChangeCoin(int coinAdd)
	{
		GameContex.numCoin += coinAdd;
		textCoin.text = "" + GameContex.numCoin;
		if (GameContex.numCoin < 10)
			textCoin.text = "x 0" + GameContex.numCoin;
		else
			textCoin.text = "x " + GameContex.numCoin;
		
		// When the total reaches exactly 20, for example 19 + 1, a 1-up popup is shown on the coin
		// label, coins reset to 0, a life is added and the label reads "x 00".
		if (GameContex.numCoin == 20)
		{
			TCore.SoundManager.Sound1Up();
			GameObject objIns = (GameObject)Instantiate(s1Up, Vector3.zero, Quaternion.identity);
			objIns.transform.parent = textCoin.transform;
			objIns.transform.localPosition = Vector3.zero;
			StartCoroutine(Destroy_OneUp(objIns));
			GameContex.numCoin = 0;
			GameContex.numLifes++;
			textCoin.text = "x 0" + GameContex.numCoin;
		}
	}

	IEnumerator Destroy_OneUp(GameObject obj)
	{
		// The 1-up popup is removed 1.2 seconds after it appears.
		yield return new WaitForSeconds(1.2f);
		Destroy(obj);
	}

	IEnumerator ChangeTime()
	{
		// WaitForSeconds uses scaled time, so while timeScale is 0 the loop does not advance at
		// all.
		numTime = 200;
		while (true)
		{
			yield return new WaitForSeconds(1);
			// While isStopClick is set, the number is held but the label is still rewritten each
			// second.
			if (!isStopClick) numTime--;
			textTime.text = "" + numTime;
			// Below 10, the label turns red and grows to 1.56×; nothing in this loop restores it.
			if (numTime < 10)
			{
				textTime.color = Color.red;
				textTime.transform.localScale = new Vector3(1.56f, 1.56f);
			}
			if (numTime <= 0)
			{
				isStopClick = true;
				GameContex.numLifes--;
				GameContex.isSupperMario = false;
				GameContex.isShooting = false;
				GameContex.isShield = false;
				// Lives below zero reset progress to level 1 with no coins or score and 8 lives;
				// either way, the "Ready" scene loads next.
				if (GameContex.numLifes < 0)
				{
					ShowAdmob.Instance.ShowBigBanner();
					GameContex.curLevel = 1;
					GameContex.numCoin = 0;
					GameContex.numScore = 0;
					GameContex.numLifes = 8;
				}
				Application.LoadLevel("Ready");
				break;
			}
		}
	}

	public void StartEffectWin()
	{
		StartCoroutine("AddEffectWin");
		// One effect appears at the origin immediately, and AddEffectWin then adds ten more, for
		// eleven in total.
		GameObject effect_ins = (GameObject)Instantiate(effectWinObj, Vector3.zero, Quaternion.identity);
		Transform effect_ins_trans = effect_ins.transform;
		effect_ins_trans.parent = this.transform;
		effect_ins_trans.localPosition = Vector3.zero;
	}

	IEnumerator AddEffectWin()
	{
		int numeffect = 0;
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			numeffect++;
			GameObject effect_ins = (GameObject)Instantiate(effectWinObj, Vector3.zero, Quaternion.identity);
			Transform effect_ins_trans = effect_ins.transform;
			effect_ins_trans.parent = this.transform;
			// Random.Range with ints excludes the upper bound, so offsets span x −3.0 to 2.9 and y
			// 1.2 to 2.7.
			effect_ins_trans.localPosition = new Vector3((float)Random.Range(-30, 30) / 10, (float)Random.Range(12, 28) / 10, 0);
			if (numeffect >= 10)
				break;
		}
	}
}
