/*
 * Sets up the language button from the LongTapToChangeLanguage preference. When the value is above
 * zero, only a three-second long press calls OnButtonLanguageClick. Otherwise a plain click calls
 * it and the long press is switched off. The button is taken from this object when none is
 * assigned.
 */
using UnityEngine;

public class LanguageButtonInit : MonoBehaviour {
    public MyButton buttonLanguage;
	
	void Start () {
        if(!buttonLanguage) {
            buttonLanguage = GetComponent<MyButton>();
        }
        
        // A missing key reads as 0, so the default is the plain-click mode.
        bool on = PlayerPrefs.GetInt("LongTapToChangeLanguage", 0) > 0;
        SetLongTapToChangeLanguage(on);
	}
    
    private void SetLongTapToChangeLanguage(bool on) {
        Debug.Log("SetLongTapToChangeLanguage(" + on + ")");
        
        if(buttonLanguage) {
            if (on) {
                buttonLanguage.longClickSecs = 3f;          // long "press": change language
                buttonLanguage.functionName = string.Empty;   // short "press": disabled
                buttonLanguage.functionNameLongClick = "OnButtonLanguageClick";
            } else {
                buttonLanguage.longClickSecs = 0f;          // long "press": disabled
                buttonLanguage.functionName = "OnButtonLanguageClick"; // short "press": goto Language array setup screen
            }
        } else {
            Debug.LogError("SetLongTapToChangeLanguage() buttonLanguage == null");
        }
    }
}
