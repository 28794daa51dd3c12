/*
 * Shows a recording panel whose state comes from two static flags: isRecord picks between two
 * button sprites and hasRecord decides whether the share button appears. Closing the panel returns
 * to the menu panel.
 */
using UnityEngine;

public class EveryPlayPanel : MonoBehaviour
{
	public static bool isRecord;
	public static bool hasRecord;

	public GameObject buttonFaceCam;
	public GameObject buttonRecordShare;
	public UISprite record;

	// Use this for initialization
	void Start()
	{
	
	}
	
	public void Show()
	{
		gameObject.SetActive (true);

		buttonRecordShare.SetActive (hasRecord);

		record.spriteName = isRecord ? "ButtonIcons_36" : "ButtonIcons_35";
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
		GameManager.Instance.menuPanel.Show ();
	}

	void ButtonClose() 
	{
		Hide ();
	}

	void ButtonEPRecordStartStop() 
	{
		record.spriteName = isRecord ? "ButtonIcons_36" : "ButtonIcons_35";
		buttonRecordShare.SetActive(hasRecord);
	}

	void ButtonEPEverplayFeed() 
	{
	}

	void ButtonEPFace() 
	{
	}

	void ButtonEPShare()
	{
	}
}
