/*
 * Central singleton that runs the game's state machine, keeps the player's saved progress and
 * switches the UI panels. Awake publishes the instance and sets the frame rate. Start measures the
 * screen edges, loads PlayerPrefs and initializes the pickup, background and SDK singletons. It
 * then spawns the selected character and shows the menu. Update starts a run on a key press once
 * the state reaches GameReady, which happens 0.3 s after initialization. Revive and game-over
 * flows reach panels through delayed Invoke calls, while unlocks, coins and the free-spin timer
 * live in PlayerPrefs.
 */
using UnityEngine;
using  System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using MoreMountains.NiceVibrations;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake; every static property below dereferences it, so none of them may be used
	/// before this object's Awake has run.
	/// </summary>
	public static GameManager Instance;

	/// <summary>
	/// World-space x of the left and right screen edges; Initialize replaces these defaults with
	/// values measured from the main camera.
	/// </summary>
	public static float ScreenLeft = -19f;
	public static float ScreenRight = 19f;

	public GameState mGameState = GameState.MenuReady;
	public GameTheme mGameTheme = GameTheme.ThemeBrown;
	/// <summary>
	/// Key into characterPrefabs; read from and written to the "CurrentCharId" preference.
	/// </summary>
	public static string mCurrentCharId = "001";

	public static int mGachaGold = 200;
	public static bool SoundOff;
	/// <summary>
	/// Loaded from PlayerPrefs in LoadData; Vibrate defaults to on when it was never saved.
	/// </summary>
	public static bool BatterySave;
	public static  bool Vibrate;


	public PlayerControl mPlayer;

	public GameObject mBlackFade;

	public MenuPanel menuPanel;
	public GamePanel gamePanel;
	public EndPanel endPanel;
	public PausePanel pausePanel;
	public CharacterPanel characterPanel;
	public PrizePanel prizePanel;
	public GiftPanel giftPanel;
	public SettingPanel settingPanel;
	public EveryPlayPanel everyPlayPanel;
	public RevivePanel revivePanel;

	public UILabel coinLabel;

	public bool debug;

	/// <summary>
	/// Latches once the high-score animation has played, so it plays at most once per run;
	/// StartGame clears it.
	/// </summary>
	[HideInInspector]  public bool isUpTopScore;		
	[HideInInspector]  public bool hasRevive;
	[HideInInspector]  public  bool isReviving;

	public List<PlayerData> mPlayerPrefabs;

    private int highScore;
    private int score;
    private int coin;

    [HideInInspector]  public string newCharId = "025";

	private float radius = 10;

    private static int _gameCount;

	/// <summary>
	/// characterData values start as inspector bools and are overwritten by the strings read from
	/// PlayerPrefs, so checks compare ToString() with "True", which matches both forms.
	/// </summary>
	private Dictionary<string, PlayerControl> characterPrefabs = new Dictionary<string, PlayerControl>();

	[HideInInspector]  public  Hashtable characterData = new Hashtable();

    public static int HighScore
    {
        get
        {
            return Instance.highScore;
        }
        set { Instance.highScore = value; }
    }

    public static int Score
    {
        get
        {
            return Instance.score;
        }
        set
        {
            // Assigning Score also refreshes the game panel label, so gamePanel must be set before
            // any assignment.
            Instance.score = value;
            Instance.gamePanel.UpdateScoreLable(value);
        }
    }

    public static int Coin
    {
        get
        {
            return Instance.coin;
        }
        set
        {
           if(Instance.coin!=value)
            { }

            // Only updates the label; UpdateCoin and SaveData are what write the value to
            // PlayerPrefs.
            Instance.coin = value;
            Instance.coinLabel.text =  GameManager.Coin +string.Empty;
        }
    }

    public static int GameCount
    {
        // Static, so the count survives the scene reload done by GameReset.
        get { return _gameCount; }
        private set { _gameCount = value; }
    }

    public static float MinTimeToAllowNewAd = 30;
    private static float _timeLastAdFinished;

    public static float TimeLastAdFinished
    {
        get { return _timeLastAdFinished; }
        set { _timeLastAdFinished = value; }
    }

	private void Awake()
	{
		Instance = this;
		// vSync is turned off because Unity ignores targetFrameRate while vSyncCount is nonzero.
		Application.targetFrameRate = 60;
		QualitySettings.vSyncCount = 0;

		// The name check stops a second copy from being made if an object named BlackFade already
		// exists; the rename lets InitGame find it by name.
		if (mBlackFade != null && GameObject.Find("BlackFade") == null)
		{
			GameObject fade = Instantiate (mBlackFade);
			fade.name = "BlackFade";
		}
	}

    // Use this for initialization
    void Start () {
		Initialize ();
	}

	private void Initialize(){

		ScreenLeft = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
		ScreenRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x;  

		// Must run before InitGame, because InitPlayer looks up mCurrentCharId in
		// characterPrefabs, which LoadData fills.
		LoadData ();

		InitGame ();
	}

	private void InitGame(){

		PickupManager.Instance.Init ();
		BackGround.Instance.Init ();
		SDKManager.Instance.InitSDK ();

		InitPlayer ();

		menuPanel.Show ();

		if (GameObject.Find("BlackFade") != null)
		{
			GameObject.Find ("BlackFade").GetComponent<BlackFade> ().Fade ();
		}

		// Until then the state stays MenuReady, so Update ignores taps during the fade-in.
		Invoke ("ShowGameReady", 0.3f);
	}

	private void ShowGameReady(){
		mGameState = GameState.GameReady;
	}

	public void InitPlayer(){

		// Destroying the current character first lets repeated calls replace it rather than stack
		// copies.
		if (mPlayer != null) {
			Destroy (mPlayer.gameObject);
		}

		// Throws KeyNotFoundException if mCurrentCharId matches no id in mPlayerPrefabs.
		mPlayer = Instantiate (characterPrefabs [mCurrentCharId]);
		mPlayer.transform.parent = transform;
		mPlayer.transform.position = Vector3.zero + new Vector3 (0,-4.8f,0);

		mPlayer.InitShadow ();
	}

	private void Update () {

		// Escape, the Android back button, quits only while the menu is visible.
		if (Input.GetKeyDown(KeyCode.Escape) && Instance.menuPanel.gameObject.activeSelf){
			Application.Quit ();
		}
		
		 // Input is ignored while the new-character tip is shown, while the pointer is over an
		 // NGUI object, or while the character panel is open.
		 if (Instance.menuPanel.newCharTip.activeSelf){
			return;
		}
		if (UICamera.hoveredObject != null || Instance.characterPanel.gameObject.activeSelf) {
			return;
		}

		// StartGame switches the state to GameRun, so this fires once per run.
		if (Input.anyKeyDown && mGameState == GameState.GameReady) {
			StartGame ();
		}

	}

	public PlayerControl GetPlayerCtrl(){
		return mPlayer;
	}

	public void SetMonster(GameObject mon){
    
		// Picks a random point on a circle of the given radius around the player, in the XZ plane;
		// for example, radius 10 can give (6, 0, -8) relative to the player.
		Vector2 point= UnityEngine.Random.insideUnitCircle.normalized  * radius;
		Vector3 pos = mPlayer.transform.position + new Vector3(point.x,0,point.y);
		GameObject monster=UnityEngine.Object.Instantiate (mon, pos, Quaternion.identity);
		// Turns the spawned object to face the player.
		monster.transform.LookAt (mPlayer.transform);
		
	}

    public void AddScore(int v)
    {
        Score += v;
        // Example: with HighScore 3, scores 4 and 5 fail the Score > 5 test, so the animation
        // plays first at 6; HighScore itself is not changed here.
        if (isUpTopScore == false && Score > 5)
        {
            if(Score > HighScore)
            {
                gamePanel.ShowHighScoreAnim();
                isUpTopScore = true;
            }
           
        }
      
    }

    public void UpdateCoin(int v)
    {
		Debug.LogError("@@@@@@@  更新金币数量"+v);
        Coin += v;
        // The coin total is saved at once, so it survives even if the run never reaches SaveData.
        PlayerPrefs.SetInt("Coin", Coin);
        PlayerPrefs.Save();
    }

    public void StartGame()
    {
        mGameState = GameState.GameRun;

		SoundManager.Instance.PlaySoundByType(GameSoundType.TapTapStart);
		
        menuPanel.Hide();
        gamePanel.Show();

        LegManager.Instance.StartSpawn();
		PickupManager.Instance.SpawnCoin (0.8f);
		
        // Score is reset through the property so the panel label shows 0 at once.
        Score = 0;
        isUpTopScore = false;
        hasRevive = false;
		
        SDKManager.Instance.UmengGameEvent("GameStart");
       
    }

    public void GameReset()
    {
        // Reloads the first scene; scene objects are rebuilt, but static fields such as GameCount
        // and mCurrentCharId keep their values.
        Application.LoadLevel(0);
    }

    public void PreRevive()
    {
        // Invoke calls the method by its name string, so renaming GameRevive or GameOver breaks it
        // without a compile error.
        Invoke("GameRevive", 0.3f);
    }

    public void GameRevive()
    {
        revivePanel.Show();
    }

    public void ReviveOK()
    {
        mPlayer.PlayerRevive();
    }

    public void ReviveCancel()
    {
        // Cancel skips the 0.3 s delay of PreGameOver and ends the game at once.
        mPlayer.PlayerDie();
        GameOver();
    }

    public void PreGameOver()
    {
        Invoke("GameOver", 0.3f);
    }

    public void GameOver()
    {
        // Leaving GameRun also freezes the difficulty ramps in LegManager, which check for this
        // state.
        mGameState = GameState.GameFail;

        GameCount++;

        gamePanel.Hide();
        endPanel.Show();

        SDKManager.Instance.UmengGameEvent("GameOver");
  
    }

	public void LoadData(){
		// Clearing first lets LoadData run again without Add throwing on keys it already holds.
		characterData.Clear ();
		characterPrefabs.Clear ();

		// Duplicate ids in mPlayerPrefabs make Add throw ArgumentException.
		foreach (PlayerData p in mPlayerPrefabs) {
			characterPrefabs.Add(p.id,p.prefab);
			characterData.Add(p.id,p.unlocked);
		}
		// Saved format is "id,value;id,value" as written by SaveData, for example
		// "001,True;025,False"; each entry overrides the inspector default, and unknown ids are
		// added as new keys.
		string str = PlayerPrefs.GetString ("Characters", String.Empty);
		if (str.Equals(string.Empty) == false) {
			string[] a = str.Split(';');
			string[] b;
			foreach (string s in a) {
				b = s.Split(',');
				characterData[b[0]]=b[1];
			}
        }
        mCurrentCharId = PlayerPrefs.GetString("CurrentCharId", "001");
        Coin = PlayerPrefs.GetInt("Coin", 0);
        HighScore = PlayerPrefs.GetInt("HighScore", 0);
		SoundOff = (PlayerPrefs.GetInt ("SoundOff",0) > 0);
		BatterySave = (PlayerPrefs.GetInt ("BatterySave",0) > 0);
		Vibrate = (PlayerPrefs.GetInt ("Vibrate",1) > 0);
	
		// Sound off both disables the camera's listener and sets the global volume to zero.
		if (SoundOff == false) {
			Camera.main.GetComponent<AudioListener> ().enabled = true;
			AudioListener.volume = 1;
		} else {
			Camera.main.GetComponent<AudioListener> ().enabled = false;
			AudioListener.volume = 0;
		}
    
		// Writing straight back makes the stored Characters string list every inspector character
		// as well.
		SaveData ();
    }

	public void SaveData(){
		PlayerPrefs.SetString ("CurrentCharId", mCurrentCharId);
		PlayerPrefs.SetInt ("Coin", Coin);

		string str =string.Empty;

		// Hashtable enumeration order is not defined, which is harmless because LoadData reads
		// entries by key.
		foreach (DictionaryEntry kv in characterData) {
			str = str + kv.Key.ToString () + "," + kv.Value.ToString () + ";";
		}
		// Drops the trailing ';' left by the loop.
		str = str.Substring(0,str.Length-1);
		PlayerPrefs.SetString ("Characters",str);
		PlayerPrefs.Save ();
	}

	public void UnLockCharacterById(string id){
		if (characterData != null) {
			// Stores the string "True" to match the form LoadData reads back.
			characterData[id]="True";
		}

		SaveData ();
	}

	public bool IsUnLockById(string id){

		// id must be a key; a Hashtable returns null for a missing key, so ToString would throw.
		if ((characterData != null ) && characterData[id].ToString().Equals("True")){
			return true;
		}

		return false;
	}

	public int GetUnlockCharacterNum(){
		int counts = 0 ;
		foreach (DictionaryEntry kv in characterData) {
			if(kv.Value.ToString().Equals("True")){
				counts ++;
			}
		}
		return counts;
	}
		
	[Serializable]
	public class PlayerData {
		public bool unlocked = false;
		public string id ="001";
		public PlayerControl prefab;
		public string price = String.Empty; 
	}

	/// <summary>
	/// "NULLDATE" means the preference has not been read yet; an empty string means no free spin
	/// was ever recorded.
	/// </summary>
	private string lastFreeSpinDate = "NULLDATE";

	/// <summary>
	/// Returns the time left until the next free spin; a zero or negative result means a spin is
	/// available now. The cooldown depends on TotalSpinsCount: at most 1 gives 3 min, then 6, 30,
	/// 60 and 180, and 360 from 6 on. Example: count 3 and a last spin 10 minutes ago gives 30 - 10
	/// = 20 minutes.
	/// </summary>
	public TimeSpan GetTimeToNextSpin() {
		string totalSpinCount = PlayerPrefs.GetString ("TotalSpinsCount", "0");
		if (lastFreeSpinDate == "NULLDATE"){
			lastFreeSpinDate = PlayerPrefs.GetString("LastFreeSpinDate",String.Empty);
		}
		// No stored date: the first spin is free at once, otherwise the clock starts now and a
		// 359-minute wait is returned.
		if (lastFreeSpinDate == String.Empty) {
			int counts = int.Parse (totalSpinCount);
			if (counts <= 1) {
				return TimeSpan.FromMinutes (0);
			} else {
				SetLastFreeSpinDateAsNow ();
				return TimeSpan.FromMinutes (359);
			}
		} else {
			DateTime lastFreeSpinDateTime;
			try {
				// The stored value is a UTC file-time tick count; an unreadable one restarts the
				// clock like a missing date.
				lastFreeSpinDateTime = DateTime.FromFileTimeUtc (Convert.ToInt64(lastFreeSpinDate));
			} catch (FormatException) {
				SetLastFreeSpinDateAsNow();
				return TimeSpan.FromMinutes(359);
			}
			DateTime now = getNowTime();
			
			TimeSpan timeBetween = now.Subtract (lastFreeSpinDateTime);
			timeBetween = ClampTimeSpan(timeBetween);

			int counts = int.Parse (totalSpinCount);
			if (counts <= 1) {
				return TimeSpan.FromMinutes (3) - timeBetween;
			} else if (counts == 2){
				return TimeSpan.FromMinutes (6) - timeBetween;
			} else if (counts == 3){
				return TimeSpan.FromMinutes (30) - timeBetween;
			} else if (counts == 4){
				return TimeSpan.FromMinutes (60)  - timeBetween;
			} else if (counts == 5){
				return TimeSpan.FromMinutes (180)  - timeBetween;
			} else {
				return TimeSpan.FromMinutes (360)  - timeBetween;
			}
		}
	}

	private TimeSpan ClampTimeSpan(TimeSpan t) {
		// Elapsed time more than 1 s negative means the stored moment lies in the future; it is
		// reset to now and zero elapsed is returned, so the full cooldown starts again.
		if (t.TotalSeconds < -1) {
			DateTime now = getNowTime();

			// getNowTime is UTC, so the saved file time means the same moment in any time zone.
			string str = now.ToFileTimeUtc().ToString();
			PlayerPrefs.SetString ("LastFreeSpinDate",str);
			PlayerPrefs.Save ();
			lastFreeSpinDate = str;
			
			return TimeSpan.FromMinutes (0);
		}
		
		return t;
	}
	public void SetLastFreeSpinDateAsNow() {
		// Each call moves TotalSpinsCount one step up, into the next cooldown tier of
		// GetTimeToNextSpin.
		int counts = int.Parse (PlayerPrefs.GetString ("TotalSpinsCount", "0"));
		counts++;
		PlayerPrefs.SetString ("TotalSpinsCount", counts + string.Empty);

		DateTime now = getNowTime();
		string str = now.ToFileTimeUtc().ToString();
		
		PlayerPrefs.SetString ("LastFreeSpinDate",str);
		PlayerPrefs.Save ();
		lastFreeSpinDate = str;
	}

	public  DateTime getNowTime()
	{
		try {
			return System.DateTime.UtcNow;
		}catch{
		}
		return System.DateTime.UtcNow;
	}

	public void CaptureScreen(UITexture photo){
		CaptureCam.Instance.Capture ();
		StartCoroutine (WriteCapture (photo));
	}

	IEnumerator WriteCapture(UITexture photo){
		// Writes the capture 1.6 s after Capture starts it.
		yield return new WaitForSeconds (1.6f);
		CaptureCam.Instance.WriteCapture ("Share.png",photo);
	}


	public void SharePhoto(){
		string imagePath = Path.Combine(Application.persistentDataPath, "Share.png");
	}

	public void HandheldVibrate(int light = 0){
		// light > 0 gives a full device vibration; the default 0 gives a light haptic only during
		// GameRun; with Vibrate off nothing happens.
		if (Vibrate) {
			if(light>0){
				Handheld.Vibrate();
			}else{
				if(Instance.mGameState == GameState.GameRun){
					MMVibrationManager.Haptic (HapticTypes.LightImpact);
				}
			}
		}
	}

	public void PurchaseVIP(){
		SDKManager.Instance.Purchase ("com.meltavik.squashybug.ghskyvip", true, 0);
	}

	public void PurchaseVIPOK(string iapId){
		// Only the last three characters of the product id are checked, and an id shorter than
		// three characters makes Substring throw.
		string inc = iapId.Substring (iapId.Length - 3, 3);
		if (inc.Equals ("vip") || inc.Equals ("oad")) {
			PlayerPrefs.SetInt("meltavik_vip",1);
			PlayerPrefs.Save();
		}
	}

}
