// Stand-ins for the outside services: Umeng analytics, AdMob (AdmobHelper) and Unity Ads
// (UnityMyHelper). Each call only logs one line; nothing is sent and no ad is shown.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
	public class Analytics
	{
		public static void StartWithAppKeyAndChannelId(string appKey,string channelId)
		{
			Debug.Log("Umeng start "+appKey+" "+channelId);
		}
		public static void SetLogEnabled(bool value)
		{
			Debug.Log("Umeng log "+value);
		}
		public static void Event(string eventId,Dictionary<string,string> attributes)
		{
			Debug.Log("Umeng event "+eventId+" "+string.Join(",",attributes));
		}
	}

	public class GA : Analytics
	{
		public static void StartLevel(string level)
		{
			Debug.Log("Umeng start level "+level);
		}
		public static void FinishLevel(string level)
		{
			Debug.Log("Umeng finish level "+level);
		}
		public static void FailLevel(string level)
		{
			Debug.Log("Umeng fail level "+level);
		}
	}
}

public class AdmobHelper
{
	static AdmobHelper instance=new AdmobHelper();
	public static AdmobHelper Instance()
	{
		return instance;
	}
	public void initAdmob()
	{
		Debug.Log("AdMob init");
	}
	public void preLoadAd()
	{
		Debug.Log("AdMob preload");
	}
	public void ShowBanner()
	{
		Debug.Log("AdMob banner shown");
	}
	public void HideBanner()
	{
		Debug.Log("AdMob banner hidden");
	}
	public void ShowInterstitial()
	{
		Debug.Log("AdMob interstitial");
	}
}

public class UnityMyHelper
{
	static UnityMyHelper instance=new UnityMyHelper();
	public static UnityMyHelper Instance()
	{
		return instance;
	}
	public bool videoReady;//only a test's own call sets it
	public void initUnityAd()
	{
		Debug.Log("Unity Ads init");
	}
	public bool readyRewardVideo()
	{
		return videoReady;
	}
	public void ShowAd(System.Action<int> complete)
	{
		Debug.Log("Unity Ads reward video");
		complete(1);
	}
}
