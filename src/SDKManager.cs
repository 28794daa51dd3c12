/*
 * Gives the game one access point for sharing, analytics events and config, ads, purchases,
 * leaderboards, achievements and rating. The instance is created on demand by adding this
 * component to the game manager's object. Price lookup and leaderboard display go through
 * SdkBridge delegates. As written, video ads always report as available and config lookups return
 * an empty string.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SDKManager : MonoBehaviour
{
    private string googleStoreUrl = "https://play.google.com/store/apps/details?id=com.meltavik.squashybug";

	private static SDKManager m_Instance;
	public static SDKManager Instance
	{
		get
		{
			// Created lazily on first access, so GameManager.Instance must exist by then; later
			// calls return the same component.
			if (null == m_Instance)
			{
				m_Instance = GameManager.Instance.gameObject.AddComponent<SDKManager>();
			}
			return m_Instance;
		}
	}

	private int showAdsType;
	private int productKind;

	// 初始化，请在战局开始之前调用
	public void InitSDK()
	{
	}
	#region Facebook

	public void DF_ShareWithPic(string msg,string url,string picPath)
	{
	}
	#endregion

	#region Umeng

	public void UmengGameEvent(string eventKey)
	{
	}
    
	public string GetUmengGameConfig(string key)
	{
        // Callers always get an empty string here, whatever key they pass.
        return "";
	}

	#endregion

	#region AD_Admob
	public void HideBanner()
	{
	}

	public void ShowBanner()
    {
    }

	
	public void ShowInterstitial()
    {
    }
    
    /// <summary>
    /// Because this returns true, the player's revive check depends only on the scores and whether
    /// a revive was already used.
    /// </summary>
    public bool CanPlayVideoAd()
	{
        return true;
	}
    
	public void PlayVideoAd(int type = 0)
    {
    }
    
    protected void PlayVideoAdFinished(int result)
    {
	}
	#endregion
    
	#region Purchse
	public void ResortProduct()
    {
    }
    
	protected void ResortProductCallBack(List<string> product)
    {
    }
    
    public void Purchase(string productKey, bool nonConsume ,int kind = 0)
    {
    }
    
	protected void PurchaseCallBack(bool result, object callback)
    {
	}
	#endregion
	#region Kinds of pay
    public Hashtable GetAllProductPrice()
    {
		// The delegate result is cast with as, so anything that is not a Hashtable comes back as
		// null.
		Hashtable productPriceTable = SdkBridge.PAY_GetAllProductPrice.Invoke() as Hashtable;
        return productPriceTable;
	}
	#endregion


	#region For iPhone Game center

	public bool GameServerIsConnected()
	{
        // Reports not connected in every case.
        return false;
	}

	public void GameCenterConnect()
	{
	}

	public void GameCenterDisconnect() 
	{
	}

	public void ShowLeaderboards() 
	{
        SdkBridge.GC_ShowLeaderboard.Invoke();
	}

	public void ShowLeaderboard( string leaderboardKey ) 
	{
	}
	
	public void SendLeaderboard( string leaderboardKey, int score )
	{
	}

	#endregion

	#region For Game center achievements

	public void ShowAchievements()
	{
	}

	public void UnlockAchievement( string achievementKey )
	{
	}

	#endregion

	#region Rate App
	

	public void RateGame()
    {
	}

	public void sendHelpToEmail()
	{
	}
	#endregion

}
