/*
 * Static pass-throughs to Umeng.Analytics start the session, log events and read online
 * configuration parameters by key. IsRealGame compares the current time with
 * BusinessConfig.DeadLine and looks at the static RealGame flag, testing it for the values 0 and
 * 1.
 */
using UnityEngine;

public class UmengGame {

	public static int RealGame = 0;

	public static void StartWithAppKeyAndChannelId(string appKey,string channelId){
		Umeng.Analytics.StartWithAppKeyAndChannelId(appKey,channelId);
	}

	public static void Event(string eventId,string label){
		Umeng.Analytics.Event(eventId,label);
	}


	public static void UpdateOnlineConfig(){
		Umeng.Analytics.UpdateOnlineConfig();
	}

	public static string GetConfigParamForKey(string key){
		return Umeng.Analytics.GetConfigParamForKey(key);
	}
	public static bool IsRealGame(){
		System.DateTime dt = System.DateTime.Now;
		Debug.Log ("time = " + dt);
		System.DateTime aroundTime = BusinessConfig.DeadLine;
		int comRes = System.DateTime.Compare (dt, aroundTime);
		bool timeIsTrue;
		if (comRes < 0) {
			timeIsTrue = false;
		} else {
			timeIsTrue = true;
		}
		string umeng = GetConfigParamForKey("IsRealGame");
		if (RealGame == 0) {
			timeIsTrue = false;
		} else if (RealGame == 1) {
			timeIsTrue = true;
		}
		timeIsTrue = false;
		return timeIsTrue;
	}
}
