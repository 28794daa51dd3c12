/*
 * Spawns walking leg objects at two side spawn points and ramps the difficulty during a run.
 * StartSpawn, called from GameManager.StartGame, picks the leg set for the current theme and
 * starts two endless coroutines. Spawn instantiates legs and shortens the spawn interval and step
 * time as spawnIndex grows, while SpeedSlider advances a 0–100 counter shown on the game panel.
 * Both ramps pause while reviving or outside GameRun. Each new leg's components read legStepSecond
 * in their Awake, so a change affects only legs spawned afterwards.
 */
using UnityEngine;
using System.Collections;

public class LegManager : MonoBehaviour
{
	public static LegManager Instance;
	public Transform spawnLeftPoint;
	public Transform spawnRightPoint;
	public GameObject[] legs;
	public GameObject[] beachLegs;
	public GameObject[] footballLegs;
	public GameObject[] dinosaurLegs;

	/// <summary>
	/// Wait between spawn rounds, cut by 0.5 while above 2.5, so from 5.0 it falls to 2.5 and stops
	/// there.
	/// </summary>
	public float spawnTime = 5.0f;
	public float spawnDelay = 3.0f;

	/// <summary>
	/// Cut by 0.08 while above 1, so from 1.8 it falls to roughly 1 second.
	/// </summary>
	[HideInInspector]  public float legStepSecond = 1.8f;

	private int spawnIndex;

	private GameObject[] useLegs;

	private float sliderIndex;

	private void  Awake()
	{
		Instance = this;
	}

	public void StartSpawn(){

		// ThemeDeelight and ThemeBrown both pick the dinosaur legs; any theme not listed falls back
		// to the generic set.
		if(GameManager.Instance.mGameTheme == GameTheme.ThemeDeelight || GameManager.Instance.mGameTheme == GameTheme.ThemeBrown ){
			useLegs = dinosaurLegs;
		}else if(GameManager.Instance.mGameTheme == GameTheme.ThemeBeach1 ||  GameManager.Instance.mGameTheme == GameTheme.ThemeBeach2){
			useLegs = beachLegs;
		}else if(GameManager.Instance.mGameTheme == GameTheme.ThemeFootBall){
			useLegs = footballLegs;
		}else{
			useLegs = legs;
		}
		StartCoroutine (Spawn ());

		sliderIndex = 0;
		// The slider is reset before the coroutine starts, so the panel shows 0 during the initial
		// wait.
		GameManager.Instance.gamePanel.UpdateUISpeedSlider (sliderIndex);
		StartCoroutine (SpeedSlider ());
	}

	IEnumerator SpeedSlider()
	{
		// Waits spawnDelay * 3, 9 s by default. At +0.2 every 0.6 s the counter needs 500 ticks,
		// about 300 s, to reach 100; the panel receives it as 0–1.
		yield return new WaitForSeconds (spawnDelay*3);
		while (true) {
			GameManager.Instance.gamePanel.UpdateUISpeedSlider (sliderIndex/100);
			yield return new WaitForSeconds(0.6f);
			if (sliderIndex < 100 && GameManager.Instance.isReviving == false
				&&	GameManager.Instance.mGameState == GameState.GameRun) {
				sliderIndex +=0.2f;
			}
		}
	}

	IEnumerator Spawn()
	{
		yield return new WaitForSeconds (spawnDelay);

		while (true) {
			// spawnIndex runs 0, 1, 2 over the two single rounds and then rises by 2 per paired
			// round, so this test passes at 4, 8, 12 (every other round) and the step test below
			// at 6, 12, 18 (every third round).
			if(spawnIndex > 0 && spawnIndex %4 ==0 && spawnTime > 2.5f
			   &&	GameManager.Instance.isReviving == false
			   &&	GameManager.Instance.mGameState == GameState.GameRun)
			{
				spawnTime -= 0.5f;
			}

			if(spawnIndex >0 &&  spawnIndex%6 ==0 && legStepSecond >1
			   &&	GameManager.Instance.isReviving == false
			   &&	GameManager.Instance.mGameState == GameState.GameRun){
				legStepSecond -= 0.08f;
			}

			// The first two rounds spawn one leg on a random side; later rounds spawn a pair, left
			// first with a 2 in 5 chance, with a random 0–2 s gap between them.
			if(spawnIndex >= 2){

				if(UnityEngine.Random.Range(0,5) < 2){
					// The integer Range excludes its maximum, so the x offset is -3 to 2.
					BodyMove body1 = Instantiate(useLegs[UnityEngine.Random.Range(0,useLegs.Length)], spawnLeftPoint.position + new Vector3(UnityEngine.Random.Range(0,6)-3,0,0), spawnLeftPoint.rotation).GetComponent<BodyMove>() ;
					body1.isLeft = true;
					spawnIndex ++;

					yield return new WaitForSeconds (UnityEngine.Random.Range(0f,2f));

					BodyMove body2 = Instantiate(useLegs[UnityEngine.Random.Range(0,useLegs.Length)], spawnRightPoint.position + new Vector3(UnityEngine.Random.Range(0,6)-3,0,0), spawnRightPoint.rotation).GetComponent<BodyMove>();
					body2.isLeft = false;
					spawnIndex ++;
				}else{


					BodyMove body2 = Instantiate(useLegs[UnityEngine.Random.Range(0,useLegs.Length)], spawnRightPoint.position + new Vector3(UnityEngine.Random.Range(0,6)-3,0,0), spawnRightPoint.rotation).GetComponent<BodyMove>();
					body2.isLeft = false;
					spawnIndex ++;

					yield return new WaitForSeconds (UnityEngine.Random.Range(0f,2f));

					BodyMove body1 =  Instantiate(useLegs[UnityEngine.Random.Range(0,useLegs.Length)], spawnLeftPoint.position + new Vector3(UnityEngine.Random.Range(0,6)-3,0,0), spawnLeftPoint.rotation).GetComponent<BodyMove>();
					body1.isLeft = true;
					spawnIndex ++;
				}

			}else{

				if(UnityEngine.Random.Range(0,2) < 1){
					BodyMove body = Instantiate(useLegs[UnityEngine.Random.Range(0,useLegs.Length)], spawnLeftPoint.position + new Vector3(UnityEngine.Random.Range(0,6)-3,0,0), spawnLeftPoint.rotation).GetComponent<BodyMove>();
					body.isLeft = true;
				}else{
					BodyMove body = Instantiate(useLegs[UnityEngine.Random.Range(0,useLegs.Length)], spawnRightPoint.position + new Vector3(UnityEngine.Random.Range(0,6)-3,0,0), spawnRightPoint.rotation).GetComponent<BodyMove>();
					body.isLeft = false;

				}

				spawnIndex ++;
			}

			yield return new WaitForSeconds (spawnTime);
		}
	}
}
