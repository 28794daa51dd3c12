/*
 * Openable prize box: enabling it clears the open flag and restores unit scale, and OpenBox
 * restarts the scale tween and marks the box open. Panels read open to block repeated opening.
 */
using UnityEngine;

public class PrizeBox : MonoBehaviour
{
    public TweenScale meshScale;
    public ParticleSystem prizeEffect;
    [HideInInspector]
    public bool open;
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        open = false;
        meshScale.enabled = false;
        meshScale.gameObject.transform.localScale = Vector3.one;
    }

    public void OpenBox()
    {
        open = true;
        meshScale.gameObject.SetActive(true);
        meshScale.Reset();
        meshScale.enabled = true;
    }

    /// <summary>
    /// Shows the particle effect and then deactivates the box, so its next activation resets open
    /// through OnEnable.
    /// </summary>
    void DestoryBox()
    {
        prizeEffect.gameObject.SetActive(true);

        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (open)
        {

        }
    }
}
