/*
 * At start, puts this particle system's renderer on the sorting layer named in the inspector.
 */
using UnityEngine;

public class SetParticleSortingLayer : MonoBehaviour {

	public string sortingLayerName;

	// Use this for initialization
	void Start () {
		GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sortingLayerName = sortingLayerName;
	}
	
}
