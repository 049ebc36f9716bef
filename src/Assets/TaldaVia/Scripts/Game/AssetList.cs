/*
 * Registers 257 named resources with L3_Asset, each mapped to a Resources folder with an empty
 * fourth argument. Fixed lists cover layouts, popups, the tap effect prefab, the item sprite
 * manager and sounds. Loops build numbered and combined names for voices, character expressions,
 * room puzzle images and hint text images. Initializer calls this before it loads Layout_Title,
 * and a static flag turns later calls into no-ops.
 */
using UnityEngine;

//--------------------------------
//
//   AssetListを作成し登録する
//
//--------------------------------
public class AssetList
{
	//--------------------------------
	// 変数
	//--------------------------------

	// 初期化済みか
	private static bool isInitialized;

	//--------------------------------
	// 関数
	//--------------------------------

	// 初期化
	public static void Initialize ()
	{
		// Only the first call registers anything, because the flag is set after the last Add.
		if(isInitialized == true)
		{
			return;
		}
		
		// テクスチャ＆画像
		L3_Asset.Add ("Layout_Loading"				, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Loading"								, "");
		// Initializer loads Layout_Title as the first layout and OnPause switches back to it, so
		// renaming it means changing those calls too.
		L3_Asset.Add ("Layout_Title"				, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Title"								, "");
		L3_Asset.Add ("Layout_Game"					, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game"								, "");
		// The three hint layouts share one folder, so only the name tells these entries apart.
		L3_Asset.Add ("Layout_HintList"				, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Hint"								, "");
		L3_Asset.Add ("Layout_Hint"					, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Hint"								, "");
		L3_Asset.Add ("Layout_HintMore"				, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Hint"								, "");
		L3_Asset.Add ("Layout_Clear"				, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Clear"								, "");
		L3_Asset.Add ("Layout_Story"				, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Story"								, "");
		L3_Asset.Add ("StoryData"					, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Story"								, "");
		// All room and detail layouts share the Room folder. Rooms 1 and 4 have five details, room
		// 5 has four, and rooms 2, 3 and 6 have three.
		L3_Asset.Add ("Layout_Room1"				, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room1_Detail1"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room1_Detail2"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room1_Detail3"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room1_Detail4"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room1_Detail5"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room2"				, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room2_Detail1"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room2_Detail2"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room2_Detail3"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room3"				, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room3_Detail1"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room3_Detail2"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room3_Detail3"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room4"				, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room4_Detail1"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room4_Detail2"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room4_Detail3"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room4_Detail4"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room4_Detail5"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room5"				, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room5_Detail1"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room5_Detail2"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room5_Detail3"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room5_Detail4"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room6"				, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room6_Detail1"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room6_Detail2"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		L3_Asset.Add ("Layout_Room6_Detail3"		, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room"							, "");
		
		// These names match the popup classes that API.APIRequest calls, such as
		// Popup_ServerError, Popup_Maintenance and Popup_NeedUpdate.
		L3_Asset.Add ("Popup_ServerError"					, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Popup"		, "");
		L3_Asset.Add ("Popup_Maintenance"					, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Popup"		, "");
		L3_Asset.Add ("Popup_NeedUpdate"					, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Popup"		, "");
		L3_Asset.Add ("Popup_Review"						, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Popup"		, "");
		L3_Asset.Add ("Popup_AllHintOpen"					, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Popup"		, "");
		L3_Asset.Add ("Popup_UseHintCoin"					, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Popup"		, "");
		L3_Asset.Add ("Popup_NotEnoughHintCoin"				, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Popup"		, "");
		L3_Asset.Add ("Popup_Tutorial"						, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Popup"		, "");
		L3_Asset.Add ("Popup_HintCoinComplete"				, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Popup"		, "");
		L3_Asset.Add ("Popup_GetItem"						, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Popup"		, "");
		L3_Asset.Add ("Popup_StartConf"						, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Popup"		, "");
		
		// The click handler that Initializer installs loads TapEffectPrefab with
		// L3_Asset.LoadPrefab on every mouse press.
		L3_Asset.Add ("TapEffectPrefab"						, L3_Asset.AssetType.Resources	, "Global/TapEffect"	, "");
		// This is the only entry from the Item image folder.
		L3_Asset.Add ("GameSprite_SpriteManager"	, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Image/Item"			, "");
		
		// Registers s1 to s19, nineteen voice entries.
		for(int i = 1 ; i <= 19 ; i++)
		{
			// The number is appended without padding, giving s1, not s01.
			L3_Asset.Add ("s" + i, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Story/Voice", "");
		}
		
		// Index 0 is empty and the loop starts at 1, so only the eight named expressions are used.
		string[] expressionName = {"", "hajirai", "hohoemi", "ikari", "komari", "naki", "niga", "odoroki", "warai"};
		for(int i = 1 ; i <= expressionName.Length - 1 ; i++)
		{
			// Each expression gets six parts, 48 names in all, such as Sakura_hajirai_eye and
			// Sakura_warai_lip_close.
			L3_Asset.Add ("Sakura_" + expressionName[i] + "_etc"					, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Image/Character"					, "");
			L3_Asset.Add ("Sakura_" + expressionName[i] + "_eye"					, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Image/Character"					, "");
			L3_Asset.Add ("Sakura_" + expressionName[i] + "_eye_close"				, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Image/Character"					, "");
			L3_Asset.Add ("Sakura_" + expressionName[i] + "_lip"					, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Image/Character"					, "");
			L3_Asset.Add ("Sakura_" + expressionName[i] + "_lip_close"				, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Image/Character"					, "");
			L3_Asset.Add ("Sakura_" + expressionName[i] + "_mini"					, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Image/Character"					, "");
		}
		
		// Digits 0 to 9 give ten entries, Room1_Detail5_Number_0 to Room1_Detail5_Number_9.
		for(int i = 0 ; i <= 9 ; i++)
		{
			L3_Asset.Add ("Room1_Detail5_Number_" + i											, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room/Image/Room1/Detail5"							, "");
		}
		
		for(int i = 1 ; i <= 5 ; i++)
		{
			// Five panels, Room6_Detail2_Panel_1 to Room6_Detail2_Panel_5.
			L3_Asset.Add ("Room6_Detail2_Panel_" + i											, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room/Image/Room6/Detail2"							, "");
		}
		
		// Three rows of ten with the second index running 0 to 9 give 30 names,
		// Room6_Detail3_Panel_1_0 to Room6_Detail3_Panel_3_9.
		for(int i = 1 ; i <= 3 ; i++)
		{
			for(int k = 0 ; k <= 9 ; k++)
			{
				// For example, i 2 and k 7 give Room6_Detail3_Panel_2_7.
				L3_Asset.Add ("Room6_Detail3_Panel_" + i + "_" + k								, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room/Image/Room6/Detail3"							, "");
			}
		}
		
		// Both indexes start at 1 here: four by five gives 20 names, Room5_Detail4_Panel_1_1 to
		// Room5_Detail4_Panel_4_5.
		for(int i = 1 ; i <= 4 ; i++)
		{
			for(int k = 1 ; k <= 5 ; k++)
			{
				L3_Asset.Add ("Room5_Detail4_Panel_" + i + "_" + k								, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room/Image/Room5/Detail4"							, "");
			}
		}
		
		for(int i = 1 ; i <= 4 ; i++)
		{
			// Four images, Room3_Detail3_TVImage_1 to Room3_Detail3_TVImage_4.
			L3_Asset.Add ("Room3_Detail3_TVImage_" + i											, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Game/Room/Image/Room3/Detail3"							, "");
		}
		
		// サウンド
		L3_Asset.Add ("buttonTap"						, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		// All sounds share Global/Sound and differ only by name; buttonTap above and button_tap
		// below are two separate entries.
		L3_Asset.Add ("big_door"						, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		L3_Asset.Add ("hintcoin"						, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		L3_Asset.Add ("item_get"						, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		L3_Asset.Add ("key_open"						, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		L3_Asset.Add ("mono_in"							, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		L3_Asset.Add ("polishing"						, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		L3_Asset.Add ("special"							, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		L3_Asset.Add ("strike"							, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		L3_Asset.Add ("zipper"							, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		
		// A second group of eight sound names in the same folder.
		L3_Asset.Add ("button_tap"						, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		L3_Asset.Add ("answer"							, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		L3_Asset.Add ("hazure"							, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		L3_Asset.Add ("monooto"							, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		L3_Asset.Add ("nail"							, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		L3_Asset.Add ("penchi"							, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		L3_Asset.Add ("slide_door"						, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		L3_Asset.Add ("small_door"						, L3_Asset.AssetType.Resources	, "Global/Sound"								, "");
		
		// Each of the 13 hints gets four text images, 52 names in all, such as
		// Hint_HintTitleText_1 and Hint_ListText_13.
		for(int i = 1 ; i <= 13 ; i++)
		{
			L3_Asset.Add ("Hint_HintTitleText_" + i											, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Hint/Image"							, "");
			L3_Asset.Add ("Hint_HintText_" + i												, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Hint/Image"							, "");
			L3_Asset.Add ("Hint_MoreHintText_" + i											, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Hint/Image"							, "");
			L3_Asset.Add ("Hint_ListText_" + i												, L3_Asset.AssetType.Resources	, "Scenes/MainScene/Layout/Hint/Image"							, "");
		}
		
		isInitialized = true;
	}
}
