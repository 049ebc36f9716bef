/*
 * Builds platform-dependent store and web page URLs. On Android without debug, store links use the
 * market scheme; otherwise the https page is returned, and GetNarikinDentetsuStoreURL and
 * GetTsunagetePazzleStoreURL return their own addresses on iOS.
 */
using UnityEngine;

public class URL
{
	/// <summary>
	/// Any platform mode other than iOS gets the Android app id.
	/// </summary>
	private static string AppId
	{
		get
		{
			if (L3.platformMode == L3.PlatformMode.iOS)
			{
				return "IOS_APP_ID";
			}
			else
			{
				return "ANDROID_APP_ID";
			}
		}
	}
	/// <summary>
	/// Used only by GetKakinURL. It starts with ?, so the base URL must not carry a query of its
	/// own.
	/// </summary>
	private static string Parm
	{
		get
		{
			return "?app_id=" + AppId + "&uuid=" + UserId.uniqueId;
		}
	}
	
	
	public static string GetStoreURL ()
	{
		string url = "https://play.google.com/store/apps/details?id=com.MIVATRA.Escape_SevenJewel";
		
		if (L3.platformMode == L3.PlatformMode.iOS)
		{
		}
		// Android本番環境
		else if (L3.platformMode == L3.PlatformMode.Android && (L3_Debug.isEnableDebug == false))
		{
			// Android debug builds keep the https page instead of the market link.
			url = "market://details?id=com.MIVATRA.Escape_SevenJewel";
		}
		
		return url;
	}
	
	public static string GetKakinURL ()
	{
		string url = "http://points.game-server.example/info/";
		return url + Parm;
	}
	
	public static string GetNarikinDentetsuStoreURL ()
	{
		string url = "https://play.google.com/store/apps/details?id=com.MIVATRA.NarikinDentetsu";
		
		if (L3.platformMode == L3.PlatformMode.iOS)
		{
			url = "https://itunes.apple.com/jp/app/-/id1094578154?mt=8";
		}
		// Android本番環境
		else if (L3.platformMode == L3.PlatformMode.Android && (L3_Debug.isEnableDebug == false))
		{
			url = "market://details?id=com.MIVATRA.NarikinDentetsu";
		}
		
		return url;
	}
	
	public static string GetTsunagetePazzleStoreURL ()
	{
		string url = "https://play.google.com/store/apps/details?id=com.MIVATRA.TsunagetePazzle";
		
		if (L3.platformMode == L3.PlatformMode.iOS)
		{
			url = "https://itunes.apple.com/jp/app/-/id1163676423?mt=8";
		}
		// Android本番環境
		else if (L3.platformMode == L3.PlatformMode.Android && (L3_Debug.isEnableDebug == false))
		{
			url = "market://details?id=com.MIVATRA.TsunagetePazzle";
		}
		
		return url;
	}
	
	public static string GetHomePageURL ()
	{
		string url = "http://home.game-server.example/category.html?category=leave";
		return url;
	}
	
	public static string GetHomePageEscapeURL ()
	{
		string url = "http://home.game-server.example/category.html?category=escape";
		return url;
	}
}
