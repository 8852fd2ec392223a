using LitJson;
using UnityEngine;

/// <summary>
/// Holds the game's shared settings: per-mode leaderboard and record file names, callback names for
/// Google Plus and rating, score keys, board and screen grid sizes, animation timings, a table of
/// background codes and the ordered bun colours. Readonly fields are fixed once the type is
/// initialized. The others, which are the tag base, colour count, timings and both arrays, are
/// plain statics that any caller may change at runtime, and every later reader sees the change.
/// </summary>
internal static class Const
{
		public static readonly int MAX_FINGER_COUNT = 10;
		public static readonly int MAX_USERTIP_COUNT = 10;
		public static readonly int MAX_AUTO_TIPTIME = 5;
		//Data FILE
		public static readonly string FILE_LEADERBOARD_CLASSIC = "LeaderBoardByClassic" + ".leader";
		/// <summary>
		/// Each name joins a base with an extension, so the classic, time attack and nightmare
		/// modes each get their own leaderboard file and record file.
		/// </summary>
		public static readonly string FILE_LEADERBOARD_TIMEATTACK = "LeaderBoardByTimeAttack" + ".leader";
		public static readonly string FILE_LEADERBOARD_NIGHTMARE = "LeaderBoardByNightmare" + ".leader";
		public static readonly string FILE_RECORD_CLASSIC = "RecordByClassic" + ".record";
		public static readonly string FILE_RECORD_TIMEATTACK = "RecordByTimeAttack" + ".record";
		public static readonly string FILE_RECORD_NIGHTMARE = "RecordByNightmare" + ".record";
	
		//GooglePlus 回调函数
		public static readonly string ANDROID_CALL_GOOGLE_PLUS_SIGN_IN = "loginGooglePlus";
		public static readonly string ANDROID_CALL_GOOGLE_PLUS_SIGN_OUT = "outGooglePlus";
		public static readonly string ANDROID_CALL_GOOGLE_PLUS_TotalHighScore = "submitGooglePlusTotalHighScore";
		public static readonly string ANDROID_CALL_GOOGLE_PLUS_TotalScore = "submitGooglePlusTotalScore";
		public static readonly string ANDROID_CALL_GOOGLE_PLUS_RANK = "getGooglePlusRank";
		public static readonly string ANDROID_CALL_RATE = "openRate";
	
		public static readonly string KEY_TOTAL_SCORE = "key_total_score";
		public static readonly string KEY_TOP_SCORE = "key_top_score";
	
		public static readonly string FILE_ENCRYPT_PASSWD = "<FILE_ENCRYPT_PASSWORD>";

		public static int BUN_TAG_BASE = 100;
		public static readonly string FILE_LEVEL_DATA = "level062318100.data";
		/// <summary>
		/// The row limit of 10 is one more than SCREEN_ROWS_COUNT, while both column limits are 8.
		/// </summary>
		public static readonly int MAX_ROWS_COUNT = 10;
		public static readonly int MAX_COLS_COUNT = 8;
		
		public static readonly int SCREEN_ROWS_COUNT = 9;
		public static readonly int SCREEN_COLS_COUNT = 8;
		
		public static readonly float SCREEN_GRID_WIDTH = 100f;
		public static readonly float SCREEN_SCALE = 0.390625f;
				
		public static int CountBunColor = 5;
		
		public static float TimeByRemoveBun = 0.1f;
		public static float TimeByMoveToPosition = 0.05f;
		public static float TimeByMoveToScreen = 0.1f;
		public static float TimeMoveToDelay=0;
		public static float TimePushMove=1.2f;
		
		/// <summary>
		/// Holds 80 entries drawn from three codes and indexed 0 to 79. A larger index throws
		/// IndexOutOfRangeException, and because the array is not readonly, callers can replace
		/// single entries or the whole array.
		/// </summary>
		public static string[] levelbg={"s", "s", "s", "s", "b", "s", "s", "b", "b", "p", "b", 
			"b", "b", "s", "p", "p", "b", "s", "s", "b", "p",
			"b", "p", "p", "p", "p", "b", "b", "p", "p", "b", 
			"b", "s", "s", "b", "b", "b", "b", "p", "p", "b",
			"b", "b", "s", "s", "p", "p", "p", "b", "b", "s", 
			"b", "b", "s", "s", "p", "p", "b", "b", "b", "b",
			"b", "b", "s", "s", "p", "p", "p", "b", "b", "s", 
			"b", "b", "s", "s", "p", "p", "b", "b", "b"};
		
		public static float TimeEffectDestoryDelay = 2f;
		public static float TimeHidden = 0.6f;
		
		/// <summary>
		/// Lists six colours in a fixed order, one more than CountBunColor's starting value of 5.
		/// An index into this array always returns the colour at that position.
		/// </summary>
		public static BunType[] TypeArray = new BunType[] {BunType.Blue, BunType.Red, 
				BunType.Purple, BunType.Orange, BunType.Yellow, BunType.Green};

		public static string FILE_LEVEL_STAR_DATA_NAME = "Level_Star_Data_UI";
}
