// Stand-in for the ad service's banner calls: there is no ad network, so each call writes a log line.
using UnityEngine;

public class ShowAdmob
{
	static ShowAdmob _instance = new ShowAdmob();

	public static ShowAdmob Instance { get { return _instance; } }

	public void RequestShowBigBanner()
	{
		Debug.Log("Admob: RequestShowBigBanner");
	}

	public void ShowBigBanner()
	{
		Debug.Log("Admob: ShowBigBanner");
	}
}
