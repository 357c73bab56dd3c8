// Stand-in for the Unity engine's built-in components and assets (not Unity itself): physics,
// colliders, renderers, animation, audio, and the UI and event types the scripts use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        Vector3 v;
        public bool isKinematic;

        // A kinematic body is halted.
        public Vector3 velocity
        {
            get => isKinematic ? Vector3.zero : v;
            set => v = value;
        }
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }
    public class MeshRenderer : Behaviour { }
    public class Material : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only marks the source as playing, and only Stop ends that; in Unity a clip that
        /// does not loop stops by itself when it ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools;
        public void SetBool(string name, bool value) => (bools ??= new Dictionary<string, bool>())[name] = value;
        public bool GetBool(string name) => bools != null && bools.TryGetValue(name, out bool b) && b;
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1;
        public bool enabled;
    }

    // Clips are blank placeholders, made when first named; CrossFade makes one the playing clip.
    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states;

        public AnimationState this[string name]
        {
            get
            {
                states ??= new List<AnimationState>();
                // An unknown name makes a new state here; Unity's indexer gives null for a name
                // with no clip.
                AnimationState s = states.FirstOrDefault(a => a.name == name);
                if (s == null) states.Add(s = new AnimationState { name = name });
                return s;
            }
        }

        public void CrossFade(string animation)
        {
            AnimationState playing = this[animation];
            foreach (AnimationState s in states) s.enabled = s == playing;
        }

        public bool IsPlaying(string name) => this[name].enabled;
        public IEnumerator GetEnumerator() => (states ?? new List<AnimationState>()).GetEnumerator();
    }

    public class RectTransform
    {
        public Vector2 sizeDelta;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ForEach(c => c());
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite, overrideSprite;
        public readonly RectTransform rectTransform = new RectTransform();
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Slider : Selectable
    {
        float v;
        public float minValue, maxValue = 1;

        public float value
        {
            get => v;
            set => v = Mathf.Clamp(value, minValue, maxValue);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public GameObject selectedObject;
    }
}
