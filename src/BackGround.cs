/*
 * Sets up the scene for one round: Init picks a GameTheme from the current character id, the game
 * count or chance, and switches music. It then uses the theme's integer value to choose the
 * background and ground sprites and to show at most one themed decoration plus the cloud. It also
 * places the two walls just outside the screen edges. Instance is set in Awake, so Init should run
 * after Awake.
 */
using UnityEngine;

public class BackGround : MonoBehaviour {
	public static BackGround Instance;

	public SpriteRenderer envBg;
	public SpriteRenderer envGround;
	public Sprite[] backImgs;
	public Sprite[] grounds;

	public GameObject item1;
	public GameObject item2;
	public GameObject item4;
	public GameObject item5;
	public GameObject item6;
	public GameObject item7;
	public GameObject cloud;

	public Transform leftWall;
	public Transform rightWall;

	// Use this for initialization
	void Awake () {
		Instance = this;
	}
   

	public void Init() 
	{
		if (GameManager.mCurrentCharId.Equals("021"))
		{
			GameManager.Instance.mGameTheme = GameTheme.ThemeChristmas;
		}
		else if (GameManager.mCurrentCharId.Equals("022"))
		{
			GameManager.Instance.mGameTheme = GameTheme.ThemeDesert;
		}
		else if (GameManager.mCurrentCharId.Equals("023") || GameManager.mCurrentCharId.Equals("024"))
		{
			// Range(0,10) returns 0 to 9, so values 0 to 4 give Beach1 and 5 to 9 give Beach2, an
			// even split.
			if(Random.Range(0,10)<5)
			{
				GameManager.Instance.mGameTheme = GameTheme.ThemeBeach1;
			}
			else
			{
				GameManager.Instance.mGameTheme = GameTheme.ThemeBeach2;
			}
		}
		else if(GameManager.mCurrentCharId.Equals("025"))
		{
			GameManager.Instance.mGameTheme = GameTheme.ThemeFootBall;
		}
		else if(GameManager.GameCount<1)
		{
			GameManager.Instance.mGameTheme = GameTheme.ThemeCyan;
		}
		else
		{
			// Integer Range excludes the upper bound, so only theme values 0 through 5 are picked
			// here.
			GameManager.Instance.mGameTheme = (GameTheme)Random.Range(0,6);
		}
		MusicManager.instance.SwitchMusic ();

        cloud.SetActive(true);


		item1.SetActive (false);
		item2.SetActive (false);
		item4.SetActive (false);
		item5.SetActive (false);
		item6.SetActive (false);
		item7.SetActive (false);

        // Both arrays need an entry for every theme value that can be chosen, or indexing throws.
        envBg.sprite = backImgs[(int)GameManager.Instance.mGameTheme];
        envGround.sprite = grounds[(int)GameManager.Instance.mGameTheme];

        if (GameManager.Instance.mGameTheme == GameTheme.ThemeChristmas)
        {
			item4.SetActive(true);
        }
		else if (GameManager.Instance.mGameTheme == GameTheme.ThemeBeach1) 
		{
			item5.SetActive(true);
		}
        else if (GameManager.Instance.mGameTheme == GameTheme.ThemeBeach2)
        {
			item6.SetActive(true);
        }
        else if(GameManager.Instance.mGameTheme == GameTheme.ThemeFootBall)
		{
			item7.SetActive(true);
			cloud.SetActive(false);
		}

        // This runs after the theme branch, so themes 0 and 1 end with no cloud whatever was set
        // above.
        if (((int)GameManager.Instance.mGameTheme) < 2)
		{
			cloud.SetActive(false);
		}
		leftWall.position = new Vector3(GameManager.ScreenLeft - 3.0f, 0.0f, 0.0f);
        rightWall.position = new Vector3(GameManager.ScreenRight + 3.0f, 0.0f, 0.0f);
	}
}
