/*
 * On start, releases unused loaded assets, then calls VkApi.GoImmersiveMode(true).
 */
using UnityEngine;

public class StudyCardsMain : MonoBehaviour
{
	#region UnityMonoBehaviour

	void Start()
	{
		// https://forum.unity3d.com/threads/allocated-memory-has-doubled.162781/#post-1147668
		Resources.UnloadUnusedAssets();
        VkApi.GoImmersiveMode(true);
    }

	#endregion
}
