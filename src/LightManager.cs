/*
 * A singleton that, on Awake, fills its list with every Light2D found in the loaded scenes,
 * replacing any entries set in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Experimental.Rendering.Universal;

public class LightManager : SingletonComponent<LightManager>
{
    [System.Serializable]
    public class LightLevelChangedEvent : UnityEvent
    {

    }

    public LightLevelChangedEvent OnLightLevelChanged = new LightLevelChangedEvent();

    [SerializeField]
    private List<Light2D> lights = new List<Light2D>();

    public void LightLevelsChangedHandler()
    {
    }

    public void PlayerPositionChangedHandler() 
    {
    }

    private void Awake()
    {
        // base.Awake registers this component as the singleton instance before the list is
        // rebuilt.
        base.Awake();

        // Get all lights
        Light2D[] lightObjs = GameObject.FindObjectsOfType<Light2D>();
        // Clear list
        lights.Clear();
        // Add all to list
        lights.AddRange(lightObjs);
    }
}
