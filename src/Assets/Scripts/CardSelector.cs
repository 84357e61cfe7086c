/*
 * Drives a horizontal strip of study cards, shown one screen at a time, and hands off to the exam,
 * slide-show or main-menu level. LoadCards reads the card set named in Params. The _LoadCards
 * coroutine then fills uiGrid with one StudyCard per card available for the current language, plus
 * a trailing exam card for non-demo sets. Each LateUpdate turns the draggable camera's x position
 * into a card index and centre factor, which LoadUnloadImages uses to keep a small window of
 * images loaded, show labels and buttons, and play the centred card. Press, the arrow clicks and
 * SelectCard move the selection by pointing the camera's bounds at the chosen card, and the exam
 * and slide-show handlers set flags that freeze the camera while their coroutines finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CardSelector : MonoBehaviour
{

    /// <summary>
    /// Chooses the call SelectCard makes to ConstrainToBounds: None passes true and Spring passes
    /// false, while the three speed variants also pass a speed vector and a time value.
    /// </summary>
    [System.Serializable]
    public enum SelectionEffect : int { None, Spring, SpringSpeedLimited, SpringSpeedIncreased, SpringSpeedIncreasedFromZero }

    /// <summary>
    /// Passed to CheckIdle for the stopped-camera load pass; with 0 the counter resets to 0 and
    /// CheckIdle returns true on every call, so that pass may run every frame.
    /// </summary>
    public const int IDLE_FRAME_COUNT = 0;
    public UIGrid uiGrid;
    public StudyCard studyCardPrefub;
    public List<StudyCard> studyCards;
    /// <summary>
    /// Card the camera is bound to; null before the first SelectCard, after ClearGrid or after an
    /// out-of-range index.
    /// </summary>
    public StudyCard selectedCard = null;
    /// <summary>
    /// Buttons and labels toggled by the methods below; Awake only logs an error if some of them
    /// are missing.
    /// </summary>
    public MyButton buttonNext, buttonPrev, buttonExam, buttonSlideShowSmall, buttonSlideShowConfirm,
                    buttonQuestion, buttonCloseAd, buttonPurchase, buttonCopyright, labelCopyrightInfo, hintMessageLongClick;
    public MyLabel infoLabelBottom;
    public MyLabel infoLabelCenter;
    /// <summary>
    /// Size of the image load window around the current card; LoadUnloadImages shows how these two
    /// values shape the window at either end of the strip.
    /// </summary>
    public int cachedForwardCardNumber = 2;
    public int cachedBackwardCardNumber = 2;
    /// <summary>
    /// Minimum absolute x momentum at release for Press to step to the neighbouring card instead of
    /// letting the camera settle and snap.
    /// </summary>
    public float selectNextMomentum = 50;
    public SelectionEffect selectNextEffect = SelectionEffect.SpringSpeedLimited;
    public float increaseSpeedTimeSecs = 1.0f;
    public float infoShowDelay = 0.8f;
    public float infoHideDelay = 0.2f;
    /// <summary>
    /// One-shot flag: LateUpdate clears it and calls ConstrainToBounds(false), so this runs on the
    /// first frame and again whenever the flag is set.
    /// </summary>
    public bool realignCardsNow = true;
    public bool testCallNow = false;

    MyDraggableCamera dc;
    bool isCardDragged = false;
    Transform trans;
    /// <summary>
    /// Last card index seen by LoadUnloadImages; starting at -1 makes the first index count as a
    /// forward move.
    /// </summary>
    int savedCvci = -1;
    /// <summary>
    /// Direction of the last index change; it decides which side of the load window gets more
    /// cards.
    /// </summary>
    bool forward = true;
    /// <summary>
    /// Card whose name sound PlayStudyCard last started; when it equals selectedCard, the centred
    /// card counts as already played.
    /// </summary>
    StudyCard lastPlayedCard;
    CardSetInfo currentCardSetInfo = null;
    /// <summary>
    /// Set when the exam or slide-show transition starts; while either flag is true, LateUpdate
    /// disables the camera and does nothing else.
    /// </summary>
    bool buttonExamClicked = false;
    bool buttonSlideShowClicked;
    /// <summary>
    /// Handed by reference to Utils.IsScreenResolutionChanged every 31st LateUpdate.
    /// </summary>
    Vector2 savedResolution = new Vector2(-1, -1);
    bool capitalLetters;
    /// <summary>
    /// Label that ShowStudyCardMessage last made visible, so switching between demo and ordinary
    /// cards hides the other label.
    /// </summary>
    MyLabel _label = null;

    void Awake()
    {
        trans = transform;
        dc = GetComponent<MyDraggableCamera>();
        if (!dc)
        {
            throw new UnassignedReferenceException("UIDraggableCamera must be attached");
        }
        if (!buttonNext || !buttonPrev || !buttonExam || !buttonQuestion || !buttonPurchase || !labelCopyrightInfo ||
            !buttonCloseAd || !buttonSlideShowConfirm || !buttonSlideShowSmall)
        {
            Debug.LogError("Buttons must be attached!");

        }
        else
        {
            labelCopyrightInfo.ButtonVisible = false;
        }
        if (hintMessageLongClick)
        {
            hintMessageLongClick.HideInstant();
        }
        VkApi.GoImmersiveMode(true);
        LoadCards();
    }

    public void ReinitFullScreen()
    {
        StartCoroutine(_ReinitFullScreen());
    }

    /// <summary>
    /// Makes each grid cell exactly one screen in UI units: for a 1920x1080 screen and a pixel
    /// adjustment of 0.5, a cell is 960x540. The grid is repositioned a frame after the cards
    /// resize, and the camera is forced into bounds a frame after that.
    /// </summary>
    IEnumerator _ReinitFullScreen()
    {
        float k = UIRoot.GetPixelSizeAdjustment(gameObject);
        uiGrid.cellWidth = Screen.width * k;
        uiGrid.cellHeight = Screen.height * k;
        var grid = uiGrid.transform;
        var cards = grid.GetComponentsInChildren<StudyCard>();
        for (int i = 0; i < cards.Length; ++i)
        {
            cards[i].ApplyFullScreen();
        }
        yield return null;
        uiGrid.Reposition();
        yield return null;
        dc.ConstrainToBoundsForce(true);
    }

    /// <summary>
    /// Destroys grid children from the last index down, and drops the selection and the card list
    /// so nothing refers to the destroyed cards.
    /// </summary>
    void ClearGrid()
    {
        selectedCard = null;
        studyCards.Clear();
        for (int i = uiGrid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(uiGrid.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Rebuilds the strip for a card set: filters cards by the current language, optionally
    /// shuffles them, then creates one StudyCard for each. Demo cards load their images at once,
    /// but ordinary cards load only the one at autoScrollIdx, which is matched against the position
    /// in the filtered and possibly shuffled list. The selection is made with SelectionEffect.None
    /// a frame after ReinitFullScreen starts; an autoScrollIdx outside the list clears the
    /// selection instead.
    /// </summary>
    IEnumerator _LoadCards(CardSetInfo cardSetInfo)
    {
        buttonExamClicked = false;
        buttonSlideShowClicked = false;
        ClearGrid();
        List<StudyCardInfo> csList = new List<StudyCardInfo>();
        for (int i = 0; i < cardSetInfo.cardSet.Length; ++i)
        {
            if (cardSetInfo.cardSet[i].IsCardAvailableForCurrentLanguage)
            {
                csList.Add(cardSetInfo.cardSet[i]);
            }
        }
        // Shuffling is on when the stored RandomCardOrder is above 0, and it is never applied to
        // demo sets.
        bool randomCardOrder = PlayerPrefs.GetInt("RandomCardOrder", 0) > 0;
        if (randomCardOrder && !cardSetInfo.isDemoCardset)
        {
            Utils.Shuffle(csList);

            Debug.Log("****** MIXED CARDS ******");
            for (int i = 0; i < csList.Count; ++i)
            {
                Debug.Log("" + i + ": " + csList[i].resName);
            }
        }
        for (int i = 0; i < csList.Count; ++i)
        {
            if (csList[i].demoCardInfo.isDemoCard)
            {
                CreateStudyCard(csList[i].demoCardInfo.demoResourcePath, csList[i], true);
            }
            else
            {
                CreateStudyCard(cardSetInfo.resourcePath, csList[i], i == cardSetInfo.autoScrollIdx);
            }
        }
        // Non-demo sets end with the set's main card, flagged as the exam card and not loaded
        // here.
        if (!cardSetInfo.isDemoCardset)
        {
            CreateStudyCard(cardSetInfo.resourcePath, cardSetInfo.mainCardInfo, false, true);
        }
        ReinitFullScreen();
        yield return 0;
        SelectCard(cardSetInfo.autoScrollIdx, SelectionEffect.None);
    }

    /// <summary>
    /// Reads display options and the card set, sets button visibility for demo or ordinary sets,
    /// then starts _LoadCards. For a demo set whose auto-start app is installed, it launches that
    /// app, clears CameraPosX and returns to the main menu without building any cards.
    /// </summary>
    public void LoadCards()
    {
        // CapitalLetters defaults to 1, so names are upper-cased unless the stored value is 0 or
        // less.
        capitalLetters = PlayerPrefs.GetInt("CapitalLetters", 1) > 0;
        string cardSetName = Params.Get<string>("CardSet");
        currentCardSetInfo = new CardSetInfo(cardSetName);
        if (currentCardSetInfo.isDemoCardset)
        {
            buttonQuestion.HideInstant();
            buttonSlideShowSmall.HideInstant();
            // In demo sets the close-ad button is shown only in the full version.
            if (AppInfo.CurrentAppInfo.isFullVersion)
            {
                buttonCloseAd.ButtonVisible = true;
            }
            else
            {
                buttonCloseAd.HideInstant();
            }
            if (currentCardSetInfo.autoStartAppId != AppInfo.ID.NOT_DEFINED
                && AppInfo.Get(currentCardSetInfo.autoStartAppId).isAppInstalled)
            {
                AppInfo.Get(currentCardSetInfo.autoStartAppId).StartAppIfInstalled();
                Params.Delete("CameraPosX");
                Levels.SelectLevel(Levels.MainMenu);
                return;
            }
        }
        else
        {
            buttonQuestion.ButtonVisible = true;
            buttonSlideShowSmall.ButtonVisible = true;
            buttonCloseAd.HideInstant();
        }
        GA.LogScreen("Play:" + currentCardSetInfo.name);
        StartCoroutine(_LoadCards(currentCardSetInfo));
        HideInfoMessagesInstant();
    }

    /// <summary>
    /// Demo cards use the centre label plus a purchase button reading OPEN or DOWNLOAD; ordinary
    /// cards show their name in the bottom label and hide the purchase button. It is called on each
    /// LoadUnloadImages pass while the card is near centre, so it rewrites the same text
    /// repeatedly.
    /// </summary>
    void ShowStudyCardMessage(StudyCard card)
    {
        MyLabel lab = card.IsDemoCard ? infoLabelCenter : infoLabelBottom;
        if (_label && _label != lab)
        {
            _label.Visible = false;
        }
        _label = lab;
        if (card.IsDemoCard)
        {
            lab.text = card.info.demoCardInfo.GetDemoMessage(card.info.name);
            if (card.info.demoCardInfo.demoAppInfo.isAppInstalled)
            {
                buttonPurchase.text = Language.Get("OPEN");
                buttonPurchase.instantLongClickEvent = true;
            }
            else
            {
                buttonPurchase.text = Language.Get("DOWNLOAD");
                // A long click fires instantly when the demo app is installed or on the Windows
                // player, and not otherwise.
                if (Application.platform != RuntimePlatform.WindowsPlayer)
                {
                    buttonPurchase.instantLongClickEvent = false;
                }
                else
                {
                    buttonPurchase.instantLongClickEvent = true;
                }
            }
            buttonPurchase.ButtonVisible = true;
        }
        else
        {
            if (capitalLetters)
            {
                lab.text = card.info.name.ToUpper();
            }
            else
            {
                lab.text = card.info.name;
            }
            buttonPurchase.ButtonVisible = false;
        }
        lab.Visible = true;

        bool hasCopyRight = false;
        switch (card.info.imageCopyright.license)
        {
            case null:
            case "":
                hasCopyRight = false;
                break;
            default:
                hasCopyRight = !card.info.imageCopyright.license.StartsWith("CC0");
                break;
        };
        buttonCopyright.ButtonVisible = hasCopyRight;
        if (!hasCopyRight) labelCopyrightInfo.ButtonVisible = false;
    }

    /// <summary>
    /// Called on each pass while the view is off centre; the Instant variant below is used once
    /// when a set loads.
    /// </summary>
    void HideInfoMessages()
    {
        if (infoLabelCenter) infoLabelCenter.Visible = false;
        if (infoLabelBottom) infoLabelBottom.Visible = false;
        buttonCopyright.ButtonVisible = false;
        labelCopyrightInfo.ButtonVisible = false;
        buttonPurchase.ButtonVisible = false;
        hintMessageLongClick.ButtonVisible = false;
    }

    void HideInfoMessagesInstant()
    {
        if (infoLabelCenter) infoLabelCenter.HideInstant();
        if (infoLabelBottom) infoLabelBottom.HideInstant();
        buttonCopyright.HideInstant();
        labelCopyrightInfo.HideInstant();
        buttonPurchase.HideInstant();
        hintMessageLongClick.HideInstant();
    }

    public StudyCard CreateStudyCard(string resPath, StudyCardInfo info, bool loadNow)
    {
        return CreateStudyCard(resPath, info, loadNow, false);
    }

    /// <summary>
    /// Appends a card to both the grid and studyCards, naming it with the child index padded to
    /// three digits, so 7 gives "007 path/res". card.index is the card's position in studyCards,
    /// which SelectNext steps through; the x position set here holds until uiGrid.Reposition lays
    /// the grid out.
    /// </summary>
    public StudyCard CreateStudyCard(string resPath, StudyCardInfo info, bool loadNow, bool isExamCard)
    {
        StudyCard card = Instantiate(studyCardPrefub);
        if (card)
        {
            int newChildIndex = uiGrid.transform.childCount;
            card.name = string.Format("{0:d3} {1}/{2}", newChildIndex, resPath, info.resName);
            Debug.Log("Create:" + card.name);
            card.resourcePath = resPath;
            card.info = info;
            Transform obj = card.gameObject.transform;
            obj.parent = uiGrid.transform;
            obj.localScale = new Vector3(1, 1, 1);
            obj.transform.localPosition = new Vector3(newChildIndex, 0, 0);
            card.index = studyCards.Count;
            card.isExamCard = isExamCard;
            studyCards.Add(card);
            card.ApplyFullScreen();
            if (loadNow)
            {
                card.Load();
            }
        }
        return card;
    }

    /// <summary>
    /// Frame-skipping counter: returns true and resets the counter to idleFrameCount when it is at
    /// or below 0, otherwise counts down. Starting at 0 with 30, it returns true on the first call
    /// and then on every 31st; with 0 it returns true on every call.
    /// </summary>
    bool CheckIdle(ref int idleVar, int idleFrameCount)
    {
        if (idleVar-- <= 0)
        {
            idleVar = idleFrameCount;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unloads every loaded card outside [idxLeft, idxRight] and reports whether any card was
    /// unloaded.
    /// </summary>
    bool CleanupUnused(int idxLeft, int idxRight)
    {
        bool unloaded = false;
        for (int i = 0; i < studyCards.Count; i++)
        {
            if (i < idxLeft || i > idxRight)
            {
                if (studyCards[i].isLoaded) // unload images if lists are out of view 
                {
                    studyCards[i].UnLoad();
                    unloaded = true;
                }
            }
        }
        return unloaded;
    }

    int idleLoadCardsCounter = 0;
    /// <summary>
    /// Per-frame view logic for the card under the camera: loads images near the view and unloads
    /// those outside a window, shows the card's label and plays it when centred, and sets the arrow
    /// and exam buttons. cvcf is the centre factor times 100, so 0 is exactly centred and ±100 is
    /// half a cell away.
    /// </summary>
    void LoadUnloadImages(int cvci)
    {
        int cvcf = Mathf.RoundToInt(GetCurrentViewCenterFactor(trans.localPosition) * 100);
        if (cvci != savedCvci)
        {
            forward = cvci > savedCvci;
            savedCvci = cvci;
            Debug.Log("forward=" + forward);
        }

        bool imagesLoaded = false, imagesUnloaded = false;

        // At most one card loads in this step: the viewed card when exactly centred, otherwise the
        // neighbour on the side the camera is offset towards.
        if (cvcf == 0 && !studyCards[cvci].isLoaded)
        {
            imagesLoaded = imagesLoaded || studyCards[cvci].Load();
        }
        else if (cvcf >= 0 && cvci < studyCards.Count - 1 && !studyCards[cvci + 1].isLoaded)
        {
            imagesLoaded = imagesLoaded || studyCards[cvci + 1].Load();
        }
        else if (cvcf < 0 && cvci > 0 && !studyCards[cvci - 1].isLoaded)
        {
            imagesLoaded = imagesLoaded || studyCards[cvci - 1].Load();
        }
        // Window of cards kept loaded, wider ahead of the movement. With 10 cards and both cache
        // counts at 2, moving forward at index 4 gives [2,6], and at index 8 the top clamps to 9
        // and the window shifts to [6,9]. Moving back at index 1 gives [0,3].
        int maxLoadIdx, minLoadIdx;
        if (forward)
        {
            maxLoadIdx = Mathf.Min(cvci + cachedForwardCardNumber, studyCards.Count - 1);
            if (maxLoadIdx == studyCards.Count - 1)
            {
                minLoadIdx = Mathf.Max(maxLoadIdx - cachedForwardCardNumber - 1, 0);
            }
            else
            {
                minLoadIdx = Mathf.Max(cvci - cachedBackwardCardNumber, 0);
            }
        }
        else
        {
            minLoadIdx = Mathf.Max(cvci - cachedForwardCardNumber, 0);
            if (minLoadIdx == 0)
            {
                maxLoadIdx = Mathf.Min(cachedForwardCardNumber + 1, studyCards.Count - 1);
            }
            else
            {
                maxLoadIdx = Mathf.Min(cvci + cachedBackwardCardNumber, studyCards.Count - 1);
            }
        }
        if (imagesLoaded) imagesUnloaded = imagesUnloaded || CleanupUnused(minLoadIdx, maxLoadIdx);
        // если не загрузили и камера остановилась, загружаем и выгружаем
        if (cvcf == 0 && !imagesLoaded && CheckIdle(ref idleLoadCardsCounter, IDLE_FRAME_COUNT))
        {
            // Only when the camera has almost stopped does it unload outside the window and load
            // the next missing card, searching ahead of the current card first and then behind it,
            // one card per pass.
            if (Mathf.Abs(dc.currentSpeed.magnitude) < 1f)
            {
                imagesUnloaded = imagesUnloaded || CleanupUnused(minLoadIdx, maxLoadIdx);
                if (!imagesLoaded)
                {
                    for (int i = cvci + 1; i <= maxLoadIdx; i++)
                    {
                        if (!studyCards[i].isLoaded)
                        {
                            imagesLoaded = studyCards[i].Load();
                            break;
                        }
                    }
                    if (!imagesLoaded)
                    {
                        for (int i = cvci - 1; i >= minLoadIdx; i--)
                        {
                            if (!studyCards[i].isLoaded)
                            {
                                imagesLoaded = studyCards[i].Load();
                                break;
                            }
                        }
                    }
                }
                if (imagesLoaded) imagesUnloaded = CleanupUnused(minLoadIdx, maxLoadIdx);
            }
        }

        // Becomes true once the selected card has been played, which stops it replaying and lets
        // the arrow buttons appear.
        bool isSelectedCenteredCard = (selectedCard && lastPlayedCard == selectedCard);
        bool isLastPlayedCardPlaying = lastPlayedCard && lastPlayedCard.IsPlaying();
        bool isImageCenteredAndCovered = true;
        // Within 5 on the ±100 scale, that is 2.5% of a cell width, the card counts as centred.
        if (Mathf.Abs(cvcf) < 5)
        {
            string cardNameToShow = studyCards[cvci].info.name;
            if (studyCards[cvci].IsDemoCard)
            {
                cardNameToShow = studyCards[cvci].info.demoCardInfo.GetDemoMessage(cardNameToShow);
            }
            ShowStudyCardMessage(studyCards[cvci]);
            // _playCardIdleVar starts at 20, so the first card plays after 21 centred passes;
            // later cards wait up to 6 passes because the counter resets to 5.
            if (!isSelectedCenteredCard && CheckIdle(ref _playCardIdleVar, 5))
            {
                if (isImageCenteredAndCovered)
                {
                    PlayStudyCard();
                }
                else if (lastPlayedCard != selectedCard && lastPlayedCard != null)
                {
                    lastPlayedCard.StopPlayAnimalSound();
                    lastPlayedCard = selectedCard;
                }
            }
        }
        else
        {
            HideInfoMessages();
        }

        // Inner cards show both arrows only when both neighbours are loaded, the view is within 10
        // (5% of a cell), the played card is the selected one and its sound has stopped. At the
        // ends, each arrow also needs its own neighbour.
        if (cvci > 0 && cvci + 1 < studyCards.Count)
        {
            bool b = studyCards[cvci - 1].isLoaded && studyCards[cvci + 1].isLoaded && Mathf.Abs(cvcf) < 10 && (isSelectedCenteredCard || !isImageCenteredAndCovered) && !isLastPlayedCardPlaying;
            buttonPrev.ButtonVisible = b;
            buttonNext.ButtonVisible = b;
        }
        else
        {
            bool b = Mathf.Abs(cvcf) < 10 && (isSelectedCenteredCard || !isImageCenteredAndCovered) && !isLastPlayedCardPlaying;
            buttonPrev.ButtonVisible = b && (cvci > 0 && studyCards[cvci - 1].isLoaded);
            if (cvci + 1 < studyCards.Count)
            {
                buttonNext.ButtonVisible = b && studyCards[cvci + 1].isLoaded;
            }
        }

        // Exam-card controls swap in within 10 of centre and swap back only beyond 25, so between
        // the two thresholds they keep their last state.
        if (studyCards[cvci].isExamCard && Mathf.Abs(cvcf) < 10)
        {
            buttonExam.ButtonVisible = true;
            buttonQuestion.ButtonVisible = false;
            buttonSlideShowSmall.ButtonVisible = false;
            PlayButtonExamSound();
        }
        else if (Mathf.Abs(cvcf) > 25)
        {
            buttonExam.ButtonVisible = false;
            buttonSlideShowConfirm.ButtonVisible = false;
            buttonQuestion.ButtonVisible = !currentCardSetInfo.isDemoCardset;
            buttonSlideShowSmall.ButtonVisible = !currentCardSetInfo.isDemoCardset;
        }
    }

    /// <summary>
    /// While a transition flag is set, the camera is disabled and nothing else runs. Otherwise it
    /// re-enables the camera, updates images and buttons unless the selected card is animating,
    /// snaps to the viewed card after a slow release once speed drops below 10, and checks the
    /// screen resolution every 31st frame.
    /// </summary>
    void LateUpdate()
    {
        if (buttonExamClicked || buttonSlideShowClicked)
        {
            dc.enabled = false;
            return;
        }
        int cvci = GetCurrentViewCardIndex(trans.localPosition);
        if (selectedCard && selectedCard.IsPlaying())
        {
            buttonPrev.ButtonVisible = false;
            buttonNext.ButtonVisible = false;
        }
        dc.enabled = true;
        if (selectedCard && !selectedCard.IsAnimationPlaying())
        {
            LoadUnloadImages(cvci);
        }
        if (isCardDragged)
        {
            if (Mathf.Abs(dc.currentSpeed.magnitude) < 10)
            {
                SelectCard(cvci, SelectionEffect.Spring);
            }
        }
        if (realignCardsNow)
        {
            realignCardsNow = false;
            dc.ConstrainToBounds(false);
        }
        if (testCallNow)
        {
            testCallNow = false;
        }
        if (CheckIdle(ref idleReinitFullScreenCounter, 30) && Utils.IsScreenResolutionChanged(ref savedResolution))
        {
            ReinitFullScreen();
        }
    }
    void Update()
    {
        if (Time.frameCount % 20 == 0)
        {
        }
    }

/// <summary>
/// возвращает индекс карточки, на которую смотрим (хотя бы частично)
/// </summary>
    public int GetCurrentViewCardIndex(Vector3 cameraPosition)
    {
        // With cellWidth 1000, x = 1400 gives (1400 + 500) / 1000 = 1.9, truncated to 1, and x =
        // 600 also gives 1; the value is clamped to the card range first.
        int cvci = (int)Mathf.Clamp((cameraPosition.x + (uiGrid.cellWidth / 2)) / uiGrid.cellWidth, 0, studyCards.Count - 1);
        return cvci;
    }
/// <summary>
/// возвращает очень грубую меру центральности смотрения камеры относительно карточки, на которую смотрим частично (от -1 до 1 относительно ширины экрана)
/// </summary>
    public float GetCurrentViewCenterFactor(Vector3 cameraPosition)
    {
        int cvci = GetCurrentViewCardIndex(cameraPosition);
        // For x = 1400 at index 1, (1400 − 1000) × 2 / 1000 = 0.8, and for x = 600 it is −0.8, so
        // the sign tells which side of the card centre the camera is on.
        float cvcf = (Mathf.Round(cameraPosition.x) - cvci * uiGrid.cellWidth) * 2 / uiGrid.cellWidth;
        return cvcf;
    }

    /// <summary>
    /// Points the camera's bounds at the chosen card, clears momentum and ends any pending drag
    /// snap. Selecting the card already selected does nothing; an out-of-range index clears the
    /// selection and bounds the camera to the whole grid.
    /// </summary>
    public void SelectCard(int index, SelectionEffect selectionEffect)
    {
        isCardDragged = false;
        if (index >= 0 && index < studyCards.Count)
        {
            if (selectedCard != studyCards[index])
            {
                selectedCard = studyCards[index];
                if (selectedCard != null)
                {
                    dc.rootForBounds = selectedCard.transform;
                }
                else
                {
                    dc.rootForBounds = uiGrid.transform;
                }
                dc.currentMomentum = Vector2.zero;
                if (selectionEffect == SelectionEffect.SpringSpeedLimited)
                {
                    dc.ConstrainToBounds(false, dc.currentSpeed * 1.1f, 0f);
                }
                else if (selectionEffect == SelectionEffect.SpringSpeedIncreased)
                {
                    dc.ConstrainToBounds(false, dc.currentSpeed, increaseSpeedTimeSecs);
                }
                else if (selectionEffect == SelectionEffect.SpringSpeedIncreasedFromZero)
                {
                    dc.ConstrainToBounds(false, new Vector2(0.1f, 0), increaseSpeedTimeSecs);
                }
                else
                {
                    dc.ConstrainToBounds(selectionEffect == SelectionEffect.None);
                }
            }
        }
        else
        {
            selectedCard = null;
            dc.rootForBounds = uiGrid.transform;
            dc.ConstrainToBounds(selectionEffect == SelectionEffect.None);
        }
    }

    /// <summary>
    /// Steps one card left or right, clamped to the list; at either end the clamp returns the
    /// current card, so SelectCard changes nothing. With no selection, it selects index 0.
    /// </summary>
    public void SelectNext(bool forwardDirection, SelectionEffect selectionEffect)
    {
        if(selectedCard == null)
        {
            SelectCard(0, selectionEffect);
        }
        else
        {
            int newIndex = selectedCard.index + (forwardDirection ? 1 : -1);
            if (selectedCard.index != newIndex)
            {
                SelectCard(Mathf.Clamp(newIndex, 0, studyCards.Count - 1), selectionEffect);
            }
        }
    }

    /// <summary>
    /// On release, a fast flick steps to the neighbour in the momentum's direction using
    /// selectNextEffect. A slower release sets isCardDragged, so LateUpdate snaps to whatever card
    /// is in view once the camera slows.
    /// </summary>
    public void Press(bool isPressed)
    {
        if (!isPressed)
        {
            if (Mathf.Abs(dc.currentMomentum.x) > selectNextMomentum)
            {
                SelectNext(dc.currentMomentum.x > 0, selectNextEffect);
            }
            else
            {
                isCardDragged = true;
            }
        }
    }

    /// <summary>
    /// Stops the previous card's sound if another card was played, records the selected card as
    /// played and plays its name sound; exam cards are recorded but stay silent. selectedCard must
    /// not be null here.
    /// </summary>
    void PlayStudyCard()
    {
        if (lastPlayedCard != selectedCard && lastPlayedCard != null)
        {
            lastPlayedCard.StopPlayAnimalSound();
        }
        lastPlayedCard = selectedCard;
        dc.ConstrainToBoundsForce(false);
        if (!selectedCard.isExamCard)
        {
            selectedCard.PlayNameSound(true, true);
        }
    }

    /// <summary>
    /// Plays the exam question sound once per selected card, loading it from the current language's
    /// folder.
    /// </summary>
    StudyCard lastCardSoundPlayed;
    void PlayButtonExamSound()
    {
        if (lastCardSoundPlayed != selectedCard)
        {
            lastCardSoundPlayed = selectedCard;
            AudioClip examButtonClip = Resources.Load("Common/" + Language.CurrentLanguage() + "/Sounds/examQuestion") as AudioClip;
            Utils.PlaySound(examButtonClip);
        }
    }

    void OnShowCopyrightInfoClick()
    {
        UILabel lab = labelCopyrightInfo.background.GetComponent<UILabel>();
        if (lab && selectedCard)
        {
            lab.text = selectedCard.info.imageCopyright.ToString();
            labelCopyrightInfo.ShowButtonTimeout(5f);
        }
    }

    void OnCopyrightInfoClick()
    {
        if (selectedCard != null && selectedCard.info.imageCopyright != null)
        {
            GA.OpenURL(selectedCard.info.imageCopyright.url, "CardSelector.OnCopyrightInfoClick");
        }
    }

    /// <summary>
    /// The exam button and the slide-show confirm button hide each other; this one shows the exam
    /// button for 5 seconds.
    /// </summary>
    void OnShowExamButton()
    {
        buttonExamClicked = false;
        buttonExam.ShowButtonTimeout(5f);
        buttonSlideShowConfirm.HideInstant();
        PlayButtonExamSound();
    }

    /// <summary>
    /// Shows the slide-show confirm button for 3 seconds and hides the exam button.
    /// </summary>
    void OnSlideShowButtonClick()
    {
        buttonExamClicked = false;
        buttonExam.HideInstant();
        buttonSlideShowConfirm.ShowButtonTimeout(3f);
    }

    /// <summary>
    /// Uses a ×1000 scale, so a tap plays the card only when the view is within 10/1000 of centre
    /// (0.5% of a cell) and the card is not already playing.
    /// </summary>
    void OnClick()
    {
        int cvcf = Mathf.RoundToInt(GetCurrentViewCenterFactor(trans.localPosition) * 1000);
        // Clicked on studyCard
        if (Mathf.Abs(cvcf) < 10)
        {
            if (selectedCard && !selectedCard.IsPlaying())
            {
                PlayStudyCard();
            }
        }
    }

    /// <summary>
    /// Pins FullScreenRelativeMove's zero point at the card's current position, waits a frame, then
    /// plays the hide animation and waits for it to end before loading the exam level. selectedCard
    /// must be set.
    /// </summary>
    IEnumerator _OnButtonExamClick()
    {
        FullScreenRelativeMove frm = selectedCard.GetComponent<FullScreenRelativeMove>();
        if (!frm)
        {
            frm = selectedCard.gameObject.AddComponent<FullScreenRelativeMove>();
        }
        frm.zeroPoint = selectedCard.transform.localPosition;
        yield return 0;
        selectedCard.PlayAnimation("StudyCardHide", true);
        while (selectedCard.GetComponent<Animation>().isPlaying)
        {
            yield return 0;
        }
        Levels.SelectLevel(Levels.Exam);
    }

    /// <summary>
    /// Setting buttonExamClicked first makes LateUpdate disable the camera while the coroutine
    /// runs.
    /// </summary>
    void OnButtonExamClick()
    {
        buttonExamClicked = true;
        buttonExam.ButtonVisible = false;
        StartCoroutine(_OnButtonExamClick());
    }

    void OnButtonSlideShowStart()
    {
        buttonSlideShowClicked = true;
        buttonSlideShowConfirm.ButtonVisible = false;
        StartCoroutine(_StartSlideShow());
    }

    /// <summary>
    /// Hides the small buttons, waits 0.2 seconds, stops the card's sound and waits at least one
    /// frame until it stops playing. It then stores the card's resName for the slide show, or an
    /// empty string when nothing is selected.
    /// </summary>
    IEnumerator _StartSlideShow()
    {
        buttonQuestion.ButtonVisible = false;
        buttonSlideShowSmall.ButtonVisible = false;
        yield return new WaitForSeconds(0.2f);
        if (selectedCard)
        {
            selectedCard.StopPlayAnimalSound();
        }
        do
        {
            yield return 0;
        } while (selectedCard && selectedCard.IsPlaying());
        if (selectedCard)
        {
            Params.Put("CurrentResName", selectedCard.info.resName);
        }
        else
        {
            Params.Put("CurrentResName", string.Empty);
        }
        Levels.SelectLevel(Levels.SlideShow);
    }

    void OnShowLongPressHintClick()
    {
        if (hintMessageLongClick)
        {
            hintMessageLongClick.ShowButtonTimeout(3f);
        }
    }

    /// <summary>
    /// Acts only in demo sets with a selection. An installed app, or any app on the Windows player,
    /// is started and the main menu loaded. Otherwise the download URL opens, tagged
    /// OnButtonPurchaseClick when the demo app is this app's full version and OnAdButton when it is
    /// not.
    /// </summary>
    void OnButtonPurchaseClick()
    {
        if (currentCardSetInfo.isDemoCardset && selectedCard)
        {
            if (selectedCard.info.demoCardInfo.demoAppInfo.isAppInstalled || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                selectedCard.info.demoCardInfo.demoAppInfo.StartAppIfInstalled();
                Levels.SelectLevel(Levels.MainMenu);
            }
            else
            {
                string googleAnalyticsName = "CardSelector.OnAdButton";
                if (AppInfo.CurrentAppInfo.fullVersionAppInfo != null
                    && AppInfo.CurrentAppInfo.fullVersionAppInfo.bundleId == selectedCard.info.demoCardInfo.demoAppInfo.bundleId)
                {
                    googleAnalyticsName = "CardSelector.OnButtonPurchaseClick";
                }
                GA.OpenURL(selectedCard.info.demoCardInfo.demoAppInfo.appDownloadURL, googleAnalyticsName);
            }
        }
    }

    void OnPress(bool isPressed)
    {
    }

    /// <summary>
    /// Both arrow buttons step with SpringSpeedIncreasedFromZero.
    /// </summary>
    void OnSelectNextClick()
    {
        SelectNext(true, SelectionEffect.SpringSpeedIncreasedFromZero);
    }

    void OnSelectPrevClick()
    {
        SelectNext(false, SelectionEffect.SpringSpeedIncreasedFromZero);
    }

    /// <summary>
    /// Countdown for playing a newly centred card, fed to CheckIdle; idleReinitFullScreenCounter
    /// starts at 0, so the first resolution check runs on the first LateUpdate.
    /// </summary>
    int _playCardIdleVar = 20;
    int idleReinitFullScreenCounter = 0;

    /// <summary>
    /// Disables ads for this set, passing the selected card, then returns to the main menu.
    /// </summary>
    void OnButtonCloseAdPressed()
    {
        if (currentCardSetInfo != null)
        {
            AdControl.DisableAdForCardset(currentCardSetInfo, selectedCard);
        }
        Levels.SelectLevel(Levels.MainMenu);
    }
}
