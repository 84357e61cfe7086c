using UnityEngine;
using System;
using System.Collections;

[RequireComponent (typeof (AudioSource))]
public class BalloonExploder : MonoBehaviour {

	[Serializable]
	public class Explosion {
		public ParticleSystem explosion;
		public AudioClip explosionSound;
	}

	public Explosion[] explosions;
	public Transform explosionPoint;
	public int explosionIndexForce = -1;

	public bool doNotDie;

	Balloon balloon;

	void Start() {
		balloon = GetComponent<Balloon>();
		if(!balloon) { Debug.LogError("Balloon component required"); }
		if(!explosionPoint) { Debug.LogError("explosionPoint not defined"); }
	}

	void OnClick() {
		Debug.Log("Balloon Clicked! "+balloon.name);
		int index = explosionIndexForce;
		// An out-of-range forced index, including the default -1, picks a random explosion.
		if(index < 0 || index >= explosions.Length) {
			index = UnityEngine.Random.Range(0, explosions.Length);
		}
		Explode(explosions[index]);
	}

	void Explode(Explosion ex) {
		ParticleSystem explosionObj = Instantiate(ex.explosion);
		if(explosionObj && explosionPoint) {
			Debug.Log("Exploding...");
			// Set parent first to save its local position
			explosionObj.transform.parent = transform;
			balloon.ShowHide(false);
			// Clear moveAndDie while the effect plays.
			balloon.moveAndDie = false;
			explosionObj.gameObject.SetActive(true);
			// Adjust size of the explosion to the size of the balloon
			ApplyParticlesScale(explosionObj.gameObject, balloon.size / 50f);
			// Move effect into given point
			explosionObj.transform.localPosition = explosionPoint.localPosition;
			explosionObj.transform.localRotation = explosionPoint.localRotation;
			// scale particles according to balloon size
			explosionObj.transform.localScale *= balloon.size / 50f;
			Utils.PlaySound(ex.explosionSound, 1f, 1f, GetComponent<AudioSource>());
			// Play particle effect and destoy game object when done
			StartCoroutine(AutoDestroyMe(explosionObj.duration, explosionObj.gameObject));
		} else {
			Debug.LogError("BalloonExploder Error: explosion == null");
		}
	}

	IEnumerator AutoDestroyMe(float seconds, GameObject explosion) {
		// Wait until particle effect is played
		yield return new WaitForSeconds(seconds);
		Debug.Log("Exploded.");
		// With doNotDie the balloon is shown again and only the effect is removed.
		if(doNotDie) {
			balloon.ShowHide(true);
			Destroy(explosion);
		} else {
			// The effect is parented to the balloon, so it is destroyed along with it.
			Destroy(gameObject);
		}
	}

	void ApplyParticlesScale (GameObject explosion, float scalingValue) {

		// get all particle systems in gameobject and children
		ParticleSystem[] systems = explosion.GetComponentsInChildren<ParticleSystem>(true);

		// update particles values
		foreach( ParticleSystem system in systems ) {
			ScaleParticleValues(system, scalingValue);
		}

		// update lights
		Light[] lights = explosion.GetComponentsInChildren<Light>();
		// Light range and offset are scaled too, so they stay matched to the resized particles.
		foreach (Light light in lights) {
			light.range *= scalingValue;
			light.transform.localPosition *= scalingValue;
		}
	}

	void ScaleParticleValues (ParticleSystem ps, float scalingValue) {

		// basic modifiers
		ps.startSize *= scalingValue;
		ps.startSpeed *= scalingValue;
		ps.gravityModifier *= scalingValue;
	}
}
