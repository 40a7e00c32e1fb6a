// Stand-in for the TCore sound library: there is no audio device here, so each call writes a log line.
using UnityEngine;

namespace TCore
{
	public static class SoundManager
	{
		static void Play(string sound)
		{
			Debug.Log("Sound: " + sound);
		}

		public static void PlayHomeBG() { Play("PlayHomeBG"); }
		public static void PlayClickButton() { Play("PlayClickButton"); }
		public static void Pause() { Play("Pause"); }
		public static void Sound1Up() { Play("Sound1Up"); }
		public static void Jump() { Play("Jump"); }
		public static void BigJump() { Play("BigJump"); }
		public static void ToSupper() { Play("ToSupper"); }
		public static void ToSmall() { Play("ToSmall"); }
		public static void Trigger_Item() { Play("Trigger_Item"); }
		public static void PlayerShoot() { Play("PlayerShoot"); }
		public static void PlayerDie() { Play("PlayerDie"); }
		public static void GameOver() { Play("GameOver"); }
		public static void EnemyDie() { Play("EnemyDie"); }
		public static void EnemyFly_Die() { Play("EnemyFly_Die"); }
		public static void EnemyShoot() { Play("EnemyShoot"); }
	}
}
