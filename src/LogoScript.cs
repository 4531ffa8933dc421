/*
 * Splash screen setup: sets the sound fade speed, caps the frame rate at 60 and adds one to a
 * launch counter in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoScript : MonoBehaviour {

	void Awake () {
		Singleton<SoundManager>.Instance.fadeSpeed = 3f;
		Application.targetFrameRate = 60;
	}
	
    void Start()
    {
        int gameStart = PlayerPrefs.GetInt("GameStart", 0);
        gameStart++;
        PlayerPrefs.SetInt("GameStart", gameStart);
    }
    
	public void go_to_main_menu()
	{
		SceneManager.LoadScene("menu");
	}
}
