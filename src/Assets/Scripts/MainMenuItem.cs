/*
 * Drives one card-set tile on the main menu. A quick tap stores cardSetId in Params and opens the
 * study-cards level. Pressing the tile shows the set's name in a shared hint label, and holding it
 * past touchDeltaTime also plays the name sound. OnPress records the press time that OnClick and
 * the hint coroutine measure against. Card-set data and the localized name clip are reloaded on
 * Start, and again in LateUpdate whenever updateCardSetInfo is set, including in the editor.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class MainMenuItem : MonoBehaviour {
	public UILabel labelHint;
	public AudioClip clickSound;
	public AudioClip cardSetNameSound;
	public string cardSetId;
	public bool updateCardSetInfo = false;
	public CardSetInfo cardSetInfo;
	
	private float clicktime = 0;
	private bool isClicked = false;		
	private bool isPressed = false;
	private bool isDragged = false;
	private float waitTime;
	public float touchDeltaTime = 0.8f;

	void Start() {
        VkApi.GoImmersiveMode(true);
      
		UpdateCardSetInfo();
	}

	public void UpdateCardSetInfo() {
		this.updateCardSetInfo = false;
        cardSetInfo.LoadById(cardSetId);
		
		// The resource path appears twice: resourcePath "Farm" with CurrentLanguage() "en" gives
		// "Farm/en/Names/Farm".
		string path = cardSetInfo.resourcePath + "/" + Language.CurrentLanguage() + "/Names/" + cardSetInfo.resourcePath;
		cardSetNameSound = Resources.Load(path) as AudioClip;
	}
	
	void OnPress(bool isPressed) {
		this.isPressed = isPressed;        
		if (enabled) {
			// The animation runs backward on press and forward on release.
			StartCoroutine(PlayAnimation(!isPressed));

			if (isPressed) {
				clicktime = Time.realtimeSinceStartup;
				isDragged = false;
			}
			
			if (isPressed && labelHint && cardSetInfo.name != string.Empty) {
				StartCoroutine(SetLabelHint(cardSetInfo.name));
			}
		}
	}
	
	void OnDrag(Vector2 delta) {
		if (enabled) {
			isDragged = true;
		}
	}

	IEnumerator SetLabelHint(string str) {
		// The hint stays about 3.2 s (3 s plus two 0.1 s fades). If the same text is already
		// shown, this only pushes back the shared deadline and exits, and the coroutine already
		// running keeps the label longer.
		waitTime = Time.realtimeSinceStartup + 3 + (0.1f + 0.1f);
		
		if (labelHint.text == str) {
			yield break;
		}

        MyTweenAlpha.Begin(labelHint.gameObject, 0.1f, 1f, 0f);
        yield return new WaitForSeconds(0.1f);
        labelHint.text = str;
        MyTweenAlpha.Begin(labelHint.gameObject, 0.1f, 0f, 1f);
			
		bool isSoundPlayed = false;
		
		// The loop ends early if another tile writes the label. The name sound plays at most once,
		// and only while the finger is still down past touchDeltaTime.
		while (waitTime > Time.realtimeSinceStartup && labelHint.text == str) {
			if (!isSoundPlayed && Time.realtimeSinceStartup - clicktime > touchDeltaTime && isPressed) {
				isSoundPlayed = true;
				Utils.PlaySound(this.cardSetNameSound);
			}
			yield return 0;
		}
		
		if (labelHint.text != str) {
			yield break;
		}
		
		MyTweenAlpha.Begin(labelHint.gameObject, 0.1f, 1f, 0f);
		yield return new WaitForSeconds(0.1f);

		// This is rechecked after the fade because another tile may have taken the label during
		// the wait.
		if (labelHint.text != str) {
			yield break;
		}
		
        labelHint.text = Language.Get("SELECT_ALBUM");
        MyTweenAlpha.Begin(labelHint.gameObject, 0.1f, 0f, 1f);
	}	
	
	IEnumerator PlayAnimation(bool forward) {
		
		while(GetComponent<Animation>() && GetComponent<Animation>().isPlaying) {
			yield return 0;
		}
		
		// Once a click has started loading the level, the press and release animations are no
		// longer played.
		if (!isClicked) {
			Utils.PlayAnimation(GetComponent<Animation>(), "", forward);
		}
	}
	
	void OnClick() {
		// A release more than touchDeltaTime (0.8 s by default) after the press counts as a hold
		// and does not open the level.
		if (enabled &&  Time.realtimeSinceStartup - clicktime < touchDeltaTime) {
			this.isClicked = true;
		
			if (this.clickSound) {
				NGUITools.PlaySound(this.clickSound);
			}
			
			StartCoroutine(LoadLevelNow());
		}
	}
	
	
	IEnumerator LoadLevelNow() {
		
		Params.Put("CardSet", cardSetId);
		
		MyDragCamera dcam = GetComponent<MyDragCamera>();
		// The camera x is saved so that MainScreenInit can restore the scroll position when the
		// menu loads again.
		if(dcam && dcam.draggableCamera && dcam.draggableCamera.GetComponent<Camera>()) {
			Params.Put("CameraPosX", dcam.draggableCamera.GetComponent<Camera>().transform.localPosition.x);
		}

		// The level switch waits for any running animation to finish.
		while(GetComponent<Animation>() && GetComponent<Animation>().isPlaying) {
			yield return 0;
		};
		
		Levels.SelectLevel (Levels.StudyCards);
    }
	
    void LateUpdate() {
        if (updateCardSetInfo) {
            UpdateCardSetInfo();
        }
    }
}
