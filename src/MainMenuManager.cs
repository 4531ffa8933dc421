/*
 * Level selection menu. Each level_N_select call stores its level number and plays a hide
 * animation, "hide_level_1" for levels 1 to 7 and "hide_level_2" for 8 to 14; load_level then
 * loads the scene "level_" plus that number. The saved progress level is read in Awake and exposed
 * through ProgressLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour {

	private Animator m_animator;

	private bool m_is_falsh;

	void Awake()
	{
		m_animator = GetComponent<Animator>();
		
		load_progress();
	}

	/// <summary>
	/// -1 means no level chosen yet; load_level ignores any value not above zero.
	/// </summary>
	private int m_curr_load_level = -1;

	/// <summary>
	/// Used when nothing is saved under PROGRESSLEVEL.
	/// </summary>
	private int m_progress_level = 1;

	public void load_scene_tank_shop()
	{
		SceneManager.LoadScene("tank_shop");
	}

	public void load_level()
	{
		if (m_curr_load_level > 0)
		{
			// Example: after level_9_select this loads "level_9".
			SceneManager.LoadScene("level_"+ m_curr_load_level);
		}
	}

	private void load_progress()
	{
		if (SaveLoadManager.HasKey(SaveLoadManager.Type.PROGRESSLEVEL))
		{
			m_progress_level = SaveLoadManager.GetInt(SaveLoadManager.Type.PROGRESSLEVEL);
		}
	}
	
	public int ProgressLevel
	{
		get
		{
			return m_progress_level;
		}
	}

	public void level_1_select()
	{
		m_curr_load_level = 1;
		
		// The chosen number stays set after the animation, so a later load_level call uses it.
		m_animator.Play("hide_level_1");
	}

	public void level_2_select()
	{
		m_curr_load_level = 2;
		
		m_animator.Play("hide_level_1");
	}

	public void level_3_select()
	{
		m_curr_load_level = 3;
		
		m_animator.Play("hide_level_1");
	}

	public void level_4_select()
	{
		m_curr_load_level = 4;
		
		m_animator.Play("hide_level_1");
	}

	public void level_5_select()
	{
		m_curr_load_level = 5;
		
		m_animator.Play("hide_level_1");
	}

	public void level_6_select()
	{
		m_curr_load_level = 6;
		
		m_animator.Play("hide_level_1");
	}

	public void level_7_select()
	{
		m_curr_load_level = 7;
		
		m_animator.Play("hide_level_1");
	}

	public void level_8_select()
	{
		m_curr_load_level = 8;

		m_animator.Play("hide_level_2");
	}

	public void level_9_select()
	{
		m_curr_load_level = 9;

		m_animator.Play("hide_level_2");
	}

	public void level_10_select()
	{
		m_curr_load_level = 10;

		m_animator.Play("hide_level_2");
	}

	public void level_11_select()
	{
		m_curr_load_level = 11;

		m_animator.Play("hide_level_2");
	}

	public void level_12_select()
	{
		m_curr_load_level = 12;

		m_animator.Play("hide_level_2");
	}

	public void level_13_select()
	{
		m_curr_load_level = 13;

		m_animator.Play("hide_level_2");
	}

	public void level_14_select()
	{
		m_curr_load_level = 14;

		m_animator.Play("hide_level_2");
	}
}
