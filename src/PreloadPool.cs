/*
 * Empty component: its Start and Update hooks do nothing.
 */
using UnityEngine;

public class PreloadPool : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
