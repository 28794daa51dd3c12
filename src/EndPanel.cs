/*
 * Shows the game-over screen. Show hides every banner and records a new high score in PlayerPrefs;
 * for a new record above 5 it shows the top-score view for three seconds before ShowEndUI brings
 * up the scores and the gift and prize banners. Each banner is revealed by resetting and enabling
 * its TweenPosition, then activating it. Buttons hand control to GameManager's other panels or to
 * SDKManager for ads, rating, leaderboards and sharing, and coin rewards are saved through
 * GameManager.
 */
using UnityEngine;
using System.IO;

public class EndPanel : MonoBehaviour
{

    public GameObject bannerAds;
    public GameObject bannerGift;
    public GameObject bannerPrize;
    public GameObject bannerRate;
    public GameObject bannerRemoveAds;

    public UILabel scoreLabel;
    public UILabel highscoreLabel;

	public GameObject giftButton;
	public GameObject adsButton;
	public GameObject rateButton;

	public UILabel giftLable;
	public UILabel prizeLable;
	public UILabel adsLabel;
	public UILabel rateLabel;

    public GameObject topScoreAnchor;
    public GameObject endAnchor;
    public UILabel topScorelabel;
    

    private bool showAds = false;
    private bool showPrize = false;
    private bool showGift = false;
    private bool showRate = false;


    private UITexture sharePhoto;

    // Use this for initialization
    void Start() 
	{
	
	}

    /// <summary>
    /// Show this instance.
    /// </summary>
    public void Show()
    {
        bannerAds.SetActive(false);
        bannerGift.SetActive(false);
        bannerPrize.SetActive(false);
        bannerRate.SetActive(false);
        bannerRemoveAds.SetActive(false);

        gameObject.SetActive(true);
        topScoreAnchor.SetActive(false);
        endAnchor.SetActive(false);



        // Only a strictly higher score replaces the record; e.g. a score of 5 over a high score of
        // 3 is saved but skips the celebration, which needs more than 5.
        if (GameManager.Score > GameManager.HighScore)
        {
            GameManager.HighScore = GameManager.Score;
            PlayerPrefs.SetInt("HighScore", GameManager.HighScore);
            if (GameManager.Score > 5)
            {
                topScoreAnchor.SetActive(true);
                topScorelabel.text = GameManager.Score + "";
                SoundManager.Instance.PlaySoundByType (GameSoundType.NewScore);
				Invoke ("ShowEndUI",3f);
            }
			else
			{
				ShowEndUI ();
			}
        }
        else
        {
            ShowEndUI();
        }

        GameManager.Instance.SaveData();

        // Without a revive, once MinTimeToAllowNewAd has passed since the last ad, this only
        // restarts the ad timer from now.
        if (!GameManager.Instance.hasRevive)
        {
            if (Time.time >= GameManager.TimeLastAdFinished + GameManager.MinTimeToAllowNewAd)
            {
                GameManager.TimeLastAdFinished = Time.time;
            }
        }
    }

	void ShowEndUI()
	{
		topScoreAnchor.SetActive(false);
		endAnchor.SetActive(true);
		
		// Moves the gift banner to x -1500, keeping its y, before UpdateGiftBanner decides whether
		// to tween it in.
		bannerGift.transform.position = new Vector3(-1500.0f, bannerGift.transform.position.y);
		
		scoreLabel.text = GameManager.Score + "";
		highscoreLabel.text = "最高分 " + GameManager.HighScore;
		
		UpdateGiftBanner ();
		
		UpdatePrizeBanner ();

	}

	void UpdateRateBanner()
	{
		// Random.Range with ints excludes 10, so drawing 0 to 9 gives a 3 in 10 chance; the banner
		// also needs no stored rating and fewer than 3 unlocked characters.
		if (PlayerPrefs.GetInt ("appraise") == 0 && Random.Range(0,10) < 3 && GameManager.Instance.GetUnlockCharacterNum() < 3) {
			showRate = true;
		}
		else 
		{
			showRate = false;
		}

		rateLabel.text = "Rate Us";
		
		if(showRate) 
		{
			bannerRate.GetComponent<TweenPosition>().Reset();
			bannerRate.GetComponent<TweenPosition>().enabled = true;
			
			bannerRate.SetActive(true);
		}
	}

