// Stand-in for the Unity engine's rendering, animation and audio (UnityEngine, UnityEngine.Audio):
// nothing is drawn or heard; animator parameters, played states and playback time are kept for a
// host to read. Written from what src/ calls; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1;
        // Host side: the last state asked for with Play.
        public string playedState;

        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public void Play(string stateName) { playedState = stateName; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // Plays a clip for its length in frame time, then stops or, with loop, starts over.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }
        float playedTime;

        public void Play()
        {
            isPlaying = clip != null && enabled && gameObject.activeInHierarchy;
            playedTime = 0;
        }

        public void Stop() { isPlaying = false; }

        internal void Tick(float deltaTime)
        {
            if (!isPlaying) return;
            if (clip == null) {
                isPlaying = false;
                return;
            }
            playedTime += deltaTime;
            if (playedTime < clip.length) return;
            if (loop) playedTime -= clip.length;
            else isPlaying = false;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixerSnapshot : Object
    {
        // Host side: the snapshot last transitioned to.
        public static AudioMixerSnapshot inForce;
        public void TransitionTo(float timeToReach) { inForce = this; }
    }
}
