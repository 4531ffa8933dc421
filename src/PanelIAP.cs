/*
 * Shows a purchase panel for three store products plus a restore button, keeping the buttons
 * disabled until the in-app manager reports it is initialized. ShowPanel disables the four
 * purchase and restore buttons, starts ChechkInitIAP to poll the store once a second, and runs the
 * fade and slide. Once initialized, the poll fills in localized prices, or "YES" for owned items,
 * and re-enables buttons. Ownership is kept in PlayerPrefs under NOADS and MONEY3X, which the
 * restore button writes and the poll reads. HidePanel slides the panel out and stops all
 * coroutines once it is gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelIAP : MonoBehaviour
{
    private Button m_button_no_ads;
    private Button m_button_money_3x;
    private Button m_button_add_money;
    private Text m_text_cost_no_ads;
    private Text m_text_cost_money_3x;
    private Text m_text_cost_add_money;
    private Button m_button_restore_ads;
    private Button m_button_exit;
    private Image m_img_fade;
    private Transform m_panel;

    /// <summary>
    /// Parameterless callback that MovePanel runs once a slide completes.
    /// </summary>
    public delegate void Callback_v2();

    /// <summary>
    /// The panel enters from the left and leaves to the right.
    /// </summary>
    private Vector3 m_hide_position = new Vector3(2000, 0, 0);
    private Vector3 m_start_position = new Vector3(-2000, 0, 0);

    private void Awake()
    {
        m_button_no_ads = transform.Find("Panel/ButtonNoADS").GetComponent<Button>();
        m_button_money_3x = transform.Find("Panel/ButtonMoney3x").GetComponent<Button>();
        m_button_add_money = transform.Find("Panel/ButtonAddMoney").GetComponent<Button>();

        m_text_cost_no_ads = transform.Find("Panel/TextCostNoADS").GetComponent<Text>();
        m_text_cost_money_3x = transform.Find("Panel/TextCost3xMoney").GetComponent<Text>();
        m_text_cost_add_money = transform.Find("Panel/TextCostAddMoney").GetComponent<Text>();

        m_button_restore_ads = transform.Find("Panel/ButtonRestoreADS").GetComponent<Button>();
        m_button_exit = transform.Find("Panel/ButtonExit").GetComponent<Button>();

        m_img_fade = transform.Find("Fade").GetComponent<Image>();
        m_img_fade.gameObject.SetActive(false);

        m_panel = transform.Find("Panel");
        m_panel.gameObject.SetActive(false);

        //события
        m_button_exit.onClick.AddListener(() =>
        {
            HidePanel();
        });

        m_button_no_ads.onClick.AddListener(() =>
        {
            // The button is disabled right after the request so it cannot be pressed again
            // meanwhile; only a later ChechkInitIAP pass that finds NOADS still 0 enables it
            // again.
            Singleton<InAppManager>.Instance.BuyProductID(Singleton<InAppManager>.Instance.pNoAds);
           m_button_no_ads.interactable = false;
        });

        m_button_money_3x.onClick.AddListener(() =>
        {
            Singleton<InAppManager>.Instance.BuyProductID(Singleton<InAppManager>.Instance.pMoneyAdd3x);
            m_button_money_3x.interactable = false;
        });

        // This button stays enabled after a request, so this purchase can be requested repeatedly.
        m_button_add_money.onClick.AddListener(() =>
        {
            Singleton<InAppManager>.Instance.BuyProductID(Singleton<InAppManager>.Instance.pMoney500000);
        });

        // Restore checks the two products with an owned state separately; each one the manager
        // reports as bought is recorded, shown as "YES" and disabled, and the others are left
        // unchanged.
        m_button_restore_ads.onClick.AddListener(() =>
        {
            InAppManager iap = Singleton<InAppManager>.Instance;

            if (iap.CheckBuyState(Singleton<InAppManager>.Instance.pNoAds))
            {
                // Both the saved flag and the ad manager's NOADS field are set, so the change
                // applies now and on later runs.
                PlayerPrefs.SetInt("NOADS", 1);
                Singleton<Appodeal_manager>.Instance.NOADS = 1;
                m_text_cost_no_ads.text = "YES";
                m_button_no_ads.interactable = false;
            }


            if (iap.CheckBuyState(Singleton<InAppManager>.Instance.pMoneyAdd3x))
            {
                // MONEY3X holds the multiplier: the default 1 means not bought and 3 means bought,
                // and ChechkInitIAP treats any value other than 1 as owned.
                PlayerPrefs.SetInt("MONEY3X", 3);
                m_text_cost_money_3x.text = "YES";
                m_button_money_3x.interactable =false;
            }

        });


    }

    private void Start()
    {
        InAppManager iap = Singleton<InAppManager>.Instance;
    }

    /// <summary>
    /// Polls once per second until the store is initialized, then fills in prices and states and
    /// exits. Hiding the panel ends a poll that is still waiting, and reopening restarts it.
    /// </summary>
    private IEnumerator ChechkInitIAP()
    {
        InAppManager iap = Singleton<InAppManager>.Instance;
        while (true)
        {
            if (iap.IsInitialized())
            {
                // NOADS defaults to 0, meaning not bought; only then is the button enabled and
                // given its localized price.
                if (PlayerPrefs.GetInt("NOADS", 0) == 0)
                {
                    m_button_no_ads.interactable = true;
                    m_text_cost_no_ads.text = iap.GetLocalizedPrice(Singleton<InAppManager>.Instance.pNoAds);
                }
                else
                {
                    m_text_cost_no_ads.text = "YES";
                }

                if (PlayerPrefs.GetInt("MONEY3X", 1) == 1)
                {
                    m_button_money_3x.interactable = true;
                    m_text_cost_money_3x.text = iap.GetLocalizedPrice(Singleton<InAppManager>.Instance.pMoneyAdd3x);
                }
                else
                {
                    m_text_cost_money_3x.text = "YES";
                }

                m_button_add_money.interactable = true;
                // The add-money button has no owned state, so its price is fetched and the button
                // enabled on every pass.
                m_text_cost_add_money.text = iap.GetLocalizedPrice(Singleton<InAppManager>.Instance.pMoney500000);

                m_button_restore_ads.interactable = true;
                yield break;
            }
            else
            {
                yield return new WaitForSeconds(1);
            }
        }
    }

    public void ShowPanel()
    {
        this.StopAllCoroutines();

        m_button_no_ads.interactable = false;
        m_button_money_3x.interactable = false;
        m_button_add_money.interactable = false;
        m_button_restore_ads.interactable = false;

        // Started by name; the stop-all above ensures only one poll runs after repeated opens.
        StartCoroutine("ChechkInitIAP");

        StartCoroutine(ShowFade());

        m_panel.gameObject.SetActive(true);
        StartCoroutine(MovePanel(m_start_position, new Vector3(0, 0, 0), m_panel));
    }

    public void HidePanel()
    {
        StartCoroutine(HideFade());

        // Deactivates the panel and then stops all coroutines, which ends a poll still waiting for
        // the store.
        StartCoroutine(MovePanel(new Vector3(0, 0, 0), m_hide_position, m_panel, () =>
        {
            m_panel.gameObject.SetActive(false);
            this.StopAllCoroutines();
        }));
    }

    /// <summary>
    /// Fades the overlay to full opacity over 0.5 s with its existing RGB; Color.Lerp clamps the
    /// ratio, so the last frame lands on alpha 1.
    /// </summary>
    private IEnumerator ShowFade()
    {
        m_img_fade.gameObject.SetActive(true);
        m_img_fade.enabled = true;
        Color c_1 = m_img_fade.color;
        c_1.a = 0;

        Color c_2 = m_img_fade.color;
        c_2.a = 1;

        float ElapsedTime = 0;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            m_img_fade.color = Color.Lerp(c_1, c_2, (ElapsedTime / TotalTime));
            yield return null;
        }
    }

    /// <summary>
    /// Fades back to alpha 0, and only then disables and deactivates the overlay.
    /// </summary>
    private IEnumerator HideFade()
    {
        m_img_fade.enabled = true;
        Color c_1 = m_img_fade.color;
        c_1.a = 1;

        Color c_2 = m_img_fade.color;
        c_2.a = 0;

        float ElapsedTime = 0;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            m_img_fade.color = Color.Lerp(c_1, c_2, (ElapsedTime / TotalTime));
            yield return null;
        }

        m_img_fade.enabled = false;
        m_img_fade.gameObject.SetActive(false);
    }


    /// <summary>
    /// Moves the panel's local position linearly between the two points over 0.5 s, then runs
    /// callback if given; at 0.25 s on the way in, the panel sits at (-1000,0,0).
    /// </summary>
    private IEnumerator MovePanel(Vector3 pos_start, Vector3 pos_move, Transform panel, Callback_v2 callback = null)
    {
        float ElapsedTime = 0;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            panel.localPosition = Vector3.Lerp(pos_start, pos_move, (ElapsedTime / TotalTime));
            yield return null;
        }

        if (callback != null) callback();
    }
}
