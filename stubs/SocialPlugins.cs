// Stand-in for the VK and Facebook sign-in plug-ins (VkApi, MyVkontakte, MyFacebook): no network, the host sets loggedIn.
using UnityEngine;

public static class VkApi
{
	public static void GoImmersiveMode(bool on) { }
}

public class MyVkontakte : MonoBehaviour
{
	public static bool loggedIn;
	public bool IsLoggedIn() => loggedIn;
	public void Logout() { loggedIn = false; Debug.Log("VK: logged out"); }
}

public class MyFacebook : MonoBehaviour
{
	public static bool loggedIn;
	public bool IsLoggedIn() => loggedIn;
	public void Logout() { loggedIn = false; Debug.Log("Facebook: logged out"); }
}
