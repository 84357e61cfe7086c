/*
 * Alternates two ad slots across scene loads so only one shows at a time. This applies only when
 * neither advertised app is installed and AppInfo.IsAmazonBuild is false. The static hideFirst
 * flips on every Start: one load hides the second slot and anchors the filler to the first, the
 * next load hides the first.
 */
using UnityEngine;

public class ShowOneAdOnly : MonoBehaviour
{
    public UITexture Ad1_Image; // first AD
    public AppInfo.ID Ad1_AppId;

    public UITexture Ad2_Image; // second AD
    public AppInfo.ID Ad2_AppId;
    
    public bool enableOneAdOnly = true;

    public UIAnchor filmFillerRight;

    static bool hideFirst = false;

    void Start()
    {
		if (AppInfo.IsAmazonBuild)
		{
			enableOneAdOnly = false;
		}
		
		if (enableOneAdOnly)
        {
            var ad1_AppInfo = AppInfo.Get(Ad1_AppId);
            var ad2_AppInfo = AppInfo.Get(Ad2_AppId);

            enableOneAdOnly = !ad1_AppInfo.isAppInstalled && !ad2_AppInfo.isAppInstalled;
        }

        if (enableOneAdOnly)
        {
            if (hideFirst)
            {
                // Deactivates the parent so the whole slot, not just the image, leaves the grid.
                Ad1_Image.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                Ad2_Image.transform.parent.gameObject.SetActive(false);
                filmFillerRight.widgetContainer = Ad1_Image;
            }

            GetComponent<UIGrid>().Reposition();
        }

        // Flips even when the feature is off, so the alternation keeps counting every load.
        hideFirst = !hideFirst;
    }

	void Update ()
    {
	
	}
}
