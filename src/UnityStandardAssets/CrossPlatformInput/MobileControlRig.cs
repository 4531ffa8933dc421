/*
 * Turns on every direct child of this object whenever it is enabled, in the editor as well, so the
 * touch controls are always shown. At Start it also creates an event system with standalone and
 * touch input modules if the scene has none, so the UI controls can receive input.
 */
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    [ExecuteInEditMode]
    public class MobileControlRig : MonoBehaviour       // this class simply enables the controls on every platform.
    {
        private void OnEnable()
        {
            // controls are always enabled
            CheckEnableControlRig();
        }


        private void Start()
        {
            if ( FindObjectOfType<UnityEngine.EventSystems.EventSystem>() == null )
            {
                var eventSystem = new GameObject("EventSystem");
                eventSystem.AddComponent<UnityEngine.EventSystems.EventSystem>();
                eventSystem.AddComponent<UnityEngine.EventSystems.StandaloneInputModule>();
                eventSystem.AddComponent<UnityEngine.EventSystems.TouchInputModule>();
            }
        }


        private void CheckEnableControlRig()
        {
            EnableControlRig(true);
        }


        private void EnableControlRig(bool enabled)
        {
            // Iterating a Transform yields only its direct children; deeper objects keep their own
            // active state.
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(enabled);
            }
        }
    }
}
