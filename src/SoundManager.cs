/*
 * Plays one-shot game sound effects through a single AudioSource on the same object, exposing
 * itself as a static Instance so other scripts call PlaySoundByType with a GameSoundType. Most
 * types map to one clip, while button, banner and scroll-tap sounds pick a random clip from an
 * array.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static  SoundManager Instance ;

    public AudioClip uiGachaResultSound;
    public AudioClip uiOpenGiftSound;
    public AudioClip uiGetWingSound;
    public AudioClip playerDieSound;
    public AudioClip tapStartSound;
    public AudioClip coinDownSound;
    public AudioClip coinGetSound;
    public AudioClip coinInHoleSound;
    public AudioClip footStepSound;
    public AudioClip newScoreSound;
    public AudioClip[] buttonSound;
    public AudioClip[] bannerSound;
    public AudioClip[] scrollTapSound;


    AudioSource audioSource;

    void Awake()
    {
        // Each Awake overwrites Instance, so the last instance to wake is used, and calls made
        // before any Awake find Instance null.
        Instance = this;
       // GetComponent returns null when the object has no AudioSource, and every play call then
       // throws.
       audioSource =  GetComponent<AudioSource>();
    }

    /// <summary>
    /// PlayOneShot lets clips overlap instead of cutting off the sound already playing, and types
    /// without a case fall to the default branch and are ignored.
    /// </summary>
    public void PlaySoundByType(GameSoundType type) 
    {
        switch (type)
        {
            case GameSoundType.UIGachaResult:
                {
                    audioSource.PlayOneShot(uiGachaResultSound);
                    break;
                }
            case GameSoundType.UIGetWing:
                {
                    audioSource.PlayOneShot(uiGetWingSound);
                    break;
                }
            case GameSoundType.UIOpenGift:
                {
                    audioSource.PlayOneShot(uiOpenGiftSound);
                    break;
                }
            case GameSoundType.UIBanner:
                {
                    // The integer Random.Range excludes the array length, so any index is valid,
                    // but an empty array makes the indexing throw.
                    audioSource.PlayOneShot(bannerSound[Random.Range(0, bannerSound.Length)]);
                    break;
                }
            case GameSoundType.ClickButton:
                {
                    audioSource.PlayOneShot(buttonSound[Random.Range(0, buttonSound.Length)]);
                    break;
                }
            case GameSoundType.PlayerDie:
                {
                    audioSource.PlayOneShot(playerDieSound);
                    break;
                }
            case GameSoundType.UIScrollTap:
                {
                    audioSource.PlayOneShot(scrollTapSound[Random.Range(0, scrollTapSound.Length)]);
                    break;
                }
            case GameSoundType.TapTapStart:
                {
                    audioSource.PlayOneShot(tapStartSound);
                    break;
                }
            case GameSoundType.CoinDown:
                {
                    // The 0.65 volume scale plays this clip quieter than the others.
                    audioSource.PlayOneShot(coinDownSound,0.65f);
                    break;
                }
            case GameSoundType.GetCoin:
                {
                    audioSource.PlayOneShot(coinGetSound);
                    break;
                }
            case GameSoundType.CoinInHole:
                {

                    audioSource.PlayOneShot(coinInHoleSound);
                    break;
                }
            case GameSoundType.FootStep:
                {
                    audioSource.PlayOneShot(footStepSound);
                    break;
                }
            case GameSoundType.NewScore:
                {
                    audioSource.PlayOneShot(newScoreSound);
                    break;
                }

            default:
                break;
        }
    }
}
