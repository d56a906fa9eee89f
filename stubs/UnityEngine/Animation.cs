// Stand-in for Unity's Animator and ParticleSystem (UnityEngine). The animator plays named states and sends the
// animation events that the scene sets on a state, as messages to its object, when the state's time passes them.
// The particle system emits a burst at the start of each cycle, whose particles live for their lifetime and collide
// with the colliders within its reach.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour, ITickable
    {
        private readonly List<AnimationEvent> _events = new List<AnimationEvent>();
        private string _state;
        private float _stateTime;

        public float speed = 1f;
        public bool applyRootMotion;

        /// <summary>
        /// The state that plays now. Not a Unity member: the host shows it.
        /// </summary>
        public string currentState
        {
            get { return _state; }
        }

        /// <summary>
        /// Sets an animation event on a state: at the state's time, functionName is sent to the object with the
        /// parameter. Not a Unity member: it stands for the events on the state's clip.
        /// </summary>
        public void AddEvent(string stateName, float time, string functionName, object parameter = null)
        {
            _events.Add(new AnimationEvent { stateName = stateName, time = time, functionName = functionName, parameter = parameter });
        }

        /// <summary>
        /// Plays the state from its start, or lets it go on when it already plays.
        /// </summary>
        public void Play(string stateName)
        {
            if (_state != stateName)
            {
                _state = stateName;
                _stateTime = 0f;
            }
        }

        void ITickable.Tick()
        {
            if (_state == null || !isActiveAndEnabled)
            {
                return;
            }
            float before = _stateTime;
            string state = _state;
            _stateTime += Time.deltaTime * speed;
            foreach (AnimationEvent e in _events.ToArray())
            {
                if (e.stateName == state && e.time >= before && e.time < _stateTime && _state == state && !destroyed)
                {
                    gameObject.SendMessage(e.functionName, e.parameter, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        private sealed class AnimationEvent
        {
            public string stateName;
            public float time;
            public string functionName;
            public object parameter;
        }
    }

    public class ParticleSystem : Component, ITickable
    {
        private bool _playing;
        private float _time;

        public bool playOnAwake = true;
        public bool loop = true;
        public float duration = 1f;
        public float lifetime = 1f;

        /// <summary>
        /// How far the particles reach: colliders within it get OnParticleCollision. Not a Unity member.
        /// </summary>
        public float reach;

        public bool isPlaying
        {
            get { return _playing; }
        }

        public int particleCount
        {
            get { return _playing && (loop ? _time % duration : _time) < lifetime ? 1 : 0; }
        }

        public void Play()
        {
            _playing = true;
            _time = 0f;
        }

        public void Stop()
        {
            _playing = false;
        }

        internal override void EngineActivate()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        void ITickable.Tick()
        {
            if (!_playing)
            {
                return;
            }
            _time += Time.deltaTime;
            if (!loop && _time >= Mathf.Max(duration, lifetime))
            {
                _playing = false;
                return;
            }
            if (particleCount > 0 && reach > 0f)
            {
                foreach (Object o in Engine.FindObjects(typeof(Collider)))
                {
                    Collider c = (Collider)o;
                    if (c.enabled && !destroyed && Vector3.Distance(c.bounds.center, transform.position) <= reach)
                    {
                        gameObject.SendMessage("OnParticleCollision", c.gameObject, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }
}
