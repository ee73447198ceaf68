// Stand-in for Unity's UI package (UnityEngine.UI): Image, Text and Button, for the host to show
// and click. No rendering. It is not Unity.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        float fill = 1;

        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();

        public Image image => GetComponent<Image>();
    }
}
