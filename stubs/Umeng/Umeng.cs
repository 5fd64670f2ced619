// Stand-in for the Umeng analytics SDK: logs each event; there are no online
// parameters, so GetConfigParamForKey gives an empty string.
using UnityEngine;

namespace Umeng
{
	public static class Analytics
	{
		internal static void Record(string entry) { Debug.Log("[umeng] " + entry); }

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Record("Start: " + channelId); }

		/// <summary>
		/// The body is empty here, so no online parameters are ever fetched; the Umeng SDK's call
		/// requests them from its service.
		/// </summary>
		public static void UpdateOnlineConfig() { }

		public static string GetConfigParamForKey(string key) { return ""; }

		public static void Event(string eventId, string label) { Record(eventId + ": " + label); }

		public static void PageBegin(string pageName) { Record("PageBegin: " + pageName); }

		public static void PageEnd(string pageName) { Record("PageEnd: " + pageName); }
	}

	public static class GA
	{
		public enum PaySource { AppStore, 移动 }

		public enum BonusSource { 玩家赠送, Source2 }

		public static void Pay(double cash, PaySource source, double coin) { Analytics.Record("Pay: " + cash + " " + source + " " + coin); }

		public static void Buy(string item, int amount, double price) { Analytics.Record("Buy: " + item + " " + amount + " " + price); }

		public static void Use(string item, int amount, double price) { Analytics.Record("Use: " + item + " " + amount + " " + price); }

		public static void Bonus(double coin, BonusSource source) { Analytics.Record("Bonus: " + coin + " " + source); }

		public static void StartLevel(string level) { Analytics.Record("StartLevel: " + level); }

		public static void FinishLevel(string level) { Analytics.Record("FinishLevel: " + level); }

		public static void FailLevel(string level) { Analytics.Record("FailLevel: " + level); }
	}
}
