using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Exam : MonoBehaviour {

	enum ExamCardStages {
		ShowStudyCards,
		HideStudyCards,	
		ShowRightScreenCard,
		HideRightScreenCard,
		ShowFinalScreenCard,
	};

	// ----Static variables---
	public StudyCard[] screenCards;
	public int MaxExamCardCount = 12;
	public int twoStarFailPercent = 40;
	public int repeatQuestionSecs = 10;
	// ----Dynamic state	
	public int clickedScreenCardIndex = -1;
	int ignoreScreenCardIndex = -1;
	int ignoreExamCardIndex = -1;

	public AudioClip soundWrong;
	public AudioClip soundAward;
	public BalloonGenerator balloonGenerator;
	public Stars stars;
	public MyButton hintMessage;

	public Transform objSocialNetwork;

	public MyLabel infoLabel;
	public float infoShowDelay = 0.8f;
	public float infoHideDelay = 0.2f;
	public UIButton infoCopyright;

	public MyButton buttonBack;
	
	public int rightScreenCardIndex; // One of cards on screen (screenCards) must be right
	public int currentExamCardInfoIndex; // On of all the examCards (cards)
	bool capitalLetters = false;
	CardSetInfo currentCardSetInfo;

	UnityEngine.Vector2 savedScreenResolution;
	public List<AudioClip> answersRight;

	string cardSetId;

	public List<StudyCardInfo> examCardInfos;

	void Start() {
		if(objSocialNetwork) { objSocialNetwork.gameObject.SetActive(false); }

		capitalLetters = PlayerPrefs.GetInt("CapitalLetters", 1) > 0;

		FillExamCardInfoList();

		currentExamCardInfoIndex = 0;
		if(infoLabel) { infoLabel.HideInstant(); }

		screenCards = GetComponentsInChildren<StudyCard>();
		for(int i = 0; i < screenCards.Length; ++i) {
			SetExamCardScale(screenCards[i], 0.5f);
			MoveExamCard(screenCards[i], 75f, 75f);
			screenCards[i].resourcePath = currentCardSetInfo.resourcePath;
		}
		
		answersRight.Clear();

		string dirRight = "Common/" + Language.CurrentLanguage() + "/Exam/Right";
		Object[] objects = Resources.LoadAll(dirRight, typeof(AudioClip));
		foreach (Object o in objects) {
			if(o is AudioClip) {
				answersRight.Add(o as AudioClip);
			}
		}

		bool useLongTap = PlayerPrefs.GetInt("LongTapExamExit", 0) > 0;
		SetLongTapBackButton(useLongTap);

		StartCoroutine(PlayExamCards());
	}

	void FillExamCardInfoList() {
		cardSetId = Params.Get<string>("CardSet");

		currentCardSetInfo = new CardSetInfo(cardSetId);

		examCardInfos = new List<StudyCardInfo>();
		for(int i = 0; i < currentCardSetInfo.cardSet.Length; ++i) {
			if(currentCardSetInfo.cardSet[i].IsCardAvailableForCurrentLanguage) {
				examCardInfos.Add(currentCardSetInfo.cardSet[i]);
			}
		}

		if(currentCardSetInfo.RandomizeCardsOnExam) {
			Utils.Shuffle<StudyCardInfo>(examCardInfos);
		}

		GA.LogScreen("Exam:" + currentCardSetInfo.name);
	}

	void SetExamCardScale(StudyCard examCard, float scale) {
		Transform trans = examCard.transform;
		trans.localScale = new Vector3(scale, scale, scale);
	}

	void MoveExamCard(StudyCard examCard, float relX, float relY) {
		FullScreenRelativeMove mv = examCard.GetComponent<FullScreenRelativeMove>();
		mv.relativePos = new Vector3(relX, relY, 0f);
	}
	
	float MoveExamCardAnimated(ExamCardStages stage) {
		float cardLength = 0f;
		for(int i = 0; i < screenCards.Length; ++i) 
		{
			string anim = "StudyCardMove";
			StudyCard examCard = screenCards[i];
			switch(stage) {
				case ExamCardStages.ShowStudyCards:
					examCard.PlayAnimation(anim, true);
					break;
				case ExamCardStages.HideStudyCards:
					examCard.PlayAnimation(anim, false);
					break;
				case ExamCardStages.ShowRightScreenCard:
					if(i == rightScreenCardIndex) {
						anim = "StudyCardCenter";
						examCard.PlayAnimation(anim, true);
					} else {
						examCard.PlayAnimation(anim, false);
					}
					break;
				case ExamCardStages.HideRightScreenCard:
					if(i == rightScreenCardIndex) {
						anim = "StudyCardHide";
						examCard.PlayAnimation(anim, true);
					}
					break;
				case ExamCardStages.ShowFinalScreenCard:
					if(i == rightScreenCardIndex) {
						anim = "StudyCardHide";
						examCard.PlayAnimation(anim, false);
					}
					break;
			}
			cardLength = Mathf.Max(cardLength, examCard.GetComponent<Animation>()[anim].length);
		}
		return cardLength;
	}
	
	void UnloadExamCards() {
		for(int i = 0; i < screenCards.Length; ++i) {
			screenCards[i].UnLoad();
		}
	}
	
	StudyCardInfo GetUniqueStudyCardInfo() {
		int index;
		StudyCardInfo studyCardInfo = null;
		bool resunique;
		do {
			index = Random.Range(0, examCardInfos.Count);
			resunique = index != currentExamCardInfoIndex && index != ignoreExamCardIndex || examCardInfos.Count <= screenCards.Length;
			if(!resunique) {
				continue;
			}
			studyCardInfo = examCardInfos[index];
			if(examCardInfos.Count < 2) { break; }
			if(studyCardInfo.resName == examCardInfos[currentExamCardInfoIndex].resName) {
				resunique = false; continue;
			}
			if(!string.IsNullOrEmpty(examCardInfos[currentExamCardInfoIndex].examCategory) && examCardInfos[currentExamCardInfoIndex].examCategory == studyCardInfo.examCategory)
			{
				resunique = false; continue;
			}

			if(examCardInfos.Count >= screenCards.Length) {
				for(int i = 0; i < screenCards.Length; ++i) {
					if(i == ignoreScreenCardIndex) { continue; }
					if(screenCards[i].isLoaded && screenCards[i].info.resName == studyCardInfo.resName) {
						resunique = false;
						break;
					}
				}
			}
		} while(!resunique);
		return studyCardInfo;
	}
	
	void LoadStudyCard(int screenCardIdx, int rightScreenCardIdx) {
		
		Debug.Log("LoadStudyCard:  screenCardIdx=" + screenCardIdx + " rightScreenCardIdx=" + rightScreenCardIdx);
		
		if(screenCards[screenCardIdx].isLoaded) {
			Debug.LogError("Card is loaded!");
			screenCards[screenCardIdx].UnLoad();
		}
		
		if(screenCardIdx == rightScreenCardIdx) {
			screenCards[screenCardIdx].info = examCardInfos[currentExamCardInfoIndex];
		} else {
			screenCards[screenCardIdx].info = GetUniqueStudyCardInfo();
		}
		
		screenCards[screenCardIdx].Load();
	}

	bool IsAnyScreenCardAnimationPlayed() {
		for(int i = 0; i < screenCards.Length; ++i) {
			if(screenCards[i].IsAnimationPlaying()) { return true; }
		}
		return false;
	}
	
	IEnumerator PlayExamCards () {
		bool isCompleted = false;
		int lastErrorExamCardIndex = -1;
		int errorCount = 0;

		UnloadExamCards();
		Resources.UnloadUnusedAssets();

		yield return 0;

		int nextRightScreenCardIndex = Random.Range(0, screenCards.Length);
		currentExamCardInfoIndex = 0;

		do {
			Debug.Log("****************************************");
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			Debug.Log("Screen.sleepTimeout = SleepTimeout.NeverSleep;");

			clickedScreenCardIndex = -1;
			rightScreenCardIndex = nextRightScreenCardIndex;
			nextRightScreenCardIndex = Random.Range(0, screenCards.Length);
			ignoreScreenCardIndex = -1;
			for(int i = 0; i < screenCards.Length; ++i) {
				if(!screenCards[i].isLoaded) {
					LoadStudyCard(i, rightScreenCardIndex);
				}
			}

			MoveExamCardAnimated(ExamCardStages.ShowStudyCards);
			
			while(IsAnyScreenCardAnimationPlayed()) {
				yield return 0;
			}

			float curTime = -1000f;

			do {

				int qCount = 0;
				while(clickedScreenCardIndex < 0) { 
					if(Utils.IsTimeoutReached(ref curTime, repeatQuestionSecs)) {
						screenCards[rightScreenCardIndex].PlayQuestionSound();
						if(qCount++ == 2) {
							Screen.sleepTimeout = SleepTimeout.SystemSetting;
							Debug.Log("Screen.sleepTimeout = SleepTimeout.SystemSetting;");
						}
					}
					yield return 0;
				} 

				if(clickedScreenCardIndex != rightScreenCardIndex) {
					if(soundWrong && (!screenCards[clickedScreenCardIndex].IsCardAlreadyMarkedAsError())) {
						NGUITools.PlaySound(soundWrong);
						screenCards[clickedScreenCardIndex].DisplayErrorSign(true);
					}
					
					if(lastErrorExamCardIndex != currentExamCardInfoIndex) {
						lastErrorExamCardIndex = currentExamCardInfoIndex;
						errorCount++;
					}
					
					clickedScreenCardIndex = -1;
				}
				
			} while(clickedScreenCardIndex != rightScreenCardIndex);

			if(answersRight.Count > 0) {
				int idx;
				do {
					 idx = Random.Range(0, answersRight.Count);
				} while(idx == _lastRightIdx && answersRight.Count > 1);
				_lastRightIdx = idx;
				AudioClip clip = answersRight[idx];
				Utils.PlaySound(clip, 1f, 1f, GetComponent<AudioSource>());
			}
			
			MoveExamCardAnimated(ExamCardStages.ShowRightScreenCard);

			while(IsAnyScreenCardAnimationPlayed()) {
				yield return 0;
			}

			while(GetComponent<AudioSource>().isPlaying) { 
				yield return 0;
			}

			yield return new WaitForSeconds(0.3f);

			screenCards[rightScreenCardIndex].PlayNameSound(true, false);

			ShowInfoMessage(screenCards[rightScreenCardIndex].info.name, true);

			ignoreExamCardIndex = currentExamCardInfoIndex;
			currentExamCardInfoIndex++;
			isCompleted = currentExamCardInfoIndex >= examCardInfos.Count || currentExamCardInfoIndex >= MaxExamCardCount;

			float startTime = Time.realtimeSinceStartup;

			clickedScreenCardIndex = -1;
			while(screenCards[rightScreenCardIndex].IsPlaying()) {
				yield return 0;
				if(clickedScreenCardIndex >= 0) {
					screenCards[rightScreenCardIndex].StopPlayAnimalSound();
				}
			}

			for(int i = 0; i < screenCards.Length; ++i) {
				if(i != rightScreenCardIndex) {
					screenCards[i].UnLoad();
				}
			}

			yield return 0;
			
			ignoreScreenCardIndex = rightScreenCardIndex;

			if(!isCompleted) 
			{			
				for(int i = 0; i < screenCards.Length; ++i) {
					if(i != rightScreenCardIndex) {
						LoadStudyCard(i, nextRightScreenCardIndex);
						yield return 0;
					}
				}
			}

			if(clickedScreenCardIndex < 0) {
				float remainTime = 2f - (Time.realtimeSinceStartup - startTime);
				if(remainTime > 0) {
					yield return new WaitForSeconds(remainTime);
				}

				while(screenCards[rightScreenCardIndex].IsPlaying()) { yield return 0; }
			}

			ShowInfoMessage(string.Empty, false);

			MoveExamCardAnimated(ExamCardStages.HideRightScreenCard);

			while(IsAnyScreenCardAnimationPlayed()) {
				yield return 0;
			}
			screenCards[rightScreenCardIndex].UnLoad();
			yield return 0;
		} while(!isCompleted);
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Debug.Log("Screen.sleepTimeout = SleepTimeout.NeverSleep;");
		
		screenCards[rightScreenCardIndex].info = currentCardSetInfo.mainCardInfo;
		screenCards[rightScreenCardIndex].Load();
		
		MoveExamCardAnimated(ExamCardStages.ShowFinalScreenCard);
		
		while(IsAnyScreenCardAnimationPlayed()) {
			yield return 0;
		}
		
		ShowInfoMessage(screenCards[rightScreenCardIndex].info.name, true);
		
		int starCount = 1;
		if(stars) {
			if(errorCount <= 1) {
				starCount = 3;
			} else if(errorCount >= 2 && errorCount <= (currentExamCardInfoIndex * twoStarFailPercent / 100)) {
				starCount = 2;
			}
			PlayerPrefs.SetInt("stars:" + cardSetId + "-" + Language.CurrentLanguage(), starCount);
			
			stars.ShowStars(starCount, true);
#if UNITY_WINDOWS
			int testResult = (int)System.Math.Round((1f-(float)errorCount/currentExamCardInfoIndex) * 100f);
			SendMessage("OnTestResult", testResult+"%");
#endif
			yield return new WaitForSeconds(2f);
		}
		
		if(balloonGenerator) {
			bool DEBUG_NO_BALLOONS=false;
			if(!DEBUG_NO_BALLOONS) {
				SetLongTapBackButton(true);
				balloonGenerator.StartBalloonGeneration();
				while(balloonGenerator.isGeneratorWorking) {
					yield return 0;
				}
			}

			if(stars) { stars.HideStars(false); }

			SetLongTapBackButton(false);
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			Debug.Log("Screen.sleepTimeout = SleepTimeout.SystemSetting;");
			bool show_VK = false;
#if UNITY_ANDROID || UNITY_IOS
			show_VK = true;
#elif UNITY_WINDOWS
			show_VK = true;
#endif
			if(show_VK) {
				if(starCount > 1) {
					yield return new WaitForSeconds(2.5f);
					ShowInfoMessage(string.Empty, false);
					Utils.PlaySound(soundAward);
					objSocialNetwork.gameObject.SetActive(true);
				} else {
					yield return new WaitForSeconds(2f);
					Levels.SelectLevel(Levels.MainMenu);
				}		
			} else {
				yield return new WaitForSeconds(2f);
				Levels.SelectLevel(Levels.MainMenu);
			}
		}
	}//~PlayExamCards

	void ShowInfoMessage(string message, bool show) {
		if(infoLabel) {
			if(show) {
				if(capitalLetters) {
					infoLabel.text = message.ToUpper();
				} else {
					infoLabel.text = message;
				}
			}
			infoLabel.Visible = show;
		}
	}

	void OnCardClicked(GameObject go) 
	{
		if(!Utils.IsTimeoutReached(ref cardClickTime, 0.5f)) {
			return;
		}
		Transform parent = go.transform.parent;
		for(int i = 0; i < screenCards.Length; ++i) 
		{
			if(parent == screenCards[i].transform) {
				clickedScreenCardIndex = i;
				break;
			}
		}
	}

	float cardClickTime = -1f;

	void OnTestClick() {
	}

	void LateUpdate () {
		if(Utils.IsScreenResolutionChanged(ref savedScreenResolution)) 
		{
			for(int i = 0; i < screenCards.Length; i++) {
				screenCards[i].ApplyFullScreen();
				FullScreenRelativeMove fsrm = screenCards[i].GetComponent<FullScreenRelativeMove>();
				fsrm.ForceUpdatePosition();
			}
		}
	}

	void OnBackgroundClicked() {
	}

	int _lastRightIdx = -1;

	void OnBackLongClick() {
		Levels.SelectLevel(Levels.MainMenu);
	}

	void OnBackClick() {
		if(hintMessage) {
			hintMessage.ShowButtonTimeout(1.8f);
		}
	}

	void SetLongTapBackButton(bool on) {
		if(buttonBack) {
			if(on) {
				buttonBack.longClickSecs = 3f;
				buttonBack.functionName = "OnBackClick";
				buttonBack.functionNameLongClick = "OnBackLongClick";
			} else {
				buttonBack.longClickSecs = 0f;
				buttonBack.functionName = "OnBackLongClick";
			}
		} else {
			Debug.LogError("SetLongTapBackButton() buttonBack == null");
		}
	}

}
