// A plain stand-in for the engine's UI controls, UnityEngine.Events, TMPro's dropdown and the
// particle system: not the engine. Nothing is drawn; particles are only marked playing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        // A control's value: a change sets it and calls the listeners.
        internal void Change(ref T0 current, T0 value)
        {
            if (!EqualityComparer<T0>.Default.Equals(current, value))
            {
                current = value;
                listeners.ForEach(listener => listener(value));
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
    }

    public class Slider : Behaviour
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value { get => current; set => onValueChanged.Change(ref current, value); }
    }

    public class Toggle : Behaviour
    {
        bool current;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn { get => current; set => onValueChanged.Change(ref current, value); }
    }
}

namespace TMPro
{
    public class TMP_Dropdown : UnityEngine.Behaviour
    {
        int current;
        public List<string> options = new List<string>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        // Kept in the range of the options.
        public int value { get => current; set => onValueChanged.Change(ref current, Math.Clamp(value, 0, Math.Max(options.Count - 1, 0))); }

        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> options) => this.options.AddRange(options);

        public void RefreshShownValue()
        {
        }
    }
}

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
