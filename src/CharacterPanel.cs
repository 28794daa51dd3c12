/*
 * Runs a character selection carousel. Awake instantiates every prefab side by side under
 * characterAnchor and records, for each one, the anchor position that cancels its local offset.
 * Update turns mouse drags on the z = 0 plane into horizontal anchor movement, lets the anchor
 * coast and clamps it after release, then snaps it to the selected point and swaps the selected
 * character forward and enlarged. indexSelect, latestIndexSelect, charactersTran and the
 * placeholder transform are shared by OnEnable, Update and the coroutines. ChangeUIState sets
 * price, play, purchase and ad buttons from the selected character's lock state, and CharacterSel
 * and PurchaseOK spend coins, unlock and save through GameManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterPanel : MonoBehaviour
{
	/// <summary>
	/// Order here fixes each character's index, its slot at i * charGap and its entry in points;
	/// ChangeUIState shows the prefab's name, not the instance's.
	/// </summary>
	public List<Character> playerPrefabs;

	public Transform characterAnchor;
	/// <summary>
	/// Screen position of the press captured by WaitInput; SelectDirection compares the current
	/// mouse x against it.
	/// </summary>
	private Vector3 getMousePos;
	public Light characterLight;

	public UILabel characterName;
	public GameObject playButton;
	public GameObject priceObj;
	public UILabel priceLabel;
	public GameObject playIcon;
	public UILabel countLabel;
    public GameObject unLockEffect;

    public GameObject purchseButton;
    public GameObject adsButton;
    /// <summary>
    /// Instantiated copies, index-aligned with playerPrefabs, points and charactersTran.
    /// </summary>
    private List<Character> players;
	/// <summary>
	/// Anchor positions per index: -i * charGap on x cancels character i's local x of i * charGap,
	/// e.g. index 2 with gap 0.7 gives -1.4 against a local 1.4.
	/// </summary>
	private List<Vector3> points;
	/// <summary>
	/// Index of the character the carousel targets; Update moves it by one per frame as the anchor
	/// passes a threshold.
	/// </summary>
	private int indexSelect;
	/// <summary>
	/// Index of the character currently pulled forward, so Update can send it back to its slot when
	/// indexSelect changes.
	/// </summary>
	private int latestIndexSelect= 0;

	public Camera mUICamera;

	/// <summary>
	/// All pawns show in 3D, z offset
	/// </summary>
	protected float allCharactersShowLength = 0f;

	/// <summary>
	/// Touch reflection plane
	/// </summary>
	protected Plane touchPlane = default (Plane);

	/// <summary>
	/// Set when a press starts over an NGUI object so that press does not also drag the carousel;
	/// cleared on release.
	/// </summary>
	protected bool lockInput = false;

	/// <summary>
	/// Dragging
	/// </summary>
	protected bool dragging = false;

	/// <summary>
	/// Mouse intersection in world coordinates when drag starts.
	/// </summary>
	protected Vector3 startPos = default (Vector3);

	/// <summary>
	/// Mouse intersection offset from when drag starts
	/// </summary>
	protected Vector3 offsetPos = default (Vector3);
	/// <summary>
	/// Target coordinates
	/// </summary>
	protected Vector3 targetPos = default (Vector3);
	/// <summary>
	/// 根节点坐标
	/// </summary>
	protected Vector3 rootPos = default (Vector3);

	/// <summary>
	/// Slide speed
	/// </summary>
	protected float speedX = 0f;
	/// <summary>
	/// Offset is greater than 0 or less than 0
	/// </summary>
	protected bool moreZero = false;

	/// <summary>
	/// Cache
	/// </summary>
	protected Ray mouseRay = default (Ray);
	protected Vector3 worldPosition = default (Vector3);
	protected float hitDist = 0f;
	protected float minXTmp = 0f;
	/// <summary>
	/// Focus on the 3D object
	/// </summary>
	protected Transform centerCharacterTran = null;
	/// <summary>
	/// Empty placeholder put into charactersTran at the selected index; finding it there tells
	/// Update the swap for that index is done.
	/// </summary>
	protected Transform centerCharacterTranReplacement = null;
	/// <summary>
	/// Per-index transforms, except that the selected slot holds the placeholder while its real
	/// transform sits in centerCharacterTran.
	/// </summary>
	protected Transform[] charactersTran = null;

	protected Vector3 centerCharacterWorldPosition = default (Vector3);

    /// <summary>
    /// World spacing between characters; it also sets the switch threshold in Update (0.6 *
    /// charGap) and allCharactersShowLength.
    /// </summary>
    private float charGap = 0.7f;
	void Awake()
	{
		players = new List<Character> ();
		points = new List<Vector3>();

		charactersTran = new Transform[playerPrefabs.Count];

        characterAnchor.localPosition = new Vector3(0, -0.2f, 0 - 0.8f);

		for (int i = 0; i < playerPrefabs.Count; ++i) 
		{            
			var player = Instantiate(playerPrefabs [i]);

			//set parent at first
			player.transform.parent = characterAnchor;
			player.transform.localPosition = new Vector3 (i * charGap, 0f, 0f);

			points.Add(new Vector3(-i * charGap, -0.2f, 0f - 0.8f));

			players.Add(player);

			// If no id matches, indexSelect keeps its default of 0.
			if (GameManager.mCurrentCharId.Equals(player.id))
			{
				indexSelect = i;
			}
		}


		//create a object to replacement root
		var obj = new GameObject("centerCharacterTranReplacement");
		centerCharacterTranReplacement = obj.transform;
		//set parent
		centerCharacterTranReplacement.parent = characterAnchor;

		centerCharacterTran = null;

		// Left scroll limit for the anchor x; e.g. 5 prefabs with gap 0.7 give 2.8, so the anchor
		// x is kept between -2.8 and 0.
		allCharactersShowLength = (playerPrefabs.Count - 1) * charGap;

		//init touch plane, param1 = normal, param2 = center
		touchPlane = new Plane (Vector3.forward, Vector3.zero);

        
	}

    void OnEnable()
	{
		unLockEffect.SetActive (false);
		characterLight.gameObject.SetActive(true);
		characterAnchor.gameObject.SetActive(true);
		// Puts every real transform back into charactersTran, so the first Update afterwards finds
		// no placeholder at indexSelect and redoes the swap, including its tweens, UI refresh and
		// scroll sound.
		for (int i = 0; i < players.Count; i ++)
		{
			if (GameManager.mCurrentCharId.Equals(players[i].id))
			{
				indexSelect = i;

				players[i].gameObject.transform.localScale = Vector3.one*1.2f;
				players [i].gameObject.transform.Find ("mesh").GetComponent<Animator> ().enabled = true;
			}
			else 
			{
				players[i].gameObject.transform.localScale = Vector3.one*0.6f;
				players [i].gameObject.transform.Find ("mesh").GetComponent<Animator> ().enabled = false;
			}

			//save character transform to array
			charactersTran[i] = players[i].gameObject.transform;
		}

		// Jumps the anchor straight to the selected point, without easing.
		characterAnchor.position = points [indexSelect];
		latestIndexSelect = indexSelect;

		//set default center character
		centerCharacterTran = charactersTran [indexSelect];

		//set replace location
		centerCharacterTranReplacement.localPosition = points[indexSelect];

		UpdateCharacters();
		ChangeUIState();
	}

	/// <summary>
	/// Show this instance.
	/// </summary>
	public void Show()
	{
		gameObject.SetActive(true);
        SDKManager.Instance.HideBanner();
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void UpdateCharacters()
	{
		for (int i = 0; i < players.Count; ++i)
		{
			Character character = players[i];
			// Unlocked only when the stored value prints as "True", as a boolean true does; any
			// other value locks the character.
			if (GameManager.Instance.characterData[character.id].ToString().Equals("True"))
			{
				character.isLock = false;
			}
			else
			{
				character.isLock = true;
			}
			
			character.UpdateCharacter();
		}
	}

	void OnDisable()
	{
		
		// Unity's bool test on these references is false for destroyed objects, which matters when
		// the panel is torn down with its scene.
		if(characterLight)
			characterLight.gameObject.SetActive (false);

        if(unLockEffect)
        unLockEffect.SetActive(false);

        if(characterAnchor)
            characterAnchor.gameObject.SetActive (false);
		// Keeps an effect shutoff scheduled by PurchaseOK from firing while the panel is off.
		CancelInvoke("SetDisableEffect");
	}

	void Update()
	{
        // Reward ads report back through this string flag; resetting it to "-1" before crediting
        // makes one completion pay out once.
        if (UnityEngine.UI.MyAdsManager.Instance.watchVideoSuccess.Equals("1"))
        {
            UnityEngine.UI.MyAdsManager.Instance.watchVideoSuccess = "-1";
            PlayAdsSuccess();
        }
        // A press over an NGUI widget belongs to the UI, so it locks out carousel input for the
        // whole press.
        if (Input.GetMouseButtonDown (0)) 
		{
			if(UICamera.hoveredObject != null) 
			{
				lockInput = true;
			}
		}
        // On the release of a locked press the rest of Update is skipped for that frame, including
        // coasting and selection.
        if (!Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
        {
            if (lockInput)
            {
                lockInput = false;
                return; 
            }
        }

        if (!lockInput) 
		{
		if (Input.GetMouseButtonDown (0)) 
		{
			//build a Ray
			mouseRay = mUICamera.ScreenPointToRay(Input.mousePosition);
			//raycast to touchPlane, hitDist is distance between touch plane and the Ray
			touchPlane.Raycast(mouseRay, out hitDist);

			//cal world touch point
			worldPosition = mouseRay.GetPoint(hitDist);

			//recode world touch point
			startPos = worldPosition;

			//targetPos is coordinate when long touching, we let the coordinate move character anchor
			targetPos = characterAnchor.position;

			//rootPos is character anchor transform, it a fixed point, all characters are its child.
			rootPos = characterAnchor.position;

			dragging = true;
		}

		// targetPos collects the total drag while rootPos.x closes half the remaining gap each
		// frame, so the anchor trails the finger and only its x changes.
		if (Input.GetMouseButton (0)) 
		{
			mouseRay = mUICamera.ScreenPointToRay(Input.mousePosition);

			touchPlane.Raycast(mouseRay, out hitDist);

			worldPosition = mouseRay.GetPoint(hitDist);

			//cal offset
			offsetPos = worldPosition - startPos;

			//let character anchor move to target
			targetPos += offsetPos;

			//reset start position
			startPos = worldPosition;

			//let character anchor move
			rootPos.x = Mathf.Lerp (rootPos.x, targetPos.x, 0.5f);
			characterAnchor.position = rootPos;
		}

		if (Input.GetMouseButtonUp (0)) 
		{
			mouseRay = mUICamera.ScreenPointToRay(Input.mousePosition);
			
			touchPlane.Raycast(mouseRay, out hitDist);
			
			worldPosition = mouseRay.GetPoint(hitDist);
			
			//cal offset
			offsetPos = worldPosition - startPos;
			
			//let character anchor move to target
			targetPos += offsetPos;
			
			//reset start position
			startPos = worldPosition;
			
			// Lerp with t = 1 returns targetPos.x, so this is how far the anchor still lagged
			// behind the finger; e.g. target -1.0 and root -0.8 give -0.2, which becomes moreZero
			// false and a speed capped at 0.1.
			speedX = Mathf.Lerp (rootPos.x, targetPos.x, 1f) - rootPos.x;

			moreZero = speedX > 0 ? true : false;

			speedX = Mathf.Abs (speedX);

			//restrict speed
			speedX = speedX >= 0.1f ? 0.1f : speedX;

			dragging = false;
		}
		}

		// After release the anchor coasts by speedX per frame, losing 0.2 per second; past 0 or
		// -allCharactersShowLength the coasting stops and the anchor eases halfway back each
		// frame.
		if (!dragging) 
		{
			rootPos = characterAnchor.position;

			//slide
			if(speedX > 0)
			{
				rootPos.x += moreZero ? speedX : -speedX;
				characterAnchor.position = rootPos;
				speedX -= Time.deltaTime*0.2f;
			}

			if (rootPos.x > 0) 
			{
				//restrict right border
				speedX = 0;

				rootPos.x = Mathf.Lerp(rootPos.x, 0, 0.5f);

				characterAnchor.position = rootPos;
			}
			else if(rootPos.x < -allCharactersShowLength)
			{
				//restrict left border
				speedX = 0;

				rootPos.x = Mathf.Lerp(rootPos.x, -allCharactersShowLength, 0.5f);

				characterAnchor.position = rootPos;
			}


		}

		// Once coasting has nearly stopped, the anchor eases toward the selected point at a rate
		// of 10 * deltaTime per frame.
		if (!dragging && Mathf.Abs (speedX) < 0.01f) 
		{
			characterAnchor.position = Vector3.Lerp (characterAnchor.position, points [indexSelect], 10f * Time.deltaTime);
		}

		if (indexSelect < 0) {
			float minX = float.MaxValue;

			for (int i = 0, count = points.Count; i < count; i ++) {
				minXTmp = Mathf.Abs(points[i].x);
				//current index value less than before ,and  the value greater than a value 
				if (minX > minXTmp && minX - minXTmp > float.Epsilon)
				{
					minX = minXTmp;
					indexSelect = i;
				}
			}
		} else {
				// Anchor x more than 0.6 * charGap (0.42 with gap 0.7) right of the selected point
				// selects the previous index, and left of it the next; returning defers the swap
				// to the next frame.
				if (indexSelect - 1 >= 0 && characterAnchor.position.x - points [indexSelect].x > 0.6f*charGap)
				{
					indexSelect--;
					return;
				}
				else if (indexSelect + 1 < playerPrefabs.Count && characterAnchor.position.x - points [indexSelect].x < -0.6f*charGap)
				{
					indexSelect++;
					return;
				}
			

		}
		
		//change and scale
		//change transform hierarchy
		if (charactersTran [indexSelect] != centerCharacterTranReplacement) {
			// The old centre character goes back to its own slot, since -points[i].x equals its
			// original local x of i * charGap, at depth 0 and scale 0.6.
			if(centerCharacterTran)
			{
				//put it back
				charactersTran[latestIndexSelect] = centerCharacterTran;

				//put selected character to replacement location
				TweenPosition.Begin(centerCharacterTran.gameObject, 0.15f, new Vector3(-points[latestIndexSelect].x, 0, 0));
				TweenScale.Begin(centerCharacterTran.gameObject, 0.15f, Vector3.one*0.6f);
			}

			//reset selected
			centerCharacterTran = charactersTran[indexSelect];
			centerCharacterTranReplacement.localPosition = points[indexSelect];

			// Marks this index as swapped so the branch is not taken again until indexSelect
			// changes.
			charactersTran[indexSelect] = centerCharacterTranReplacement;

			latestIndexSelect = indexSelect;


			//move current selected character to camera front
			TweenPosition.Begin(centerCharacterTran.gameObject, 0.15f, new Vector3(-points[indexSelect].x, 0, -1));
			TweenScale.Begin(centerCharacterTran.gameObject, 0.15f, Vector3.one*1.2f);

			ChangeUIState();
			SoundManager.Instance.PlaySoundByType (GameSoundType.UIScrollTap);
		} 
		else 
		{
			//PositionX is zero
			centerCharacterWorldPosition = centerCharacterTran.transform.position;
			// Forces the centred character's world x to 0 on each frame the selection is
			// unchanged, whatever the anchor's x is.
			centerCharacterWorldPosition.x = 0;
			centerCharacterTran.transform.position = centerCharacterWorldPosition;
		}
	}

	/// <summary>
	/// Start of a coroutine chain: waits for a press, records its screen position, then hands over
	/// to SelectDirection.
	/// </summary>
	IEnumerator WaitInput()
	{
		bool input = false;
		while (!input) 
		{
			if(Input.GetMouseButtonDown(0))
			{
				getMousePos = Input.mousePosition;
				
				input = true;
			}
			
			yield return 0;
		}

		StartCoroutine(SelectDirection());	
	}
	
	
	/// <summary>
	/// Turns a horizontal swipe of more than 40 pixels into a one-step change: leftward goes to the
	/// next index and rightward to the previous, clamped to the list, while a release first ends it
	/// with no change. MoveToPoint runs in either case.
	/// </summary>
	IEnumerator SelectDirection()
	{
		bool input = false;
		
		while (!input) 
		{
			if(Input.mousePosition.x - getMousePos.x < -40)
			{
				indexSelect ++;
				
				if(indexSelect >= players.Count - 1)
				{
					indexSelect = players.Count - 1;
				}
				
				input = true;
			}
			else if(Input.mousePosition.x - getMousePos.x > 40)
			{
				indexSelect --;
				
				if(indexSelect <= 0)
				{
					indexSelect = 0;
				}
				input = true;
			}
			
			if(Input.GetMouseButtonUp(0))
			{
				input = true;
			}
			
			yield return 0;
		}
		
		StartCoroutine(MoveToPoint());
	}
	
	
	/// <summary>
	/// Eases the anchor to the selected point while scaling the previous character toward 0.6 and
	/// the new one toward 1.2 and switching which animator runs; within 0.01 it snaps and commits
	/// latestIndexSelect.
	/// </summary>
	IEnumerator MoveToPoint()
	{
		while (Vector3.Distance(characterAnchor.position, points[indexSelect]) > 0.01f) 
		{
			characterAnchor.position = Vector3.Lerp(characterAnchor.position, points[indexSelect], 10f * Time.deltaTime);
			
			players[latestIndexSelect].gameObject.transform.localScale = Vector3.Lerp(players[latestIndexSelect].gameObject.transform.localScale, Vector3.one*0.6f, 10f * Time.deltaTime);

			players [indexSelect].gameObject.transform.localScale = Vector3.Lerp (players [indexSelect].gameObject.transform.localScale, Vector3.one * 1.2f, 10f * Time.deltaTime);

			players[latestIndexSelect].gameObject.transform.Find("mesh").GetComponent<Animator>().enabled = false;

			players[indexSelect].gameObject.transform.Find("mesh").GetComponent<Animator>().enabled = true;

			yield return 0;
		}

		characterAnchor.position = points [indexSelect];
		latestIndexSelect = indexSelect;
		ChangeUIState();
		SoundManager.Instance.PlaySoundByType (GameSoundType.UIScrollTap);
	}

	/// <summary>
	/// Resets the buttons to one default layout first, then adjusts it by the selected character's
	/// lock state, so the result depends only on the current state.
	/// </summary>
	void ChangeUIState() {

		characterName.text = playerPrefabs [indexSelect].name;

        // Shows unlocked over total, e.g. "3/10".
        countLabel.text = GameManager.Instance.GetUnlockCharacterNum() + "/" + playerPrefabs.Count;
        playIcon.SetActive(false);

        priceLabel.gameObject.SetActive(false);
       
        priceObj.SetActive(false);
        adsButton.SetActive(true);
        purchseButton.SetActive(false);
		// Locked: the price is shown; the character matching GameManager.newCharId gets a purchase
		// button instead of the ad button; the others show the ad button beside play only when a
		// video ad can play, and otherwise play moves to the centre.
		if (players [indexSelect].isLock)
        {
            

			priceObj.SetActive (true);
            priceLabel.gameObject.SetActive(true);
		
            priceLabel.text = players [indexSelect].priceFormat;
            if (players[indexSelect].id.Equals(GameManager.Instance.newCharId))
            {
                adsButton.SetActive(false);
                purchseButton.SetActive(true);
                playButton.transform.localPosition = new Vector3(-100, 72, 0);
                
            }
            else
            {
                if (SDKManager.Instance.CanPlayVideoAd())
                {
                    playButton.transform.localPosition = new Vector3(-100, 72, 0);
                    adsButton.transform.localPosition = new Vector3(100, 72, 0);
                }
                else
                {
                    playButton.transform.localPosition = new Vector3(0, 72, 0);
                    adsButton.SetActive(false);
                }
                 
            }
           

            
		} 
		else 
		{
            playIcon.SetActive(true);
            SDKManager.Instance.CanPlayVideoAd();
            playButton.transform.localPosition = new Vector3(-100, 72, 0);
            adsButton.transform.localPosition = new Vector3(100, 72, 0);
           
            
		}
	}
	
	public void CharacterSel()
	{
		// Locked characters are bought with coins: priceFormat is read as a whole number,
		// int.Parse throws on any other text, and an empty price does nothing. Unlocked: choosing
		// the current character returns to the menu, and any other one becomes current and resets
		// the game.
		if (players [indexSelect].isLock) 
		{

            if (!players[indexSelect].priceFormat.Equals(string.Empty))
            {
                int price = int.Parse(players[indexSelect].priceFormat);
                if (GameManager.Coin >= price)
                {
                    GameManager.Coin -= price;
                    PurchaseOK(players[indexSelect].id);
                }
                else
                {
                    SoundManager.Instance.PlaySoundByType(GameSoundType.UIGetWing);
                }
            }
        }
        else 
		{
			if(GameManager.mCurrentCharId.Equals(players[indexSelect].id))
			{
				gameObject.SetActive(false);
				GameManager.Instance.menuPanel.Show();
			}
			else
			{
				GameManager.mCurrentCharId = players[indexSelect].id;
				GameManager.Instance.GameReset();
			}
		}
        // Saves after every branch, including a purchase the player could not afford.
        GameManager.Instance.SaveData();
    }

    public void RestoreOK(string iapId)
    {
        // Takes the last three characters as the key, so iapId needs at least three characters;
        // "vip" only stores the flag, and any other suffix also unlocks the character with that
        // id.
        string c_ID = iapId.Substring(iapId.Length - 3, 3);

        if (c_ID.Equals("vip"))
        {
            PlayerPrefs.SetInt("meltavik_vip", 1);
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetInt("meltavik_vip", 1);
            PlayerPrefs.Save();
            GameManager.Instance.UnLockCharacterById(c_ID);
            ChangeUIState();
        }
    }


    public void setCharactersPrice()
    {
        Hashtable price = null;

        if (price == null || price.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < players.Count; i++)
        {
            Character c = players[i];
            string id = "com.meltavik.pixelscar.car" + c.id;
            if (price[id] != null)
            {
                c.priceFormat = price[id].ToString();
            }
        }
    }

    

    public void PurchaseButton()
    {
        SDKManager.Instance.Purchase("com.meltavik.squashybug.character" + players[indexSelect].id, true,0);
    }

    /// <summary>
    /// Purchase success
    /// </summary>
    /// <param name="iapId">Iap identifier.</param>
    public void PurchaseOK(string iapId)
    {
        // The character id is the last three characters of iapId, e.g. an id ending in "007"
        // unlocks "007"; CharacterSel passes the bare character id, which works the same way when
        // it is three characters long. The suffix "bsl" is mapped to "025".
        string c_ID = iapId.Substring(iapId.Length - 3, 3);
        if (c_ID == "bsl")
        {
            c_ID = "025";
        }
        GameManager.Instance.UnLockCharacterById(c_ID);
        SoundManager.Instance.PlaySoundByType(GameSoundType.UIGachaResult);

        if (unLockEffect)
        {
            unLockEffect.SetActive(true);

            // SetDisableEffect hides the effect after three seconds; OnDisable cancels this if the
            // panel closes first.
            Invoke("SetDisableEffect", 3f);
        }

        players [indexSelect].SpeedUp ();

        // Reloads lock flags from GameManager before ChangeUIState reads them.
        UpdateCharacters();
        ChangeUIState();
    }

    void SetDisableEffect()
    {
        if (unLockEffect)
        {
            unLockEffect.SetActive(false);
        }
    }

    void ButtonClose()
	{
		gameObject.SetActive(false);
		GameManager.Instance.menuPanel.Show ();
	}

    void ButtonAds()
    {
        Debug.LogError("@@@@@  unity==>  GiftPanel     ButtonAds");
        // The ad result arrives later, through the watchVideoSuccess flag checked at the top of
        // Update.
        UnityEngine.UI.MyAdsManager.Instance.ShowAd(UnityEngine.UI.MyAdsTypes.Reward, "intervalfreecoin");
    }

    /// <summary>
    /// Credits 20 coins and saves at once, then redraws the buttons.
    /// </summary>
    public void PlayAdsSuccess()
    {
        GameManager.Instance.UpdateCoin(20);
        GameManager.Instance.SaveData();
        ChangeUIState();
    }

}
