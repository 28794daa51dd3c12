// Stand-in for the ad service: no ad is shown; a requested video is reported watched at once, with
// the code that the caller of that placement polls watchVideoSuccess for.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public enum MyAdsTypes { Reward, video }

	public class MyAdsManager
	{
		static MyAdsManager instance;
		static readonly Dictionary<string, string> codes = new Dictionary<string, string>
		{
			{ "intervalfreecoin", "1" }, { "intervaldoublecoin", "2" }, { "intervalrevive", "3" }
		};

		public static MyAdsManager Instance { get { return instance ?? (instance = new MyAdsManager()); } }

		/// <summary>"-1" until a video is watched; the caller sets it back.</summary>
		public string watchVideoSuccess = "-1";

		public void ShowAd(MyAdsTypes type, string placement)
		{
			Debug.Log("ad " + type + " " + placement + ": watched");
			if (codes.ContainsKey(placement)) watchVideoSuccess = codes[placement];
		}

		public void LogError(string message) { Debug.LogError(message); }
	}
}
