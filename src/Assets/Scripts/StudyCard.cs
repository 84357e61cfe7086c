/*
 * Shows one picture card and plays its sounds. Load puts the image from Resources into the
 * UITexture and fits it with ApplyFullScreen, and UnLoad drops it again. Sound requests share the
 * counter soundId: each new request or stop bumps it, so an older _PlaySounds coroutine sees a
 * different id and ends. Because of this, soundPlaying tracks only the newest sequence. The exam's
 * error mark is shown and read through errorSign, which may be unset.
 */
using UnityEngine;
using System.Collections;

// A picture card: its image (<resourcePath>/<resName>), name sound (<resourcePath>/<LANG>/Names/<resName>),
// its own sound if it has one (<resourcePath>/Sounds/<resName>), animations and the exam's error sign
[RequireComponent(typeof(AudioSource))]
public class StudyCard : MonoBehaviour
{
	public UITexture image;
	public GameObject errorSign;
	public string resourcePath;
	public StudyCardInfo info;
	public int index;
	public bool isExamCard;
	public bool isLoaded;

	int soundId;
	bool soundPlaying;

	public bool IsDemoCard
	{
		get { return info.demoCardInfo.isDemoCard; }
	}

	public bool Load()
	{
		Texture2D texture = Resources.Load(resourcePath + "/" + info.resName) as Texture2D;
		// A missing image is only logged. The card is still marked loaded with no texture, and
		// only the return value reports it.
		if (!texture)
		{
			Debug.LogError("StudyCard.Load: no image " + resourcePath + "/" + info.resName);
		}
		image.mainTexture = texture;
		isLoaded = true;
		DisplayErrorSign(false);
		ApplyFullScreen();
		return texture != null;
	}

	public void UnLoad()
	{
		image.mainTexture = null;
		isLoaded = false;
	}

	// the picture as large as the screen allows, by its aspect, then scaled and shifted by info.scaleFactor
	public void ApplyFullScreen()
	{
		float k = UIRoot.GetPixelSizeAdjustment(gameObject);
		float width = Screen.width * k, height = Screen.height * k;
		float aspect = Utils.ImageAspects.Get(info.resName);
		// The z of scaleFactor multiplies the size, and 0 or less means 1. The x and y shift the
		// picture by fractions of the screen, using the size taken before the fit below.
		float size = info.scaleFactor.z > 0f ? info.scaleFactor.z : 1f;
		image.transform.localPosition = new Vector3(info.scaleFactor.x * width, info.scaleFactor.y * height, 0f);
		// Example: a 1280×720 virtual screen (ratio 1.78) with aspect 2 gives 1280×640, while
		// aspect 1 gives 720×720.
		if (aspect > width / height)
		{
			height = width / aspect;
		}
		else
		{
			width = height * aspect;
		}
		image.transform.localScale = new Vector3(width * size, height * size, 1f);
	}

	public bool IsPlaying()
	{
		return soundPlaying;
	}

	public bool IsAnimationPlaying()
	{
		Animation anim = GetComponent<Animation>();
		return anim && anim.isPlaying;
	}

	public void PlayAnimation(string name, bool forward)
	{
		Utils.PlayAnimation(GetComponent<Animation>(), name, forward);
	}

	string NameSoundPath
	{
		get { return resourcePath + "/" + Language.CurrentLanguage() + "/Names/" + info.resName; }
	}

	public void PlayNameSound(bool playName, bool playCardSound)
	{
		PlaySounds(playName ? NameSoundPath : null, playCardSound ? resourcePath + "/Sounds/" + info.resName : null);
	}

	public void PlayQuestionSound()
	{
		PlaySounds("Common/" + Language.CurrentLanguage() + "/Exam/Question", NameSoundPath);
	}

	public void StopPlayAnimalSound()
	{
		soundId++;
		soundPlaying = false;
		GetComponent<AudioSource>().Stop();
	}

	void PlaySounds(params string[] paths)
	{
		StopPlayAnimalSound();
		soundPlaying = true;
		StartCoroutine(_PlaySounds(soundId, paths));
	}

	/// <summary>
	/// Plays the paths in order and skips a null path or a missing clip. It waits frame by frame
	/// until the clip ends or soundId changes. It clears soundPlaying only when it finishes as the
	/// newest sequence.
	/// </summary>
	IEnumerator _PlaySounds(int id, string[] paths)
	{
		AudioSource source = GetComponent<AudioSource>();
		foreach (string path in paths)
		{
			AudioClip clip = path != null ? Resources.Load(path) as AudioClip : null;
			if (clip)
			{
				Utils.PlaySound(clip, 1f, 1f, source);
				do
				{
					yield return null;
				} while (id == soundId && source.isPlaying);
			}
			if (id != soundId)
			{
				yield break;
			}
		}
		soundPlaying = false;
	}

	public void DisplayErrorSign(bool show)
	{
		if (errorSign)
		{
			errorSign.SetActive(show);
		}
	}

	public bool IsCardAlreadyMarkedAsError()
	{
		return errorSign && errorSign.activeSelf;
	}
}
