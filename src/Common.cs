using System;

namespace NinjaMission {
	/// <summary>
	/// Shared constants: the pixel-to-metre ratio, angle conversion, the random source, power-up
	/// levels, enemy kinds and states, and the fixture tags the contact listener reads.
	/// </summary>
	public static class Common
	{
		/// <summary>
		/// Pixels per Box2D metre.
		/// </summary>
		public const float PTM_RATIO = 32f;
		public const float DEGTORAD = 0.0174532925f;
		public const float RADTODEG = 57.2957795f;

		public static Random rand = new Random();

		/// <summary>
		/// 0 extra life, 1 stored head starts, 2 super rope, 3 magnet, 4 multiplier, 5 super run,
		/// 6 laser, 7 bomb. Levels start at 0.
		/// </summary>
		public static int[] powerUpsStatus = new int[8];

		// Enemy kinds, kept in Enemy.m_type. Types 6 to 9 are always Enemy instances.
		public const int RUNNING_ENEMY = 6;
		public const int RUNNING_ENEMY_WITH_WEAPON = 7;
		public const int MOTORBIKE_ENEMY = 8;
		public const int MOTORBIKE_SHOOTER_ENEMY = 9;

		// Enemy states. 9 is taken by Enemy's own not-landed state.
		public const int ENEMY_WAITING = 0;
		public const int ENEMY_RUNNING = 1;
		public const int ENEMY_JUMPING = 2;
		public const int ENEMY_SLIDING = 3;
		public const int ENEMY_RUNNING_SHOOTING = 4;
		public const int ENEMY_DEAD_FALLING = 8;

		// Fixture tags: 4 is the top edge of a Path, the others belong to enemy fixtures.
		public const int GROUNDFIXTURE = 4;
		public const int ENEMYFIXTURE = 11;
		public const int ENEMYHEADFIXTURE = 12;
		public const int ENEMYSENSORHEADFIXTURE = 15;
		public const int ENEMYSENSORSIDEFIXTURE = 19;

		/// <summary>
		/// Barrier textures 111 to 115 stand on the ground and are jumped; 116 to 119 hang from
		/// above and are slid under.
		/// </summary>
		public static bool IS_BARRIER_TEXTURE_UP(int textureType)
		{
			return textureType >= 116 && textureType <= 119;
		}
	}

	/// <summary>
	/// Hero states as GameController names them; Hero itself uses the numbers.
	/// </summary>
	public enum states
	{
		flying_i = 2,
		slid_i = 2,
		sliding_i = 3,
		slideToJump_i = 4,
		jumpToSlide_i = 5,
		holdingRope_i = 6,
		heroKick_i = 8
	}

	/// <summary>
	/// Material passes of the effect sprites.
	/// </summary>
	public enum EPass
	{
		EP_GENERIC = 0,
		EP_LAGGING = 4,
		EP_HIT_EFFECT = 5,
		EP_TAKE_EM = 16,
		EP_FLASH_EFFECT = 27
	}

	/// <summary>
	/// Fixture tags of the rope bodies. Only the static tag is routed by the listener.
	/// </summary>
	public enum EHash
	{
		EH_rope_static = 8,
		EH_rope_dynamic = 9
	}

	/// <summary>
	/// Game object types (m_type) of ropes.
	/// </summary>
	public enum EGameObject
	{
		EG_ROPE = 4
	}

	/// <summary>
	/// Fixture tags of jewels and knives.
	/// </summary>
	public enum OBJECT_FEATURES
	{
		jewel_FEATURE = 10,
		knifeToFront_FEATURE = 17,
		knifeToBack_FEATURE = 18
	}

	/// <summary>
	/// Game object types (m_type) of thrown knives.
	/// </summary>
	public enum ENEMY_TYPES
	{
		KNIFE_TO_FRONT = 11,
		KNIFE_TO_BACK = 12
	}

	/// <summary>
	/// Game object type (m_type) of jewels.
	/// </summary>
	public enum JEWEL_TYPES
	{
		JEWEL = 5
	}

	/// <summary>
	/// Which UI root is shown.
	/// </summary>
	public enum GameScreens
	{
		Menu,
		Play,
		Pause
	}
}
