// Stand-in for the iOS mute-switch detector plug-in: the host invokes onMuteSwitchChanged.
using UnityEngine;
using UnityEngine.Events;

public class MuteSwitchDetector : MonoBehaviour
{
	public UnityEvent<bool> onMuteSwitchChanged = new UnityEvent<bool>();
}
