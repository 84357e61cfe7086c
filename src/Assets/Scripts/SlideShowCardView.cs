/*
 * Wraps one StudyCard and its child camera for the slide show. Init unloads any card already
 * loaded, then loads the given info from resPath. Play shows the card name in the info label. The
 * CapitalLetters preference, which defaults to on, is read on each Init and upper-cases the label.
 */
using UnityEngine;

public class SlideShowCardView : MonoBehaviour {
	public MyLabel infoLabel;
	public UIButton infoCopyright;
	public StudyCard studyCard;
	public float infoShowDelay = 0.8f;	
	private bool capitalLetters;
	
	private Camera mCamera;	

	void Start () {
		if(!studyCard) {
			studyCard = GetComponentInChildren<StudyCard>();
		}
		mCamera = GetComponentInChildren<Camera>();
	}	

	public Camera GetCamera() {
        return mCamera;
    }
	
	public void InitAndPlay(StudyCardInfo cardInfo, string resPath) {
		Init(cardInfo, resPath);
		Play();
	}
	
	public void Init(StudyCardInfo cardInfo, string resPath) {
		capitalLetters = PlayerPrefs.GetInt("CapitalLetters", 1) > 0;
		
		if (studyCard.isLoaded) {
			Debug.Log("SlideShowCardView, screenCard.isLoaded");
            studyCard.UnLoad(); 
		}
		
		studyCard.info = cardInfo;
		studyCard.resourcePath = resPath;
		studyCard.Load();
	}

	public void Play() {
		// If Play is called without Init, the card still loads whatever info it already holds.
		if(!studyCard.isLoaded) {
			Debug.Log("SlideShowCardView.Play(), not initialized");
			studyCard.Load();
		}
		
		ShowInfoMessage(studyCard.info.name, true);
	}
	
	public void Unload() {
         studyCard.UnLoad();
	}
		
	private void ShowInfoMessage(string message, bool show) {
		if(infoLabel) {								
			if(show) {
				if(capitalLetters) {
					infoLabel.text = message.ToUpper();
				} else {
					infoLabel.text = message;
				}
			}
			// Passing show false hides the label but keeps its old text.
			infoLabel.Visible = show;						
		}	
	}	
}
