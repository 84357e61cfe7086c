/*
 * Spawns balloon prefabs as children at a random x along a line half a screen height below this
 * transform, with random speed and size, waiting a random interval between spawns. The coroutine
 * loops while generate is true; Update starts it whenever generate is set and no coroutine is
 * running, and StopBalloonGeneration ends it after its current wait.
 */
using UnityEngine;
using System;
using System.Collections;

public class BalloonGenerator : MonoBehaviour {	
	// ----Generation variables---
	public Balloon balloonPrefab;
	public AudioClip sound;
	public float generationTimeMin = 0.1f;
	public float generationTimeMax = 0.5f;
	public float generationSizeMin = 15f;
	public float generationSizeMax = 30f;
	public float generationSpeedMin = 75f;
	public float generationSpeedMax = 99f;
	public bool generate;
	bool _isGeneratorWorking;

	public bool isGeneratorWorking {
		get { return _isGeneratorWorking; }
	}

	int balloonCount;

	// Use this for initialization
	void Start () {
		Utils.DestroyAllChilds(transform);
	}

	IEnumerator _GenerateBalloons(bool stopOnSoundPlayed) {
		AudioSource audio=null;

		_isGeneratorWorking = true;

		try {
			if(sound) { // play start
				audio = Utils.PlaySound(sound, 1f, 1f, GetComponent<AudioSource>());
			}
			while(generate)
			{
				float adj = UIRoot.GetPixelSizeAdjustment(gameObject);
				// Screen height is converted to UI units and halved, so y is half a screen below
				// this transform's origin.
				float yStart = -Screen.height * adj / 2f;
				float randX = UnityEngine.Random.Range(-Screen.width * adj / 2f, Screen.width * adj / 2f);
				
				Balloon balloon = Instantiate(balloonPrefab);
				balloon.name = "Balloon_" + balloonCount++;
				
				balloon.transform.parent = transform;
				
				balloon.speed = UnityEngine.Random.Range(generationSpeedMin, generationSpeedMax);
				balloon.size = UnityEngine.Random.Range(generationSizeMin, generationSizeMax);
				balloon.moveAndDie = true;
				balloon.transform.localPosition = new Vector3(randX, yStart, 0);
				
				yield return new WaitForSeconds(UnityEngine.Random.Range(generationTimeMin, generationTimeMax));
				if(audio && stopOnSoundPlayed) {
					// When stopping on sound, generation ends once the start sound has finished
					// playing, checked after each wait.
					generate &= audio.isPlaying;
				}
            }
		} finally {
			// Clears the flag when the loop ends, so Update and anything polling
			// isGeneratorWorking see the generator as idle.
			_isGeneratorWorking = false;
		}
	}
	
    public void StartBalloonGeneration()
	{
		StartBalloonGeneration(sound != null);
	}

	public void StartBalloonGeneration(bool stopOnSoundPlayed)
	{
		generate = true;
		StartCoroutine(_GenerateBalloons(stopOnSoundPlayed));
    }
	
    public void StopBalloonGeneration()
	{
		generate = false;
	}

	void Update () {

		if(generate && !_isGeneratorWorking) {
			StartBalloonGeneration();
		}
	}
}
