/*
 * Starting spawnDelay seconds after Start and then every spawnTime seconds, creates a random enemy
 * at this spawner's position and rotation, then replays its child particle systems.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {

	public GameObject[] enemies;
	public float spawnTime = 5f;
	public float spawnDelay = 3f;
	// Use this for initialization
	void Start () {
		InvokeRepeating("Spawn", spawnDelay, spawnTime);
	}

	void Spawn () {
		int enemyIndex = Random.Range (0, enemies.Length);
		Instantiate (enemies[enemyIndex], transform.position, transform.rotation);

		ParticleSystem[] p = GetComponentsInChildren<ParticleSystem>();
		foreach( ParticleSystem pSys  in p )
		{
			pSys.Play();
		}
	}
}
