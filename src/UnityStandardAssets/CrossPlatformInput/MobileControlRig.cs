using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// ExecuteInEditMode makes OnEnable run in the editor as well as in play.
    /// </summary>
    [ExecuteInEditMode]
    public class MobileControlRig : MonoBehaviour
    {
        // Use this for initialization
        private void OnEnable()
        {
            CheckEnableControlRig();
        }


        private void Start()
        {
            // This ensures that the EventSystem is enabled.
            // Would be redundant if the game already had one.
            EventSystem eventSystem = FindObjectOfType<EventSystem>();
            // UI buttons need an EventSystem to get input, so one is created only when the scene
            // has none.
            if (eventSystem == null)
            {
                GameObject eventSystemObj = new GameObject("EventSystem");
                eventSystemObj.AddComponent<EventSystem>();
                eventSystemObj.AddComponent<StandaloneInputModule>();
            }
        }


        private void CheckEnableControlRig()
        {
            EnableControlRig(true);
        }


        private void EnableControlRig(bool enabled)
        {
            // The loop body is empty, so the enabled argument changes nothing.
            foreach (Transform t in transform)
            {
            }
        }
    }
}
