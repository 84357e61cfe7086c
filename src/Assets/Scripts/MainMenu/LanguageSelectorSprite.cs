/*
 * Shows its sprite only while its language is current and switches to that language on click;
 * ChangedLanguage re-checks visibility.
 */
using UnityEngine;

[RequireComponent (typeof (UIWidget))]
public class LanguageSelectorSprite : MonoBehaviour 
{
	public LanguageCode languageCode;
	public AudioClip clickSound;

	public void Awake () {
		ShowHideSprite();
	}

	public void ShowHideSprite () 
	{
		UIWidget widget = GetComponent<UIWidget>();
		UISprite sprite = widget as UISprite;
		if(!sprite) {
			// Throws when the required UIWidget is not a UISprite, since only sprite alpha is set.
			throw new MissingReferenceException("LanguageSelectorSprite must be attached to UISprite!");
		}

		sprite.alpha = (languageCode == Language.CurrentLanguage() ? 1f : 0f);
	}

	void OnClick() {
		Language.SwitchLanguage(languageCode);
		if(clickSound) {
			Utils.PlaySound(clickSound);
		}
	}

	void ChangedLanguage(LanguageCode lang) {
		ShowHideSprite();
	}
}
