/*
 * Switches to the main menu level when this object receives an OnClick message.
 */
using UnityEngine;

public class BackToMenuOnClick : MonoBehaviour {
	
    void OnClick() {
        Levels.SelectLevel (Levels.MainMenu);
    }
}
