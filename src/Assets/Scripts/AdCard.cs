using UnityEngine;

// A main menu card that opens a demo set (AdControl): the set's own picture, and a hint while its app is not installed
public class AdCard : MonoBehaviour
{
	public MainMenuItem mainMenuItem;
	public GameObject hint;

	public void Init(string cardSetId, CardSetInfo cardSetInfo, bool showHint, bool allApps)
	{
		mainMenuItem.cardSetId = cardSetId;
		mainMenuItem.cardSetInfo = cardSetInfo;
		UITexture texture = mainMenuItem.GetComponent<UITexture>();
		texture.mainTexture = Resources.Load(cardSetInfo.resourcePath + "/" + cardSetInfo.mainCardInfo.resName) as Texture2D;
		texture.MarkAsChanged();
		if (hint)
		{
			hint.SetActive(showHint);
		}
	}
}
