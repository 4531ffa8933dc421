/*
 * Mirrors a UI toggle as a cross-platform input button named by Name: the button is held down and
 * the image tinted green while the toggle is on, and released and white while it is off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class ToggleHandler : MonoBehaviour
    {
        public String Name;

        private Toggle m_toggle;
        private Image m_image;

        void Awake()
        {
            m_toggle = GetComponent<Toggle>();
            m_image = GetComponent<Image>();
        }

        /// <summary>
        /// Starts in the on state without reading the toggle, so the button counts as held from the
        /// first frame.
        /// </summary>
        void Start()
        {
            m_image.color = Color.green;
            CrossPlatformInputManager.SetButtonDown(Name);
        }

        public void SetToogle()
        {
            if (m_toggle.isOn)
            {
                m_image.color = Color.green;
                CrossPlatformInputManager.SetButtonDown(Name);

            }
            else
            {
                m_image.color = Color.white;
                CrossPlatformInputManager.SetButtonUp(Name);
            }
         }


    }
}
