/*
 * On click, sends the configured message to the target, or to this object when none is set, then
 * plays the click sound.
 */
using UnityEngine;

public class ButtonOnClick : UIButtonSound {
	
	public GameObject target;

	public string message;
	
	void OnClick()
	{
		Send();
		SoundManager.Instance.PlaySoundByType(GameSoundType.ClickButton);
	}
	
	void Send()
	{
		if ( string.IsNullOrEmpty( message ) ){
			return;
		}
		if ( target == null ) {
			target = gameObject;
		}
		target.SendMessage( message, gameObject, SendMessageOptions.DontRequireReceiver );
	}
}
