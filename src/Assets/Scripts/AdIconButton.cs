/*
 * Icon button that shows another card set's icon and opens the study-cards level for that set.
 * Display loads the icon from Resources under AdButtons, stores the id and activates the object
 * after displayDelay. A press plays the animation and click sound, then after loadLevelDelay
 * passes the card set id and camera x through Params and switches level.
 */
using UnityEngine;

public class AdIconButton : MonoBehaviour
{
    public AudioClip clickSound;
    public string cardSetId;

    public float displayDelay = 1.0f;
    public float loadLevelDelay = 0.6f;

    Animator m_animator;

    void Start()
    {
        // Hidden from the start until Display activates it.
        gameObject.SetActive(false);
        m_animator = GetComponent<Animator>();
    }

    public void Display(string cardSetId, CardSetInfo cardSetInfo)
    {
        Debug.LogFormat("AdIconButton.Display({0})", cardSetId);
        this.cardSetId = cardSetId;

        string resourcePath = "AdButtons/" + cardSetInfo.resourcePath;

        Texture2D iconTexture = (Texture2D)Resources.Load(resourcePath);
        if (iconTexture)
        {
            UITexture texture = GetComponentInChildren<UITexture>(true); // the button is inactive until _Display
            texture.material = null;
            texture.mainTexture = iconTexture;
            texture.MarkAsChanged();
        }
        else
        {
            // The id is still stored and the button still appears, but with its previous texture.
            Debug.LogError("Icon not found! " + resourcePath);
        }

        Invoke("_Display", displayDelay);
    }

    void _Display()
    {
        gameObject.SetActive(true);
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            if (m_animator) 
                m_animator.SetTrigger("Pressed");

            // The delay lets the press animation and click sound play before the level changes.
            Invoke("LoadLevelNow", loadLevelDelay);

            Utils.PlayClip(clickSound);
        }
    }

    void LoadLevelNow()
    {
        Params.Put("CardSet", cardSetId);

        MyDragCamera myDragCamera = FindObjectOfType(typeof(MyDragCamera)) as MyDragCamera;
		// The camera position is saved only when the drag camera, its target and its Camera
		// component all exist.
		if (myDragCamera && myDragCamera.draggableCamera && myDragCamera.draggableCamera.GetComponent<Camera>())
		{
			Params.Put("CameraPosX", myDragCamera.draggableCamera.GetComponent<Camera>().transform.localPosition.x);
		}

        Levels.SelectLevel(Levels.StudyCards);
    }

}
