/*
 * Holds the in-game HUD, with score text, the top score, a leg-speed slider and a one-time
 * tutorial; a banner ad is shown and hidden along with the panel.
 */
using UnityEngine;

public class GamePanel : MonoBehaviour 
{

    public UILabel mScoreLabel;
    public UILabel mTopScoreLabel;
    public GameObject mTutorialObj;

    public UISlider mLegSpeedSlider;
    // Use this for initialization
    void Start()
    {
        init();
    }

    void init()
    {
        // Filled only in Start, which Unity runs once per component.
        mTopScoreLabel.text = "TOP " + GameManager.HighScore;
    }

    public void UpdateScoreLable(int score)
    {
        mScoreLabel.text = string.Empty + score;
    }

    public void ShowHighScoreAnim()
    {
        // Resetting the tween first lets the scale animation replay on every call.
        mScoreLabel.GetComponent<TweenScale>().Reset();
        mScoreLabel.GetComponent<TweenScale>().enabled = true;
    }

    public void Show()
    {
		transform.gameObject.SetActive(true);
        mTutorialObj.gameObject.SetActive(false);
        // The tutorial appears until BtnGamemTutorial stores its PlayerPrefs flag, and only while
        // the high score is below 5.
        if (PlayerPrefs.GetInt("meltavik_tutorial", 0) < 1 && GameManager.HighScore < 5)
        {
            mTutorialObj.gameObject.SetActive(true);
        }
        
        SDKManager.Instance.ShowBanner();
    }

    public void Hide()
    {
		transform.gameObject.SetActive(false);
        SDKManager.Instance.HideBanner();
    }

    public void BtnGamePause()
    {
        GameManager.Instance.pausePanel.Show();
    }

    public void BtnGamemTutorial()
    {
        mTutorialObj.gameObject.SetActive(false);
        PlayerPrefs.SetInt("meltavik_tutorial", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Updates the UI speed slider.
    /// </summary>
    /// <param name="sliderValue">Slider value.</param>
    public void UpdateUISpeedSlider(float sliderValue)
    {
        mLegSpeedSlider.sliderValue = sliderValue;
    }


}
