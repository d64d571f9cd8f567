namespace NinjaMission {
	using UnityEngine;

	/// <summary>
	/// Holds the game's sound effects. Callers set pitch (and sometimes volume) and call Play.
	/// Coins play through a small pool so close pickups can overlap.
	/// </summary>
	public class AudioManager : MonoBehaviour
	{
		public static AudioManager instance;

		public AudioSource barrier_blast, bell, bomb, bullet, coins_bag, enemy_die_bullet, female_jump, man_jump, hero_hit;
		public AudioSource kick, slide_kick, slide, laser, powerup_laser, life, life_taken, magnet, multiplier;
		public AudioSource power_taken, rope_swing, super_run;
		const int coinSources = 5;
		public AudioSource[] coin = new AudioSource[coinSources];

		/// <summary>
		/// A coin source counts as busy for this many frames after it was handed out.
		/// </summary>
		const int coinBusyFrames = 10;
		int frame = coinBusyFrames;
		int[] coinTakenFrame = new int[coinSources];

		void Awake() {
			instance = this;
		}

		void Start() {
			updateMute();
		}

		void Update() {
			frame++;
		}

		/// <summary>
		/// Index of a coin source not handed out in the last few frames, or -1 when all are busy.
		/// The caller plays it at once.
		/// </summary>
		public int freeCoinSoundIndex() {
			for (int i = 0; i < coin.Length; i++) {
				if (frame - coinTakenFrame[i] >= coinBusyFrames) {
					coinTakenFrame[i] = frame;
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Mutes or unmutes every source to match Game.musicMuted; called when the flag changes.
		/// </summary>
		public void updateMute() {
			AudioSource[] all = { barrier_blast, bell, bomb, bullet, coins_bag, enemy_die_bullet, female_jump, man_jump, hero_hit,
				kick, slide_kick, slide, laser, powerup_laser, life, life_taken, magnet, multiplier, power_taken, rope_swing, super_run };
			foreach (AudioSource a in all) {
				a.mute = Game.musicMuted == 1;
			}
			foreach (AudioSource a in coin) {
				a.mute = Game.musicMuted == 1;
			}
		}
	}
}