	void UpdateAdsBanner()
	{
		// The ads banner is held back while the rate banner shows, so UpdateRateBanner has to run
		// first for this check to mean anything.
		if(CanPlayAds() && !showRate) 
		{
			showAds = true;
			adsButton.SetActive(true);
		} 
		else 
		{
			showAds = false;
		}

		adsLabel.text = "Watch Ads To Earn Coin";
		
		if(showAds) 
		{
			bannerAds.GetComponent<TweenPosition>().Reset();
			bannerAds.GetComponent<TweenPosition>().enabled = true;
			
			bannerAds.SetActive(true);
		}
	}

    void UpdateGiftBanner()
    {
        System.TimeSpan ts = GameManager.Instance.GetTimeToNextSpin();

        string tmpStr = string.Empty;
        bool giftBool = false;
        // A positive wait shows a countdown and hides the gift button; zero or less offers the
        // free gift.
        if (ts.TotalSeconds > 0)
        {
            giftBool = false;
            // Adding a minute rounds up. Example: 4 min 30 s shows 5; hours count as minutes.
            int min = (int)(ts + System.TimeSpan.FromMinutes(1)).TotalMinutes;
            tmpStr = string.Format("距离获取礼包还有{0}分钟", min);
            showGift = Random.Range(0, 5) < 6;
        }
        else
        {
            giftBool = true;
            tmpStr = "Free Gift";
            showGift = true;
        }
        giftButton.SetActive(giftBool);
        giftLable.text = tmpStr;

        if (showGift)
        {
            bannerGift.GetComponent<TweenPosition>().Reset();
            bannerGift.GetComponent<TweenPosition>().enabled = true;

            bannerGift.SetActive(true);
        }
    }

    void UpdatePrizeBanner()
    {
        // The prize banner appears once coins cover the gacha cost in GameManager.mGachaGold.
        if (GameManager.Coin >= GameManager.mGachaGold)
        {
            showPrize = true;
        }
        else
        {
            showPrize = false;
        }

        prizeLable.text = "获取一个角色";

        if (showPrize)
        {
            bannerPrize.GetComponent<TweenPosition>().Reset();
            bannerPrize.GetComponent<TweenPosition>().enabled = true;

            bannerPrize.SetActive(true);
        }
    }
		
	void BannerAnimFinish()
	{
		SoundManager.Instance.PlaySoundByType(GameSoundType.UIBanner);
	}

    bool CanPlayAds()
    {
        return SDKManager.Instance.CanPlayVideoAd();
    }

	public void PlayAdsSuccess() 
	{
		// Restarts the ad timer, credits 20 coins and hides the button that started the ad.
		GameManager.TimeLastAdFinished = Time.time;
        GameManager.Instance.UpdateCoin(20);
		adsLabel.text = "Earn " + 20 + " Coin";
		adsButton.SetActive (false);
        GameManager.Instance.SaveData();
    }

    public void PlayAdsFail()
    {
        adsLabel.text = "Earn Next";
        adsButton.SetActive(false);
    }

    /// <summary>
    /// Hide this instance.
    /// </summary>
    public void Hide()
    {
		gameObject.SetActive(false);
    }
	
	public void BtnGameReplay()
	{
		Hide();
		GameManager.Instance.GameReset();
	}

    public void ButtonGacha()
    {
        Hide();
        GameManager.Instance.prizePanel.Show();
    }

	public void ButtonGift()
	{
        Hide();
        GameManager.Instance.giftPanel.Show();
	}


	public void ButtonAds()
    {
        SDKManager.Instance.UmengGameEvent("EarnCoinInEndPanel");
        SDKManager.Instance.PlayVideoAd(0);
    }

	public void BtnRate()
	{
		SDKManager.Instance.RateGame ();
		rateButton.SetActive (false);
		// A stored 1 stops UpdateRateBanner from offering the rate banner again.
		PlayerPrefs.SetInt ("appraise", 1);
        PlayerPrefs.Save();
	}

	public void ButtonRank() 
	{
        SDKManager.Instance.ShowLeaderboards();
	}

	public void ButtonShare() 
	{
        string url = "https://play.google.com/store/apps/details?id=com.meltavik.squashybug";
        // Shares the high score together with an image expected at Icon.png in the persistent data
        // folder.
        string path = System.IO.Path.Combine(Application.persistentDataPath , "Icon.png");
        SDKManager.Instance.DF_ShareWithPic("Smashy Bugs! Top is " + GameManager.HighScore, url, path);
	}

    public void RemoveAds()
    {
        GameManager.Instance.PurchaseVIP();
    }
}
