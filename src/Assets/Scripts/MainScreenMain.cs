/*
 * Empty behaviour: its Start does nothing.
 */
using UnityEngine;

public class MainScreenMain : MonoBehaviour {
	void Start () {
	}
	
}
