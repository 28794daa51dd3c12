/*
 * Drives a free-gift screen. Enabling it resets the box and buttons, and the prize button opens
 * the box. After 0.8 seconds SplashEffect rolls a coin reward, and a rewarded video can credit
 * that reward a second time. Update polls the ads manager's shared watchVideoSuccess flag to learn
 * that the video finished, and randGift carries the rolled amount from RandPrize to
 * PlayAdsSuccess.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftPanel : MonoBehaviour
{
    public GameObject prizeLight;
    public GameObject prizeBoxAncthor;
    public GameObject effect;
    public PrizeBox prizeBox;
    public GameObject BtnPre;
    public GameObject BtnBehind;
    public GameObject BtnHasAds;
    public GameObject BtnNoAds;
    public GameObject giftContent;
    public UILabel giftLabel;
    public UILabel buttomTip;
    public TweenAlpha splash;

    private int randGift;


    // Use this for initialization
    void Start()
    {

    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs on every activation, so each Show starts from the unopened state with the result
    /// content, splash and tip hidden.
    /// </summary>
    void OnEnable()
    {
        effect.SetActive(false);
        prizeBox.gameObject.SetActive(true);
        prizeLight.SetActive(true);
        prizeBoxAncthor.SetActive(true);
        giftContent.SetActive(false);

        splash.enabled = false;
        splash.gameObject.SetActive(false);
        BtnPre.SetActive(true);
        BtnBehind.SetActive(false);
        buttomTip.gameObject.SetActive(false);

    }

    void OnDisable()
    {
        // The Unity truth test skips references that are unassigned or already destroyed.
        if (prizeLight)
        {
            prizeLight.SetActive(false);
        }
        if (prizeBoxAncthor)
        {
            prizeBoxAncthor.SetActive(false);
        }
        if (effect)
        {
            effect.SetActive(false);
        }
    }

    void Update()
    {
        // Resetting the flag to "-1" right away makes the reward fire once per matching value
        // rather than every frame.
        if (MyAdsManager.Instance.watchVideoSuccess.Equals("2"))
        {
            MyAdsManager.Instance.watchVideoSuccess = "-1";
            PlayAdsSuccess();
        }
    }

    void SplashEffect()
    {
        splash.gameObject.SetActive(true);
        splash.enabled = true;
        splash.Reset();
        RandPrize();
    }

    void RandPrize()
    {
        effect.SetActive(true);
        randGift = 30;

        int stage = PlayerPrefs.GetInt("PrizeStage", 0);
        // The first prize, at saved stage 0, pays GameManager.mGachaGold. Later prizes pay 20 to
        // 44, since the integer Random.Range excludes 45, and the incremented stage is persisted
        // below.
        if (stage == 0)
        {
            randGift = GameManager.mGachaGold;
        }
        else
        {
            randGift = UnityEngine.Random.Range(20, 45);
        }

        stage++;

        GameManager.Instance.UpdateCoin(randGift);

        giftLabel.text = randGift + "";
        giftContent.SetActive(true);
        giftContent.GetComponent<TweenScale>().Reset();
        giftContent.GetComponent<TweenScale>().enabled = true;

        PlayerPrefs.SetInt("PrizeStage", stage);
        PlayerPrefs.Save();
        GameManager.Instance.SetLastFreeSpinDateAsNow();

        buttomTip.gameObject.SetActive(true);
        SoundManager.Instance.PlaySoundByType(GameSoundType.UIOpenGift);

        BtnPre.SetActive(false);
        BtnBehind.SetActive(true) ;

        if (SDKManager.Instance.CanPlayVideoAd())
        {
            BtnHasAds.SetActive(true);
            BtnNoAds.SetActive(false);
        }
        else 
        {
            BtnHasAds.SetActive(false);
            BtnNoAds.SetActive(true);
        }
    }

    void PrizeButton()
    {
        if (!prizeBox.open)
        {
            prizeBox.OpenBox();

            // The delay lets the box-opening tween play before the splash and reward appear, and
            // the open flag keeps repeat presses from scheduling it twice.
            Invoke("SplashEffect", 0.8f);
        }
    }

    void PlayButton()
    {
        gameObject.SetActive(false);
        GameManager.Instance.endPanel.Show();

    }

    void CloseButton()
    {
        gameObject.SetActive(false);
        GameManager.Instance.endPanel.Show();
    }

    void ButtonAds()
    {
        Debug.LogError("@@@@@  unity==>  GiftPanel     ButtonAds");

        MyAdsManager.Instance.ShowAd(MyAdsTypes.video, "intervaldoublecoin");
    }

    public void PlayAdsSuccess()
    {
        GameManager.TimeLastAdFinished = Time.time;
        BtnHasAds.SetActive(false);
        BtnNoAds.SetActive(true);

        // RandPrize already credited randGift, so adding it once more doubles the total: a roll of
        // 30 shows "60" and leaves 60 coins gained.
        giftLabel.text = (randGift * 2) + "";

        GameManager.Instance.UpdateCoin(randGift);

        GameManager.Instance.SaveData();
    }
}
