/*
 * Holds fixed scene indices and game-wide tuning values: resource paths with a {0} slot for a
 * name, effect sizes, reskin scales, shop timers and ad limits.
 */
using UnityEngine;

/// <summary>
/// Scene numbers are mutable statics rather than constants, so any code can reassign them at
/// runtime.
/// </summary>
public class SceneIndex {
	public static int BootScene = 0;
	public static int EmptyScene = 1;
	public static int MainScene = 2;
	public static int Battle = 3;
}

public class GameConfig {

	public const float BASE_EFFECT_SIZE = 35f;
	public const string EFFECT_POOL_NAME = "InGameEffect";

	public const string MAP_PATH = "Map/{0}";

	public const string NPC_PREFAB_PATH = "Characters/AI";
	public const string PLAYER_PREFAB_PATH = "Characters/PLAYER";
	public const string FIGHETR_CONFIG_PATH = "CharacterInfo/{0}";

	public const string INTRO_PATH = "UI/Intro/{0}";
	public const string MENU_AVATAR_PATH = "UI/MenuAvatar/{0}";
	/// <summary>
	/// Uses the same folder pattern as the menu avatars.
	/// </summary>
	public const string INGAME_AVATAR_PATH = "UI/MenuAvatar/{0}";

	public const float RESKIN_CONFIG_BODY_SCALE = 1f;
	public const float RESKIN_CONFIG_SPRITE_SCALE = 15f;

	/// <summary>
	/// 3600 * 3 gives 10800 seconds.
	/// </summary>
	public const int CASINO_TIME_COOLDOWN = 3600 * 3;		// 3h

	public const int STARTER_PACK_LIMIT_TIME = 359996400; // seconds
	public const int COMBO_PACK_1_LIMIT_TIME = 86400; // seconds (24 hours)
	public const int COMBO_PACK_2_LIMIT_TIME = 86400; // seconds (24 hours)

	public const int MAX_VIEW_ADS_REWARD = 20;
	public const int SHOW_ADS_MATCH = 1;
	public const int BOOST_BONUS_TIME = 3;
	public const int UNLOCK_NEW_CHAR_NUM = 3;

	public const int MAX_ATK_COMBO = 4;
}
