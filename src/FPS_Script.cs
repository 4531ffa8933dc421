/*
 * Shows a smoothed frames-per-second reading in a UI Text, starting hidden until something
 * activates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS_Script : MonoBehaviour {

    float deltaTime = 0.0f;
    Text m_text_fps;

    // Use this for initialization
    void Start () {
        m_text_fps = GetComponent<Text>();
        gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
        // Exponential average moving 10% toward each frame's time, so the shown rate settles over
        // many frames.
        this.deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        m_text_fps.text = (1.0f / deltaTime).ToString();
	}
}
