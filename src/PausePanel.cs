/*
 * Pause overlay: Show freezes game time and displays the unpause button, and pressing it runs a
 * 3-2-1 countdown that restores normal time and hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PausePanel : MonoBehaviour
{
    public UIButton unPauseButton;
    public UILabel unPauseLable;

    // Use this for initialization
    void Start()
    {

    }

    public void Show()
    {
        Time.timeScale = 0;
        unPauseButton.gameObject.SetActive(true);
        unPauseLable.gameObject.SetActive(false);

        gameObject.SetActive(true);
    }

    void BtnUnPause()
    {
        Debug.Log("unPause");

        StartCoroutine("unPause");
    }


    IEnumerator unPause()
    {
        unPauseButton.gameObject.SetActive(false);
        unPauseLable.gameObject.SetActive(true);

        unPauseLable.text = "3";

        // Timing uses realtimeSinceStartup because Time.timeScale is 0, which would keep scaled
        // timers such as WaitForSeconds from ever finishing.
        var act = Time.realtimeSinceStartup + 1;
        while (Time.realtimeSinceStartup < act)
        {
            yield return null;
        }
        unPauseLable.text = "2";

        act = Time.realtimeSinceStartup + 1;
        while (Time.realtimeSinceStartup < act)
        {
            yield return null;
        }
        unPauseLable.text = "1";

        act = Time.realtimeSinceStartup + 1;
        while (Time.realtimeSinceStartup < act)
        {
            yield return null;
        }

        // Time resumes only after all three one-second steps, about three real seconds in total.
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }

}
