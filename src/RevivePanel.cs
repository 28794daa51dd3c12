/*
 * Revive countdown: Show starts a slider that drains over about five seconds and ends the game
 * when empty, while the revive button plays a video ad and pauses the drain. Update polls the ads
 * manager's flag for "3" to run ReviveOK. OnDisable clears GameManager.isReviving and stops the
 * countdown however the panel closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RevivePanel : MonoBehaviour
{
    public UISlider reviveSlider;

    bool isReviving;

    // Use this for initialization
    void Start()
    {

    }

    public void Show()
    {
        isReviving = false;

        gameObject.SetActive(true);

        StartCoroutine("ShowProgress");

        GameManager.Instance.isReviving = true;
    }

    void OnDisable()
    {
        GameManager.Instance.isReviving = false;
        StopCoroutine("ShowProgress");
    }

    void BtnRevive()
    {
        MyAdsManager.Instance.ShowAd(MyAdsTypes.video, "intervalrevive");
        isReviving = true;
    }

    void BtnSkip()
    {
        StopCoroutine("ShowProgress");
        gameObject.SetActive(false);
        GameManager.Instance.GameOver();
    }

    public void ReviveOK()
    {
        gameObject.SetActive(false);
        GameManager.Instance.ReviveOK();
        GameManager.Instance.hasRevive = true;
        isReviving = false;
    }

    public void ReviceCancel()
    {
        StopCoroutine("ShowProgress");
        gameObject.SetActive(false);
        GameManager.Instance.ReviveCancel();
        isReviving = false;
    }

    IEnumerator ShowProgress()
    {
        reviveSlider.sliderValue = 1;

        while (reviveSlider.sliderValue > 0)
        {
            if (!isReviving)
            {
                // Losing 0.02 every 0.1 seconds empties the slider from 1 in roughly 50 steps,
                // about five seconds, and the drain stops while isReviving is set.
                reviveSlider.sliderValue -= 0.02f;
            }
            yield return new WaitForSeconds(0.1f);
        }

        gameObject.SetActive(false);
        GameManager.Instance.GameOver();

    }

    void Update()
    {
        if (MyAdsManager.Instance.watchVideoSuccess.Equals("3"))
        {
            // Resetting the flag makes the revive run once per matching value.
            MyAdsManager.Instance.watchVideoSuccess = "-1";
            MyAdsManager.Instance.LogError("cessssssssssss");
            ReviveOK();
        }
    }
}
