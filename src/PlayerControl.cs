/*
 * Drives the player. The buttons set a horizontal input h of -1, 0 or 1; FixedUpdate turns it into
 * capped force and sprite flipping. Update checks for ground ahead to set the animation, skin, run
 * particles and footstep volume. Touching an object tagged Foot kills the player unless it is
 * still blinking after a revive. The first death that meets the score and ad conditions hides the
 * player and asks for a revive instead of ending the game. Coins and gifts that are touched attach
 * to the coinAttack point.
 */
using UnityEngine;
using System.Collections;

public class PlayerControl : MonoBehaviour {

	public GameObject bloodAnim;

	[HideInInspector]
	public bool facingRight = true;
	public float moveForce = 365f;
	public float maxSpeed = 5f;

	public float tauntProbability = 50f;
	public float tauntDelay = 1f;
	public AudioClip[] taunts;
	
	public Transform obstacleCheck;
	public Transform coinAttack;

	public Sprite[] shadows;
	
	public GameObject particleRun;

	private bool isGround = false;
	private int tauntIndex;
	private Animator anim;
	private bool isRevive = false;
	private bool hasRevive = false;
	/// <summary>
	/// Horizontal input, set only by TurnLeft and TurnRight to -1, 0 or 1.
	/// </summary>
	float h = 0f;

	void Awake()
	{
		anim = GetComponent<Animator>();
		hasRevive = false;
	}

	public void InitShadow(){
		transform.Find("shadow").GetComponent<SpriteRenderer>().sprite = shadows[(int)GameManager.Instance.mGameTheme];
	}

	void Update () {

		// A Ground collider between the body and obstacleCheck while moving switches to the touch
		// state; the mask is a single bit for that layer.
		if ( Mathf.Abs(h) > 0 && Physics2D.Linecast(transform.position, obstacleCheck.position, 1 << LayerMask.NameToLayer("Ground" )) ) {

			anim.SetTrigger ( "Touch" );
			// 转皮肤
			SwitchSkins skinObj = GetComponent<SwitchSkins>();

			// Runs only on the first frame of contact, while isGround is still false. Body names
			// containing 019 to 022 pick fixed skin indices, and any other name picks a random
			// skin.
			if(skinObj != null && !isGround ){
				RaycastHit2D bodyHit = Physics2D.Linecast( transform.position, obstacleCheck.position, 1 << LayerMask.NameToLayer("Ground" ) );
				BodyMove bodyComponent = bodyHit.collider.gameObject.GetComponentInParent<BodyMove>();

				string _id = bodyComponent.gameObject.name;
				if( _id.Contains("019") ){
					skinObj.SwitchSkin(3);
				}else if( _id.Contains("020") ){
					skinObj.SwitchSkin(0);
				}else if( _id.Contains("021") ){
					skinObj.SwitchSkin(2);
				}else if( _id.Contains("022") ){
					skinObj.SwitchSkin(1);
				}else{
					skinObj.SwitchSkin();
				}
				
			}

			isGround = true;
			
		} else {
			anim.SetTrigger ( "Idle" );
			isGround = false;
		}

		// Play sound effect
		if( anim.GetCurrentAnimatorStateInfo(0).IsName("Run") ){
			particleRun.SetActive(true);
			GetComponent<AudioSource> ().volume = 1f;
		}else{
			particleRun.SetActive(false);
			GetComponent<AudioSource> ().volume = 0f;
		}
	}

	void FixedUpdate () {
	
		if (h > 0 && !facingRight) {
			Flip ();
		} else if (h < 0 && facingRight) {
			Flip ();
		}

		// While touching ground ahead, the speed parameter, force and clamp are all skipped for
		// this step.
		if (isGround) {
			return;
		}

		anim.SetFloat ( "Speed", Mathf.Abs( h ) );
		
		// h times velocity.x is the speed in the input direction. For example, h = -1 and
		// velocity.x = -6 gives 6, which is not below maxSpeed 5, so no more force is added.
		if ((h * GetComponent<Rigidbody2D>().velocity.x) < maxSpeed) {
			GetComponent<Rigidbody2D>().AddForce(Vector2.right * h * moveForce);
		}
		
		Vector2 velocity = GetComponent<Rigidbody2D>().velocity;
		// Clamps horizontal speed to maxSpeed, keeping its sign and the vertical speed.
		if (Mathf.Abs(velocity.x) > maxSpeed) {
			GetComponent<Rigidbody2D> ().velocity = new Vector2 ( Mathf.Sign ( GetComponent<Rigidbody2D> ().velocity.x ) * maxSpeed, GetComponent<Rigidbody2D> ().velocity.y);
		}
	}

