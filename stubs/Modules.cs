// Stand-in for the Unity engine's UI, audio, video and input modules and for TextMesh Pro (not
// the real ones): only the members that the game's scripts and the host call.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Slider : Component
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        // A new value calls the listeners, as a drag of the handle does.
        public float value
        {
            get { return current; }
            set
            {
                if (value == current)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixer : Object
    {
        System.Collections.Generic.Dictionary<string, float> values = new System.Collections.Generic.Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }
}

namespace UnityEngine.Video
{
    /// <summary>
    /// Plays its length in seconds from the start each time it is enabled, then fires
    /// loopPointReached once.
    /// </summary>
    public class VideoPlayer : Component
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public double length;
        double time;
        bool playing;

        void OnEnable()
        {
            time = 0;
            playing = true;
        }

        void Update()
        {
            time += Time.deltaTime;
            if (playing && time >= length - 1e-6)
            {
                playing = false;
                loopPointReached?.Invoke(this);
            }
        }
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// The value an input message carries: a Vector2 for movement, 1 or 0 for a button.
    /// </summary>
    public class InputValue
    {
        object value;

        public InputValue(object value)
        {
            this.value = value;
        }

        public T Get<T>() => (T)value;
        public bool isPressed => Get<float>() >= 0.5f;
    }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
    }

    public class TMP_InputField : Component
    {
        public string text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();

        public void DeactivateInputField()
        {
        }
    }
}
