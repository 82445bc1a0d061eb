// Stand-in for Unity: UnityEvent, the UI components (Text, Image, Button) and 2D renderers; they hold values, draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Listeners are copied by Instantiate (those bound to a component of the cloned prefab are rebound to its clone).
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        // Each listener's exception is logged and the others still run.
        public void Invoke()
        {
            foreach (var call in m_Calls.ToList())
                try { call(); } catch (Exception ex) { Debug.LogException(ex); }
        }
    }
}

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        Material m_Material;
        public Material material => m_Material ??= new Material { name = name };
    }

    public class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        [field: SerializeField] public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        [field: SerializeField] public float fillAmount { get; set; } = 1f;
    }

    public class Selectable : MonoBehaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [field: SerializeField] public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}
