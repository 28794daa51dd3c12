/*
 * Settings panel for sound, battery saving and vibration. Each toggle flips a static GameManager
 * flag, saves it to PlayerPrefs as 1 or 0 and swaps the matching sprite, while Show resyncs all
 * sprites from the flags. Closing returns to the main menu, and the restore, remove-ads and mail
 * buttons pass straight to SDKManager or GameManager.
 */
using UnityEngine;

public class SettingPanel : MonoBehaviour
{

    public UISprite SoundIcon;
    public UISprite Batterybg;
    public UISprite BatteryIcon;
    public UISprite VibrateIcon;


    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Refreshes the sound, battery and vibrate icons from the saved settings.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);

        SoundIcon.spriteName = GameManager.SoundOff ? "orange_jy" : "orange_sy";
        Batterybg.spriteName = GameManager.BatterySave ? "button_6" : "button_1";
        BatteryIcon.spriteName = GameManager.BatterySave ?  "white_sd" : "ywllow_sd";
        VibrateIcon.spriteName = GameManager.Vibrate ? "green_zd" : "green_gbzd";
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        GameManager.Instance.menuPanel.Show();
    }

    void ButtonLanguage()
    {
    }

    void ButtonSound()
    {
        GameManager.SoundOff = !GameManager.SoundOff;

        PlayerPrefs.SetInt("SoundOff", GameManager.SoundOff ? 1 : 0);
        // Save writes the value at once rather than waiting for a normal quit.
        PlayerPrefs.Save();

        if (!GameManager.SoundOff)
        {
            // Sound is cut two ways, by the main camera's AudioListener and by the global volume,
            // which needs Camera.main to exist and carry an AudioListener.
            Camera.main.GetComponent<AudioListener>().enabled = true;
            AudioListener.volume = 1f;
        }
        else
        {
            Camera.main.GetComponent<AudioListener>().enabled = false;
            AudioListener.volume = 0;
        }

        SoundIcon.spriteName = GameManager.SoundOff ? "orange_jy" : "orange_sy";


    }

    void ButtonBattery()
    {
        GameManager.BatterySave = !GameManager.BatterySave;

        PlayerPrefs.SetInt("BatterySave", GameManager.BatterySave ? 1 : 0);
        PlayerPrefs.Save();

        Batterybg.spriteName = GameManager.BatterySave ? "button_6" : "button_1";
        // The battery setting is shown by two sprites, so both change together.
        BatteryIcon.spriteName = GameManager.BatterySave ?  "white_sd" : "ywllow_sd";

    }

    void ButtonVibrate()
    {
        GameManager.Vibrate = !GameManager.Vibrate;

        PlayerPrefs.SetInt("Vibrate", GameManager.Vibrate ? 1 : 0);
        PlayerPrefs.Save();

        VibrateIcon.spriteName = GameManager.Vibrate ? "green_zd" : "green_gbzd";

    }



    void ButtonRestore()
    {
        SDKManager.Instance.ResortProduct();
    }



    void ButtonRemoveAds()
    {
        GameManager.Instance.PurchaseVIP();

    }

    public void BtnTermsOfService()
    {

    }

    public void BtnPrivacyPolicy()
    {


    }

    void ButtonMail()
    {
        SDKManager.Instance.sendHelpToEmail();
    }

    void ButtonClose()
    {
        // Goes through Hide, so closing also reopens the menu panel.
        Hide();
    }
}
