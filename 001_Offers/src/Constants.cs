/// <summary>
/// Holds constants grouped into nested classes: an editor test configuration in JSON, ad type and
/// action names, sound names, keys read from an offer action's context dictionary, error message
/// texts and effect names. OfferPopupAction and its subclasses read the ContextKeys values to find
/// the popup's UIElements and their settings. Each member is a const, so its value is copied into
/// the code that reads it when that code is compiled. Code in another assembly keeps the old value
/// until it is rebuilt.
/// </summary>
public static class Constants
{
	public const int NGUI_LAYER = 9;
    public const int SCATTER_VALUE = 0;

    //Test configuration can be set in Editor
    public class Hybrid
    {
        /// <summary>
        /// A JSON array of eight offer entries. Each entry has a package id, a display name, portal
        /// image and splash URLs, a status string, a reward and a splash prefab name, and some add
        /// reward_unlocked or unorderedSync flags. Rewards and flags are written as JSON strings,
        /// not as numbers or booleans. The last four entries share one package id and one name and
        /// differ only in their images and prefab names.
        /// </summary>
        public const string EDITOR_DEBUG_CONFIGURATION = "[{ \"pckg\": \"com.contoso.unicorn\", \"name\": \"Magic Unicorn\", \"p_image\": \"http://cdn.contentstore.example/a_h_royal_casino_1_4/portal-amazon.data\", \"status\": \"own\", \"reward\": \"500\", \"reward_unlocked\": \"true\", \"splashUrl\": \"http://cdn.contentstore.example/a_h_royal_casino_1_4/splash-amazon.data\", \"splashPrefab\": \"UnicornSplash\" }, { \"pckg\": \"com.northwind.piratequeen\", \"name\": \"Pirate Queen\", \"p_image\": \"http://cdn.contentstore.example/a_h_royal_casino_1_4/portal-diamonds2.data\", \"status\": \"in\", \"reward\": \"500\", \"reward_unlocked\": \"true\", \"splashUrl\": \"http://cdn.contentstore.example/a_h_royal_casino_1_4/splash-diamonds2.data\", \"splashPrefab\": \"OlympusSplash\" }, { \"pckg\": \"com.northwind.bears2\", \"name\": \"Snowy Slots\", \"p_image\": \"http://cdn.contentstore.example/a_h_royal_casino_1_4/portal-rhino.data\", \"status\": \"nin\", \"reward\": \"500\", \"reward_unlocked\": \"true\", \"splashUrl\": \"http://cdn.contentstore.example/a_h_royal_casino_1_4/splash-rhino.data\", \"splashPrefab\": \"TR29UnicornSplash\" }, { \"pckg\": \"com.tailspin.dolphin3\", \"name\": \"Dolphin's Treasure\", \"p_image\": \"http://cdn.contentstore.example/a_h_royal_casino_1_4/portal-helloween2.data\", \"status\": \"nin\", \"reward\": \"500\", \"unorderedSync\": \"true\", \"splashUrl\": \"http://cdn.contentstore.example/a_h_royal_casino_1_4/splash-helloween2.data\", \"splashPrefab\": \"TR34Dolphin3Splash\"},{ \"pckg\": \"com.tailspin.Test1\", \"name\": \"Unity Test1\", \"p_image\": \"http://cdn.contentstore.example/a_h_royal_casino_1_4/portal-vegascasino2.data\", \"status\": \"nin\", \"reward\": \"500\", \"splashUrl\": \"http://cdn.contentstore.example/a_h_royal_casino_1_4/splash-vegascasino2.data\", \"splashPrefab\": \"TR30PharaohSplash\" },{ \"pckg\": \"com.tailspin.Test1\", \"name\": \"Unity Test1\", \"p_image\": \"http://cdn.contentstore.example/a_h_royal_casino_1_4/portal-zeus2.data\", \"status\": \"nin\", \"reward\": \"500\", \"splashUrl\": \"http://cdn.contentstore.example/a_h_royal_casino_1_4/splash-zeus2.data\", \"splashPrefab\": \"TR31BeachPartySplash\" },{ \"pckg\": \"com.tailspin.Test1\", \"name\": \"Unity Test1\", \"p_image\": \"http://cdn.contentstore.example/a_h_royal_casino_1_4/portal-tiger2.data\", \"status\": \"nin\", \"reward\": \"500\", \"splashUrl\": \"http://cdn.contentstore.example/a_h_royal_casino_1_4/splash-tiger2.data\", \"splashPrefab\": \"TR32Witch2Splash\" },{ \"pckg\": \"com.tailspin.Test1\", \"name\": \"Unity Test1\", \"p_image\": \"http://cdn.contentstore.example/a_h_royal_casino_1_4/portal-panda2.data\", \"status\": \"nin\", \"reward\": \"500\", \"splashUrl\": \"http://cdn.contentstore.example/a_h_royal_casino_1_4/splash-panda2.data\", \"splashPrefab\": \"TR33CarnivalSplash\" }]";
	}

	public class HybridLobby
	{
		public const int ITEMS_IN_GROUP = 4;
	}

	public class Action
	{
		public const string AD = "Ad";
		public const string BUY_COINS = "BuyCoins";
		public const string CLOSE = "Close";
		public const string CONFIRM = "Confirm";
		public const string FACEBOOK_CONNECT = "FacebookConnect";
		public const string FACEBOOK_SHARE_WIN = "FacebookShareWin";
	}

	/// <summary>
	/// Ad kinds named as plain strings; at run time only the values count, so changing one changes
	/// every comparison that uses it.
	/// </summary>
	public class AdTypes
	{
		public const string INTERSTITIAL = "Interstitial";
		public const string REWARDED_VIDEO = "RewardedVideo";
		public const string OFFER_WALL = "OfferWall";
		public const string OFFER_WALL_BUTTON = "OfferWallButton";
	}

