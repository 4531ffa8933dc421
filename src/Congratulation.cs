/*
 * Fades in from black and starts the Monolith track on start; the back button first fades to
 * black, then loads the menu scene from the fade callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Congratulation : MonoBehaviour {
	private FadeImage m_fade_image;
	private Button m_button_back;
	void Awake(){
		m_fade_image = transform.Find("ImageFade").GetComponent<FadeImage>();
		m_button_back = transform.Find("ButtonBack").GetComponent<Button>();
		m_button_back.onClick.AddListener(() => {
			m_fade_image.SetFade(true, () => {
				SceneManager.LoadScene("menu");
			});
		});
	}

	void Start(){
		m_fade_image.Black();
		m_fade_image.SetFade(false);

		Singleton<SoundManager>.Instance.PlayMusic("Monolith", true);
	}
}
