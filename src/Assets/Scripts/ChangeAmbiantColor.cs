/*
 * Sets the scene's ambient light to the configured color each time it is enabled.
 */
using UnityEngine;

public class ChangeAmbiantColor : MonoBehaviour
{
    [Header("AmbiantColor")]
    [SerializeField] private Color m_Color;
    
    private void OnEnable()
    {
            RenderSettings.ambientLight = m_Color;

    }
}
