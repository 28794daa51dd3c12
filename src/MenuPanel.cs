/*
 * Main menu panel that shows itself while hiding the banner and routes its buttons to other panels
 * through GameManager. It unlocks a new character either by store purchase or by paying coins, and
 * both paths end in PurchaseOK.
 */
using UnityEngine;

public class MenuPanel : MonoBehaviour
{
    public GameObject removeAdsBtn;
    public GameObject newCharTip;

    // Use this for initialization
    void Start()
    {

    }

    public void Show()
    {
        gameObject.SetActive(true);
        if (PlayerPrefs.GetInt("meltavik_vip", 0) == 0)
        {
            removeAdsBtn.SetActive(false);
        }
        else
        {
            removeAdsBtn.SetActive(false);
        }
        SDKManager.Instance.HideBanner();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowNewCharTip()
    {
        newCharTip.SetActive(true);
    }

    public void CloseNewCharTip()
    {
        newCharTip.SetActive(false);
    }

    public void BtnPurchaseNewChar()
    {
        SDKManager.Instance.Purchase("com.meltavik.squashybug.character025", true, 1);

    }

    public void BtnCoinPurchaseNewChar()
    {
        int newPrice = 2000;
        // With the 2000 price, 2500 coins leave 500 and unlock the character, while any lower
        // balance only plays a sound.
        if (GameManager.Coin >= newPrice)
        {
            GameManager.Coin -= newPrice;
            PurchaseOK(GameManager.Instance.newCharId);
        }
        else
        {
            SoundManager.Instance.PlaySoundByType(GameSoundType.UIGetWing);
        }
    }

    public void PurchaseOK(string iapId)
    {
        // The character code is the last three characters of the id, so "character025" gives
        // "025"; ids shorter than three characters make Substring throw.
        string code = iapId.Substring(iapId.Length - 3, 3);
        if (code == "bsl") {
            code = "025";
        }
        GameManager.Instance.UnLockCharacterById(code);
        // After unlocking, the new character becomes current and is saved, then the game resets.
        GameManager.mCurrentCharId = GameManager.Instance.newCharId;
        GameManager.Instance.SaveData();
        GameManager.Instance.GameReset();
    }

    public void BtnCharacter()
    {
        // Hides through GameManager's menuPanel reference rather than this object, and the other
        // navigation buttons do the same.
        GameManager.Instance.menuPanel.Hide();
        GameManager.Instance.characterPanel.Show();
    }

    public void BtnSetting()
    {

        GameManager.Instance.menuPanel.Hide();
        GameManager.Instance.settingPanel.Show();

    }

    public void BtnEveryPlay()
    {

        GameManager.Instance.menuPanel.Hide();
        GameManager.Instance.everyPlayPanel.Show();
    }

    public void RemoveAds()
    {
        GameManager.Instance.PurchaseVIP();
    }

    public void BtnTermsOfService()
    {

    }

    public void BtnPrivacyPolicy()
    {


    }
}
