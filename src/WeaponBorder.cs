/*
 * Shows or hides the highlight border of one weapon slot, using the child Image named imageBorder
 * that Awake finds.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponBorder : MonoBehaviour
{
    private Image m_image_border;

    void Awake()
    {
        m_image_border = transform.Find("imageBorder").GetComponent<Image>();
    }

    public void set_visible(bool visible)
    {
        m_image_border.enabled = visible;
    }

    public bool get_visible()
    {
        return m_image_border.enabled;
    }
}
