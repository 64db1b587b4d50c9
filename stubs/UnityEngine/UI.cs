// Stand-in for the Unity engine: Sprite and the UI components Text, Image and Button (state only, no drawing).
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        private Color _color = Color.white;
        private bool _fading;
        private bool _realtime;
        private float _fromAlpha;
        private float _toAlpha;
        private float _start;
        private float _duration;

        // While a cross-fade runs, the alpha is the faded one; setting the colour ends the fade.
        public Color color
        {
            get
            {
                if (_fading)
                {
                    float t = (Now - _start) / _duration;
                    _color.a = Mathf.Lerp(_fromAlpha, _toAlpha, t);
                    _fading = t < 1f;
                }
                return _color;
            }
            set
            {
                _color = value;
                _fading = false;
            }
        }

        private float Now => _realtime ? Time.realtimeSinceStartup : Time.time;

        /// <summary>
        /// Unity's CrossFadeAlpha tweens the CanvasRenderer's alpha and leaves color as it was set,
        /// but this stub writes the faded alpha into color itself.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            Color current = color;
            _fading = duration > 0f;
            if (!_fading)
            {
                _color.a = alpha;
                return;
            }
            _fromAlpha = current.a;
            _toAlpha = alpha;
            _duration = duration;
            _realtime = ignoreTimeScale;
            _start = Now;
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}
