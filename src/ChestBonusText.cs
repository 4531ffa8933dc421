/*
 * Shows a chest reward: each "ShowMoney" message, received only while enabled, sets the child
 * TextRoll label to "+" and the amount, then plays its "Show" animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestBonusText : MonoBehaviour
{
	private Animator m_animator;
	private Text m_text;

	void Awake()
	{
		m_animator = transform.Find("TextRoll").GetComponent<Animator>();
		m_text = transform.Find("TextRoll").GetComponent<Text>();
	}

	void OnEnable()
	{
		Messenger<int>.AddListener("ShowMoney", ShowMoney);
	}

	void OnDisable()
	{
		Messenger<int>.RemoveListener("ShowMoney", ShowMoney);
	}

	void ShowMoney(int money)
	{
		m_text.text = "+" + money.ToString();
		m_animator.Play("Show");
	}
}
