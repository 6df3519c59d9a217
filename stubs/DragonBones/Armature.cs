// Stand-in for the DragonBones runtime (not on these machines): an armature whose animations play
// in game time and send COMPLETE when their plays are done.
using System.Collections.Generic;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class EventObject
    {
        public const string COMPLETE = "complete";

        public AnimationState animationState;
    }

    public class AnimationState
    {
        public string name;
        /// <summary>Seconds a play.</summary>
        public float totalTime;
        internal float currentTime;
        internal int playTimes;
        internal bool isPlaying;
    }

    public class Animation
    {
        private readonly UnityArmatureComponent armature;
        private AnimationState state;

        internal Animation(UnityArmatureComponent armature) { this.armature = armature; }

        public string lastAnimationName => state?.name;

        /// <summary>playTimes 0 loops and never completes.</summary>
        public AnimationState Play(string animationName, int playTimes) => GotoAndPlayByProgress(animationName, 0, playTimes);

        public AnimationState GotoAndPlayByProgress(string animationName, float progress, int playTimes)
        {
            float length = armature.animationLengths.TryGetValue(animationName, out float l) ? l : armature.defaultLength;
            state = new AnimationState { name = animationName, totalTime = length, currentTime = progress * length, playTimes = playTimes, isPlaying = true };
            return state;
        }

        public AnimationState GotoAndStopByProgress(string animationName, float progress)
        {
            AnimationState stopped = GotoAndPlayByProgress(animationName, progress, 1);
            stopped.isPlaying = false;
            return stopped;
        }

        internal void Advance(float deltaTime)
        {
            if (state == null || !state.isPlaying || state.playTimes <= 0) return;
            state.currentTime += deltaTime;
            if (state.currentTime < state.playTimes * state.totalTime) return;
            state.isPlaying = false;
            armature.Dispatch(EventObject.COMPLETE, new EventObject { animationState = state });
        }
    }

    public class UnityArmatureComponent : UnityEngine.Behaviour
    {
        /// <summary>Armature data: each animation's length in seconds, and the length of the others.</summary>
        public Dictionary<string, float> animationLengths = new Dictionary<string, float>();
        public float defaultLength = 1;

        private Animation armatureAnimation;
        private readonly List<(string type, ListenerDelegate<EventObject> listener)> listeners = new List<(string, ListenerDelegate<EventObject>)>();

        public Animation animation => armatureAnimation ??= new Animation(this);

        public void AddEventListener(string type, ListenerDelegate<EventObject> listener) => listeners.Add((type, listener));

        internal void Dispatch(string type, EventObject eventObject)
        {
            foreach (var (listenerType, listener) in listeners.ToArray())
                if (listenerType == type) listener(type, eventObject);
        }

        internal override void Tick() => animation.Advance(UnityEngine.Time.deltaTime);
    }
}
