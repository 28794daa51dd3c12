/*
 * Hold-to-turn button: press events set isPress, and each frame Update passes it to the player
 * controller's left or right turn.
 */
using UnityEngine;

public class TrunBt : MonoBehaviour {
    public bool isLeft;

    bool isPress;

    private void OnPress(bool isDown)
    {
        isPress = isDown;
        // Hides the Background child on both press and release.
        transform.Find("Background").gameObject.SetActive(false);
    }

    private void Update()
    {
        if (isLeft)
        {
            GameManager.Instance.GetPlayerCtrl().TurnLeft(isPress);
        }
        else
        {
            GameManager.Instance.GetPlayerCtrl().TurnRight(isPress);
        }
    }
}
