/*
 * Runs the shop scene. Awake looks up the fade image and three panels under the Canvas. Start then
 * routes the shop panel's events to scene changes and to the buy and add-money panels, fades, and
 * plays the menu music. Each scene change fades first and loads the scene in the fade's callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Shop : MonoBehaviour {
	FadeImage m_fade_image;
	PanelShop m_panel_shop;
	PanelBuyDialog m_panel_buy_dialog;
	PanelAddMoney m_panel_add_money;

	/// <summary>
	/// Set when a scene change begins, so pressing Escape during the fade cannot start a second
	/// fade and load.
	/// </summary>
	bool m_stop_escape;

	void Awake () {
		m_fade_image = transform.Find("Canvas/ImageFade").GetComponent<FadeImage>();
		m_panel_shop = transform.Find("Canvas/PanelShop").GetComponent<PanelShop>();
		m_panel_buy_dialog = transform.Find("Canvas/PanelBuyDialog").GetComponent<PanelBuyDialog>();
		m_panel_add_money = transform.Find("Canvas/PanelAddMoney").GetComponent<PanelAddMoney>();
	}
	
	// Use this for initialization
	void Start () {
		m_panel_shop.OnClickToMenu += ToMenu;
		m_panel_shop.OnClickToLoadLevel += LoadLevel;
		m_panel_shop.OnBuyPanel += m_panel_buy_dialog.ShowPanel;
		m_panel_shop.OnAddMoneyPanel += m_panel_add_money.ShowPanel;
		m_fade_image.Black ();
		m_fade_image.SetFade(false);
		m_panel_shop.ShowPanel ();	

		Singleton<SoundManager>.Instance.PlayMusic("menu", true);
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape) && m_stop_escape == false) {
			ToMenu ();
		}
	}

	void ToMenu() {
		m_stop_escape = true;
		m_fade_image.SetFade (true, delegate {
			SceneManager.LoadScene ("menu");
		});
	}

	void LoadLevel() {
		m_stop_escape = true;
		m_fade_image.SetFade (true, delegate {
			// The target scene name is read from NextLoadScene only when the fade callback runs,
			// not when the button is clicked.
			SceneManager.LoadScene (Singleton<NextLoadScene>.Instance.NextScene);
		});
	}
}
