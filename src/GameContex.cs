/*
 * Static values shared by every scene: lives, score, coins, level numbers and power-up flags,
 * which persist across scene loads.
 */
using UnityEngine;

public class GameContex  {

	public static int numLifes = 8;
	public static int numScore;
	public static int numCoin;

	public static int curLevel = 1;
	public static int nextLevel = 2;

	public static bool isSupperMario;
	public static bool isShooting;
	public static bool isShield;

}
