/*
 * Runs an automatic slide show over the cards of the set named by Params "CardSet". It starts at
 * the card whose resName matches Params "CurrentResName", or at index 0 if none matches. Two card
 * views alternate: each step loads the next card into the hidden view, runs a camera transition to
 * it, and unloads the old one. It then plays the card's name sound and waits. A card click sets
 * _clicked, which cuts the sound and skips the waits. After repeatCount returns to the start card,
 * the main menu loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CameraTransitions;

public class SlideShowControl : MonoBehaviour {
	public int repeatCount = 3;
	public float delayBefore = 0f;
	public float delayAfter = 1f;
	public MyButton buttonBack;	
	public SlideShowCardView cardView1;
	public SlideShowCardView cardView2;
	/// <summary>
	/// Records which physical view plays outgoing camera A on the next step. The flag flips on
	/// every step.
	/// </summary>
	private bool cam1_is_camA = true;
	
	private string cardSetId;
	private CardSetInfo currentCardSetInfo;
	public List<StudyCardInfo> slideShowCardInfos;
	public int startCardInfoIndex = 0;
	public int currentCardInfoIndex = 0;
	private CameraTransitionsAssistant transAssistant;
	private bool _clicked;
	private Vector2 savedScreenResolution;
	
	private SlideShowCardView cardViewA;
	private SlideShowCardView cardViewB;
	
	
	void Start () {
        buttonBack.messageTarget = gameObject;
		
		transAssistant = gameObject.GetComponent<CameraTransitionsAssistant>();

		FillSlideShowCardInfoList();		

		startCardInfoIndex = 0;
		string startname = Params.Get<string>("CurrentResName");
		for (int i = 0; i < slideShowCardInfos.Count; i++) {
			if(slideShowCardInfos[i].resName == startname) {
				startCardInfoIndex = i;
				break;
			}
		}
		cardView1.InitAndPlay(slideShowCardInfos[startCardInfoIndex], currentCardSetInfo.resourcePath);

        StartCoroutine(PlaySlideShow());
	}
	
	private void LoadCardsAndAssignCameras() {
		// A is the view currently on screen, and B receives the next card. On the first step, A is
		// cardView1 (loaded in Start) and B is cardView2; the flipped flag swaps them next time.
		if(cam1_is_camA) {
			cardViewA = cardView1;
			cardViewB = cardView2;
		} else {
			cardViewA = cardView2;
			cardViewB = cardView1;
		}
		
		cam1_is_camA = !cam1_is_camA;
		
		cardViewB.InitAndPlay(slideShowCardInfos[currentCardInfoIndex], currentCardSetInfo.resourcePath);
		
		transAssistant.cameraA = cardViewA.GetCamera();
		transAssistant.cameraB = cardViewB.GetCamera();
	}

	private void FillSlideShowCardInfoList () {
		cardSetId = Params.Get<string> ("CardSet");
		currentCardSetInfo = new CardSetInfo(cardSetId);
		slideShowCardInfos = new List<StudyCardInfo> ();
		// Only cards available in the current language are kept, and they are shuffled when
		// RandomCardOrder is above zero.
		for (int i = 0; i < currentCardSetInfo.cardSet.Length; i++) {
			if (currentCardSetInfo.cardSet [i].IsCardAvailableForCurrentLanguage) {
				slideShowCardInfos.Add(currentCardSetInfo.cardSet[i]);
			}
		}

		bool randomOrder = PlayerPrefs.GetInt ("RandomCardOrder", 0) > 0;
		if (randomOrder)
			Utils.Shuffle<StudyCardInfo> (slideShowCardInfos);

		GA.LogScreen ("SlideShow:" + currentCardSetInfo.name);
	}

	private IEnumerator PlaySlideShow() {
		Resources.UnloadUnusedAssets();
		yield return 0;

		int count = 0;
        currentCardInfoIndex = startCardInfoIndex;
        while (true) {
            // The index advances before loading, wrapping to 0, because the start card is already
            // on screen from Start.
            if(++currentCardInfoIndex >= slideShowCardInfos.Count) {
                currentCardInfoIndex = 0;
            }
            
			LoadCardsAndAssignCameras();
            transAssistant.ExecuteTransition();
            
			while(transAssistant.IsRunning) {
				yield return 0;
			}
			
			// The outgoing view is unloaded only after the transition ends, because both cameras
			// render during it.
			cardViewA.Unload();
			
			yield return 0;
			
			// _clicked is reset here, so only clicks made during this card's sound and delays
			// count.
			_clicked = false;

            yield return new WaitForSeconds(delayBefore);
            if (!_clicked) {	// Play Animal Name
                cardViewB.studyCard.PlayNameSound(true, true);
                while(cardViewB.studyCard.IsPlaying()) {
                    yield return 0;
                    if (_clicked) {
                        cardViewB.studyCard.StopPlayAnimalSound();
                        break;
                    }
                }
            }
            if (!_clicked) {
                yield return new WaitForSeconds(delayAfter);
            }
            
			// After a resolution change, both views reapply their full-screen layout.
			if (Utils.IsScreenResolutionChanged(ref savedScreenResolution)) {
				cardViewA.studyCard.ApplyFullScreen();
				cardViewB.studyCard.ApplyFullScreen();
			}
			
			// This counts returns to the start card. With repeatCount 3 and 5 cards, the show ends
			// after 15 transitions. A repeatCount of 0 or less loops forever.
			if (currentCardInfoIndex == startCardInfoIndex && repeatCount > 0) {
				if (++count >= repeatCount) 
                    break;
			}
		} // while(true)
		
        ExitLevel();
	}

    private void ExitLevel() {
		cardViewA.Unload();
        Levels.SelectLevel (Levels.MainMenu);
    }
	
	private void OnCardClicked() {
		_clicked = true;
	}
}
