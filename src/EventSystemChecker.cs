/*
 * During Awake, creates an EventSystem with a forced-active StandaloneInputModule when the scene
 * has none, so UI input can reach buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemChecker : MonoBehaviour
{
    private void Awake()
    {
        if(!FindObjectOfType<EventSystem>())
        {
            var eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            var standaloneInputModule = eventSystem.AddComponent<StandaloneInputModule>(); 
            standaloneInputModule.forceModuleActive = true;

        }
    }

}
