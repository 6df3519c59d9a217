// Stand-in for the engine's animation, audio, resources and UI (UnityEngine is not on these
// machines): what the scripts call, and what the start needs to build a scene.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Each bool starts a clip (scene data: its length and the event that its end sends to
    /// the object's scripts, as the engine's animation events do).</summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, (float length, string endEvent)> clips = new Dictionary<string, (float, string)>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private string playing;
        private float playTime;

        private bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void SetBool(string name, bool value)
        {
            if (value && !GetBool(name) && clips.ContainsKey(name))
            {
                playing = name;
                playTime = 0;
            }
            else if (!value && playing == name) playing = null;
            bools[name] = value;
        }

        internal override void Tick()
        {
            if (playing == null || (playTime += Time.deltaTime) < clips[playing].length) return;
            string endEvent = clips[playing].endEvent;
            playing = null;
            if (endEvent != null) gameObject.SendMessage(endEvent);
        }
    }

    public class AudioClip : Object { }

    /// <summary>Its output prints what it plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play() => Engine.Output("[sound] " + clip.name + (loop ? " (loop)" : ""));
        public void PlayOneShot(AudioClip oneShot) => Engine.Output("[sound] " + oneShot.name);
    }

    /// <summary>The assets are not here: each is a blank one of that name.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new() => new T { name = path.Substring(path.LastIndexOf('/') + 1) };
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> actions = new List<UnityAction>();

        public void AddListener(UnityAction action) => actions.Add(action);
        public void Invoke() => actions.ForEach(a => a());
    }
}

namespace UnityEngine.UI
{
    /// <summary>A UI element: the rect of this size around its position, in screen space (world units
    /// as the camera at the origin shows them).</summary>
    public class Graphic : Behaviour
    {
        public Vector2 size;
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();

        /// <summary>Whether the pointer is over an active UI element.</summary>
        public bool IsPointerOverGameObject()
        {
            Vector2 pointer = new Vector2((Input.mousePosition.x - Camera.Width / 2) / Camera.PixelsPerUnit,
                (Input.mousePosition.y - Camera.Height / 2) / Camera.PixelsPerUnit);
            foreach (UI.Graphic g in Engine.FindAll<UI.Graphic>())
            {
                Vector2 d = pointer - (Vector2)g.transform.position;
                if (g.enabled && Mathf.Abs(d.x) <= g.size.x / 2 && Mathf.Abs(d.y) <= g.size.y / 2) return true;
            }
            return false;
        }
    }
}
