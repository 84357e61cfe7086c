/*
 * Shows the logout button only while either social network reports a login, rechecking roughly
 * once a second through Utils.IsTimeoutReached. The click handler logs out of every network that
 * is logged in.
 */
using UnityEngine;

public class SocialNetworkLogoutButton : MonoBehaviour {
    public MyButton logoutButton;
    public MyVkontakte vk;
    public MyFacebook fb;
    private float startTime = 0f;
    
	void Start () {
        if(!logoutButton || !vk || !fb) {
            Debug.LogError("SocialNetworkLogoutButton: missing valuses");  
        }
	}
    
    void Update() {
        if (Utils.IsTimeoutReached(ref startTime, 1f)) {
            // Each network reference is null-checked, so a missing one simply counts as logged
            // out.
            bool logged = (vk && vk.IsLoggedIn()) || (fb && fb.IsLoggedIn());
            if(logoutButton) {
                logoutButton.gameObject.SetActive(logged);
            }
        }
    }
    
	void LogountButtonClick() {
        if (vk && vk.IsLoggedIn()) {
            vk.Logout();
        }
        
        if (fb && fb.IsLoggedIn()) {
            fb.Logout();
        }
	}
}