	void Flip()
	{
		facingRight = !facingRight;
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}

	public IEnumerator Taunt()
	{
		float tauntChance = Random.Range(0f, 100f);
		// Taunts only when the roll exceeds tauntProbability, about half the time at 50, and never
		// over a clip that is already playing.
		if (tauntChance > tauntProbability) {
			yield return new WaitForSeconds(tauntDelay);
			if(!GetComponent<AudioSource>().isPlaying )
			{
				tauntIndex = TauntRandom();
				GetComponent<AudioSource>().clip = taunts[tauntIndex];
				GetComponent<AudioSource>().Play();
			}
		}
	}

	int TauntRandom()
	{
		// With more than one clip, it rerolls until the index differs from the last taunt, so the
		// same taunt never plays twice in a row.
		if (taunts.Length <= 1) {
			return 0;
		}

		int i = Random.Range(0, taunts.Length);

		if (i == tauntIndex) {
			return TauntRandom();
		} else {
			return i;
		}
	}

	public void PlayerDie()
	{
		Destroy (gameObject);
	}

	public void PlayerRevive()
	{
		gameObject.SetActive (true);
		isRevive = true;

		// Clearing isRevive after three seconds ends the blink loop and lets Foot contacts kill
		// again.
		Invoke ("CancelReviveState", 3f);
		StartCoroutine (PlayerIsReviving ());
	}

	private void DisableCol(bool show)
	{
		BoxCollider2D[] boxCols = GetComponents<BoxCollider2D> ();
		foreach (BoxCollider2D col in boxCols) {
			if( col.isTrigger == false ){
				col.enabled = show;
			}
		}
	}

	IEnumerator PlayerIsReviving()
	{
		// Toggles the sprite every 0.1 s, five blinks a second, until isRevive is false; the
		// sprite is then left visible.
		while( isRevive ){
			GetComponent<SpriteRenderer>().enabled = false;
			yield return new WaitForSeconds(0.1f);
			GetComponent<SpriteRenderer>().enabled = true;
			yield return new WaitForSeconds(0.1f);
		}

		GetComponent<SpriteRenderer> ().enabled = true;
	}

	private void CancelReviveState()
	{
		isRevive = false;
		StopCoroutine (PlayerIsReviving ());
	}

	bool CanPlayAds(){
		return SDKManager.Instance.CanPlayVideoAd();
	}

	void OnTriggerEnter2D(Collider2D other) {

		if (other.gameObject.tag == "Foot" && !isRevive) {
			Instantiate(bloodAnim, transform.position + new Vector3(0f, -0.5f ), Quaternion.identity );
			SoundManager.Instance.PlaySoundByType( GameSoundType.PlayerDie );
			if(GameManager.Vibrate){
				Handheld.Vibrate();
			}
			// A revive needs a nonzero high score, a score of at least 3, an available video ad
			// and no revive used yet by this object.
			if( GameManager.HighScore > 0 && GameManager.Score >= 3 && CanPlayAds() && !hasRevive){
				GameManager.Instance.PreRevive();
				gameObject.SetActive(false);
				hasRevive = true;
			}else{
				GameManager.Instance.PreGameOver();
				Destroy (gameObject);
			}

		}else if(other.gameObject.tag == "Coin" ){
			// Coins and gifts that are already attached are skipped, so each attaches only once.
			if( !other.gameObject.GetComponent<Coin>().isAttach ){
				other.gameObject.GetComponent<Coin>().Attach(coinAttack);
			}
		}else if(other.gameObject.tag == "Gift" ){
			if( !other.gameObject.GetComponent<Gift>().isAttach ){
				other.gameObject.GetComponent<Gift>().Attach(coinAttack);
			}
		}
	}

	public void TurnLeft( bool isDown )
	{
		// Ignored while the opposite direction is held, so releasing one button never cancels the
		// other.
		if (h > 0) {
			return;
		}
		if(isDown){
			h = -1f;
		}else{
			h = 0f;
		}
	}

	public void TurnRight( bool isDown )
	{
		if (h < 0) {
			return;
		}
		if(isDown){
			h = 1f;
		}else{
			h = 0f;
		}
	}
}
