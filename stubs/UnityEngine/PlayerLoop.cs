// Stand-in for the Unity engine's player loop: a host (the example, a test) runs one frame with
// PlayerLoop.Step and clears the scene with PlayerLoop.Reset. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frameCount;
        internal static double time;

        static IEnumerable<MonoBehaviour> Running()
        {
            return components.OfType<MonoBehaviour>().Where(b => b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy).ToList();
        }

        // Runs one frame of the given length, in the engine's order.
        public static void Step(float deltaTime)
        {
            frameCount++;
            time += deltaTime;
            // This stub has no time scale, so deltaTime and unscaledDeltaTime both get the frame
            // length; Unity scales deltaTime by Time.timeScale.
            Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
                if (!b.started && b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) {
                    b.started = true;
                    b.Message("Start");
                }
            }
            // Unlike Unity, which runs FixedUpdate zero or more times a frame on a fixed timestep,
            // this stub runs it, and the 2D physics step, exactly once per Step, whatever
            // deltaTime is.
            foreach (MonoBehaviour b in Running()) b.Message("FixedUpdate");
            Physics2D.Simulate();
            foreach (MonoBehaviour b in Running()) b.Message("Update");
            foreach (Coroutine c in coroutines.ToList()) {
                if (c.startFrame < frameCount && time >= c.resumeAt - 1e-6 && coroutines.Contains(c)) Resume(c);
            }
            DG.Tweening.DOTween.Tick(deltaTime);
            foreach (AudioSource a in components.OfType<AudioSource>().ToList()) a.Tick(deltaTime);
            // Unlike Cinemachine, which places a virtual camera through its body settings, framing
            // and damping, this stub only puts each camera on its follow target's x and y and
            // keeps its own z.
            foreach (CinemachineVirtualCamera cam in components.OfType<CinemachineVirtualCamera>().ToList()) {
                if (cam.m_Follow != null) {
                    cam.transform.position = new Vector3(cam.m_Follow.position.x, cam.m_Follow.position.y, cam.transform.position.z);
                }
            }
            GUI.labels.Clear();
            foreach (MonoBehaviour b in Running()) b.Message("OnGUI");
            DestroyPending();
            Input.EndFrame();
        }

        internal static void Resume(Coroutine c)
        {
            bool more;
            try {
                more = c.routine.MoveNext();
            }
            catch (Exception e) {
                Debug.LogException(e);
                more = false;
            }
            if (!more) {
                coroutines.Remove(c);
                return;
            }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.startFrame = frameCount;
            c.resumeAt = wait == null ? 0 : time + wait.seconds;
        }

        static void DestroyPending()
        {
            List<Object> pending = toDestroy.ToList();
            toDestroy.Clear();
            foreach (Object obj in pending) {
                if (obj.destroyed) continue;
                if (obj is GameObject go) {
                    List<Transform> all = go.transform.Descendants().ToList();
                    foreach (Transform t in all) {
                        if (t.gameObject.activeInHierarchy) {
                            foreach (Component c in t.gameObject.components.ToList()) c.Deactivate();
                        }
                    }
                    go.transform.parent = null;
                    foreach (Transform t in all) {
                        foreach (Component c in t.gameObject.components) {
                            if (c.awoken) c.Message("OnDestroy");
                            c.destroyed = true;
                        }
                        t.gameObject.destroyed = true;
                        gameObjects.Remove(t.gameObject);
                    }
                }
                else if (obj is Component c) {
                    if (c.gameObject.activeInHierarchy) c.Deactivate();
                    if (c.awoken) c.Message("OnDestroy");
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
                else {
                    obj.destroyed = true;
                }
            }
            components.RemoveAll(c => c.destroyed);
            if (SceneManager.pendingScene >= 0) {
                SceneManager.buildIndex = SceneManager.pendingScene;
                SceneManager.pendingScene = -1;
            }
        }

        // Host side: destroys everything at once (with OnDisable and OnDestroy, as a scene unload does) and clears input, time and engine state, so each
        // test starts from an empty scene.
        public static void Reset()
        {
            foreach (GameObject go in gameObjects.Where(g => g.transform.parent == null).ToList()) Object.Destroy(go);
            DestroyPending();
            gameObjects.Clear();
            components.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Input.Clear();
            PlayerPrefs.DeleteAll();
            GUI.labels.Clear();
            EventSystem.current = null;
            SceneManager.buildIndex = 0;
            SceneManager.pendingScene = -1;
            Application.quitRequested = false;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            Audio.AudioMixerSnapshot.inForce = null;
            time = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
        }
    }
}
