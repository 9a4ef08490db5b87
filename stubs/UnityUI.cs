// Stand-in for the Unity engine (UnityEngine.UI graphics and buttons, UnityEngine.Events), written for this project.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A list of listeners that Invoke calls in order.</summary>
    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>A visible UI element: a colour and a material (the default one unless set).</summary>
    public class Graphic : MonoBehaviour
    {
        private static Material defaultMaterial;
        private Material customMaterial;

        public Color color { get; set; } = Color.white;

        public Material material
        {
            get { return customMaterial != null ? customMaterial : (defaultMaterial = defaultMaterial ?? new Material { name = "Default UI Material" }); }
            set { customMaterial = value; }
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
        public bool preserveAspect { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }

        /// <summary>The target graphic as an Image; unset, it is the object's own graphic (an Image is added if none, as a new button has one).</summary>
        public Image image
        {
            get
            {
                if (targetGraphic == null) targetGraphic = GetComponent<Graphic>() ?? gameObject.AddComponent<Image>();
                return targetGraphic as Image;
            }
            set { targetGraphic = value; }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}
