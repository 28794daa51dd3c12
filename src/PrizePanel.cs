/*
 * Character gacha panel: the prize button charges GameManager.mGachaGold coins and opens the box,
 * and 0.8 seconds later RandPrize spawns a random character under the box anchor, unlocks it and
 * shows a tip. Start maps character ids to prefabs and builds the draw pool. The spawned instance
 * is destroyed whenever the panel is enabled, disabled or drawn again. PlayButton then either
 * selects the drawn character and resets the game or returns to the end panel.
 */
using System.Collections.Generic;
using UnityEngine;


public class PrizePanel : MonoBehaviour
{
    public GameObject prizeLight;
    public GameObject prizeBoxAncthor;
    public GameObject effect;
    public PrizeBox prizeBox;
    public GameObject BtnPre;
    public GameObject BtnBehind;
    public UILabel buttomTip;
    public List<Character> characters;

    public TweenAlpha splash;

    private Dictionary<string, Character> characterPrefabs = new Dictionary<string, Character>();

    private Character character;

    private List<string> randSeeds;
    private bool randCharacter;
    private string randCharacterId;

    // Use this for initialization
    void Start()
    {
        characterPrefabs.Clear();
        randSeeds = new List<string>();


        // Dictionary.Add throws on a duplicate id, so every entry in characters needs its own id.
        // "001" is kept out of the draw pool but can still be looked up by id.
        foreach (Character c in characters)
        {
            characterPrefabs.Add(c.id, c);
            if (c.id != "001")
            {
                randSeeds.Add(c.id);
            }
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        effect.SetActive(false);
        prizeBox.gameObject.SetActive(true);
        prizeLight.SetActive(true);
        prizeBoxAncthor.SetActive(true);

        splash.enabled = false;
        splash.gameObject.SetActive(false);
        BtnPre.SetActive(true);
        BtnBehind.SetActive(false);
        buttomTip.gameObject.SetActive(false);

        if (character != null)
        {
            GameObject.Destroy(character.gameObject);
        }
    }

    void OnDisable()
    {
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

        if (character != null)
        {
            GameObject.Destroy(character.gameObject);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (!prizeBox.open)
            {
            }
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

        if (character != null)
        {
            GameObject.Destroy(character.gameObject);
        }
        // The integer Random.Range excludes Count, so every index is valid as long as the pool
        // holds at least one id; an empty pool makes the indexing throw.
        randCharacterId = randSeeds[Random.Range(0, randSeeds.Count)];

        character = Instantiate<Character>(characterPrefabs[randCharacterId]);
        character.transform.parent = prizeBoxAncthor.transform;
        character.transform.localPosition = new Vector3(0, -0.1f, 0);
        character.SpeedUp();

        string tip = string.Empty;

        // The tip is chosen before unlocking, since after UnLockCharacterById every drawn
        // character would count as already unlocked.
        if (GameManager.Instance.IsUnLockById(randCharacterId))
        {
            tip = "恭喜获得礼包";
        }

        else
        {
            tip = "新的角色";
        }

        GameManager.Instance.UnLockCharacterById(randCharacterId);
        character.isLock = false;

        character.UpdateCharacter();

        // Once set, PlayButton switches to the drawn character instead of returning to the end
        // panel.
        randCharacter = true;

        buttomTip.gameObject.SetActive(true);
        buttomTip.text = tip;


        SoundManager.Instance.PlaySoundByType(GameSoundType.UIGachaResult);

        BtnPre.SetActive(false);
        BtnBehind.SetActive(true);
    }

    void PrizeButton()
    {
        Debug.LogError("@@@@@@@  测试  金币不足   -" + GameManager.mGachaGold);

        if (!prizeBox.open)
        {
            prizeBox.OpenBox();

            Invoke("SplashEffect", 0.8f);

            GameManager.Instance.UpdateCoin(-GameManager.mGachaGold);

        }
    }

    void PrizeAgainButton() 
    {

        Debug.LogError("@@@@@@@  测试  金币不足   -" + GameManager.mGachaGold);

        // Returns without any change when coins are below the draw cost, for example 80 coins
        // against a cost of 100.
        if (GameManager.Coin < GameManager.mGachaGold)
        {
            return;
        }

        effect.SetActive(false);
        prizeBox.gameObject.SetActive(true);
        prizeLight.SetActive(true);
        prizeBoxAncthor.SetActive(true);

        splash.enabled = false;
        splash.gameObject.SetActive(false);
        BtnPre.SetActive(true);
        BtnBehind.SetActive(false);
        buttomTip.gameObject.SetActive(false);

        if (character != null)
        {
            GameObject.Destroy(character.gameObject);
        }

        // The box reopens only if open is false here, which PrizeBox.OnEnable sets when the box
        // object is activated after being inactive.
        if (!prizeBox.open)
        {
            prizeBox.OpenBox();

            Invoke("SplashEffect", 0.8f);

            GameManager.Instance.UpdateCoin(-GameManager.mGachaGold);

        }
    }

    void PlayButton()
    {
        if (randCharacter)
        {
            GameManager.mCurrentCharId = randCharacterId;
            GameManager.Instance.SaveData();
            GameManager.Instance.GameReset();
        }
        else
        {
            gameObject.SetActive(false);
            GameManager.Instance.endPanel.Show();
        }
    }

    void ShareButton()
    {
        string imgUrl = "https://play.google.com/store/apps/details?id=com.meltavik.squashybug";
        // The image path points into persistentDataPath, and the share text uses
        // GameManager.HighScore.
        string localPath = System.IO.Path.Combine(Application.persistentDataPath, "Icon.png");
        SDKManager.Instance.DF_ShareWithPic("Smashy Bugs! Top is " + GameManager.HighScore, imgUrl, localPath);
    }

    void CloseButton()
    {
        gameObject.SetActive(false);
        GameManager.Instance.endPanel.Show();
    }
}
