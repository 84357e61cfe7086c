/*
 * Shows a warning dialog while the device mute switch is on, unless the user has ticked the
 * do-not-show box. Start subscribes ShowHideMuteSwitchWarning to the MuteSwitchDetector on the
 * same object, and OnDestroy removes it again. Each change opens or hides the dialog and logs an
 * analytics event. The close button copies the checkbox into a static flag, so the choice holds
 * across all instances for as long as the app runs.
 */
using UnityEngine;

public class iOS_ShowHideMuteWarningDialog : MonoBehaviour {
    public GameObject dialogGameObj;
    public MyUICheckbox doNotShowCheckbox;
    private MuteSwitchDetector muteDetector;
    public static bool doNotShowMuteWarningChecked = false;
	
	void Start () {
        muteDetector = GetComponent<MuteSwitchDetector>();
        muteDetector.onMuteSwitchChanged.AddListener(ShowHideMuteSwitchWarning);
	}
    
    void OnDestroy() {
        muteDetector.onMuteSwitchChanged.RemoveListener(ShowHideMuteSwitchWarning);        
    }
    
    public void ShowHideMuteSwitchWarning(bool isMuted) {
        Debug.Log("ShowHideMuteSwitchWarning, isMuted = " + isMuted);
        if (isMuted) {
            if (!doNotShowMuteWarningChecked) {
                // The checkbox is cleared each time the dialog opens, so a stale tick from an
                // earlier showing is not saved by mistake.
                doNotShowCheckbox.isChecked = false;
                dialogGameObj.SetActive(true);
                GA.LogEvent("MuteSwitch", "ON", string.Empty, 0);
            }
        } else {
            // OFF is logged only when the dialog was actually visible, so unmuting with no warning
            // on screen records nothing.
            if(dialogGameObj.active) {
                GA.LogEvent("MuteSwitch", "OFF", string.Empty, 0);
            }
            dialogGameObj.SetActive(false);
        }        
    }
    
    public void OnCloseButtonPressed() {
        doNotShowMuteWarningChecked = doNotShowCheckbox.isChecked;
        dialogGameObj.SetActive(false);
        
        GA.LogEvent("MuteSwitch", "Close", string.Empty, doNotShowMuteWarningChecked ? 1 : 0);
    }
    
    public void OnMoreInfoButtonPressed() {
        GA.OpenURL("http://www.studio.example/?act=silent", "MuteSwitch-MoreInfo");
    }
}