	/// <summary>
	/// At run time only each string value identifies a sound. Several constants reuse another
	/// sound's value with a suffix, as NOTIFICATION_POPUP_1 does with win-long.
	/// </summary>
	public class Audio
	{
		//LIST GAME SOUNDS
	    public const string BIG_WIN = "big-win";
		public const string FIVE_OF_KIND = "five-of-kind";
		public const string FX_COIN_ADD = "fx-coin-add";
		public const string FX_DIAMONS_ADD = "exp-appear";
		public const string FX_REEL_STOP_BONUS = "fx-reel-stop-bonus";
		public const string FX_REEL_STOP_DRUM_ROLL = "fx-reel-stop-drum-roll";
		public const string FX_WIN = "fx-win";
		public const string MEGA_WIN = "mega-win";
		public const string MUSIC = "Music";
		public const string NOTIFICATION_POPUP_1 = "win-long_4";
		public const string NOTIFICATION_POPUP_2 = "win-med_4";
		public const string REEL_STOP = "reel-stop";
		public const string WIN_LONG = "win-long";
		public const string WIN_MED = "win-med";
		public const string WIN_SHORT = "win-short";

		public class WheelOfFortune
		{
			public const string NEXT_WHEEL = "Next Wheel Sound";
			public const string PLAYLIST = "Wheel Of Fortune";
			public const string WHEEL_ROTATION = "Wheel Rotation Loop";
			public const string WHEEL_STOP = "Wheel Stop Sound";
		}
		
		public class CardsOfFate
		{
			public const string CARDS_OF_FATE_INTRO_FX = "Cards of Fate - Intro FX";
			public const string CARDS_OF_FATE_MUSIC = "CardsOfFateMusic";
			public const string CRYSTAL_MAGIC_04 = "Crystal_Magic_04";
			public const string FIREBALL_IMPACT = "Fireball_Impact";
		}
	}

	/// <summary>
	/// Keys looked up in ActionData.context. An *_ID key maps to a string id that OfferPopupAction
	/// compares with UIElement.id. The text, reward and multiplier keys instead hold the value
	/// itself.
	/// </summary>
	public class ContextKeys
	{
    	//Keys need to address UIElements in offer windows JSON configuration
    	//Combine key and correctly configured UIElement.
    	//For example button: - ID="ButtonId"
    	//						<UIElement id="ButtonId">
		public const string BUTTON_ID = "ButtonId";
		public const string DISABLED_BUTTON_ID = "DisabledButtonId";
		public const string LABEL_ID = "LabelId";
		public const string LEVEL_LABEL_ID = "LavelLabelId";
		public const string REAL_PRODUCT_IS_LABEL_ID = "RealProductIsLabelId";
		public const string REAL_PRODUCT_WAS_LABEL_ID = "RealProductWasLabelId";
		public const string TEXTURE_ID = "TextureId";
		public const string TITLE_LABEL_ID = "TitleLabelId";
		

		//More complex keys uses for show ad, share on Facebook or any actions
		public const string REWARD = "Reward";
		/// <summary>
		/// RewardedVideoAdAction reads MULTIPLIER only when REWARD is absent. It parses either
		/// value with double.Parse on the value's ToString.
		/// </summary>
		public const string MULTIPLIER = "Multiplier";

		/// <summary>
		/// The OfferPopupAction constructor reads this for every action that has data and writes
		/// the text into the label found through TITLE_LABEL_ID.
		/// </summary>
		public const string TITLE_TEXT = "TitleText";
		/// <summary>
		/// Holds a format string. RewardedVideoAdAction fills its {0} with the computed reward
		/// before writing it into the LABEL_ID label.
		/// </summary>
		public const string LABEL_TEXT = "LabelText";

		public const string VIRTUAL_GAIN_MORE_PERCENTS_LABEL_ID = "VirtualGainMorePercentsLabelId";
		public const string VIRTUAL_GAIN_PERCENTS_LABEL_ID = "VirtualGainPercentsLabelId";
		public const string VIRTUAL_PRODUCT_IS_LABEL_ID = "VirtualProductIsLabelId";
		public const string VIRTUAL_PRODUCT_WAS_LABEL_ID = "VirtualProductWasLabelId";
	}

	/// <summary>
	/// Each code maps only to message text. E_109 and E_111 carry the same text, so only the code
	/// tells those two cases apart.
	/// </summary>
	public class Errors
	{
		public const string E_100 = "Error during slib bridge function call";
		public const string E_101 = "Failed to read configuration from resources";
		public const string E_102 = "Error during HasOffers initialization";
		public const string E_103 = "Error during track event";
		public const string E_104 = "Error during payment manager initialization";
		public const string E_105 = "Error during billing connection";
		public const string E_106 = "Failed to consume product";
		public const string E_107 = "Failed to purchase product";
		public const string E_108 = "Failed to retrieve products";
		public const string E_109 = "Failed to send mail";
		public const string E_110 = "Failed to load configuration file";
		public const string E_111 = "Failed to send mail";
		public const string E_112 = "Sync info is null or empty";
		public const string E_113 = "Failed to deserialize json";
		public const string E_114 = "Name is null or empty";
		public const string E_115 = "Icon is null or empty";
		public const string E_116 = "Failed to load icon";
		public const string E_117 = "Transaction receipt is not valid";
		public const string E_118 = "Failed to load asset bundles configuration";
		public const string E_119 = "Time out without download progress";
		public const string E_120 = "Failed to load asset bundle";
		public const string E_121 = "Failed to load splash";
	}

    public class Effects
    {
        public const string ANGLER_WILD = "AnglerWild";
		public const string STARBURST_WILD = "StarburstWild";
    }
}
