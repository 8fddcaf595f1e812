// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The stand-in's frame loop, for the player and for tests. Each frame advances game time by
    /// FrameStep (1/30 s, times Time.timeScale), then runs: pending scene loads, Start of new
    /// scripts, Update, due Invokes, coroutines, Animation states (and their events), LateUpdate,
    /// end-of-frame coroutines, and the destructions asked for by Object.Destroy.
    /// </summary>
    public static class EngineLoop
    {
        #region Constants
        /// <summary>
        /// The fixed length of one frame in seconds (before Time.timeScale).
        /// </summary>
        public const float FrameStep = 1.0f / 30.0f;
        #endregion

        #region Fields
        private static readonly List<GameObject> m_GameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> m_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Animation> m_Animations = new List<Animation>();
        private static readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> m_Invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, double>> m_PendingDestroys = new List<KeyValuePair<Object, double>>();
        private static readonly List<Exception> m_Exceptions = new List<Exception>();
        private static double m_GameTime;
        private static int m_FrameCount;
        private static bool m_BeforeEndOfFrame;
        #endregion

        #region Properties
        /// <summary>
        /// Exceptions thrown by script messages, coroutines and Invokes. The engine logs them (as
        /// Debug.LogException) and goes on; tests can read them here.
        /// </summary>
        public static List<Exception> Exceptions
        {
            get { return m_Exceptions; }
        }

        /// <summary>
        /// Game time in seconds, kept in double precision.
        /// </summary>
        internal static double GameTime
        {
            get { return m_GameTime; }
        }

        /// <summary>
        /// Number of frames run since the start or the last Reset.
        /// </summary>
        internal static int FrameCount
        {
            get { return m_FrameCount; }
        }

        /// <summary>
        /// True inside a frame before its end-of-frame phase.
        /// </summary>
        internal static bool IsBeforeEndOfFrame
        {
            get { return m_BeforeEndOfFrame; }
        }
        #endregion

        #region Public entry points
        /// <summary>
        /// Runs the given number of frames.
        /// </summary>
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        /// <summary>
        /// Runs as many frames as cover the given number of seconds at the fixed step.
        /// </summary>
        public static void RunFor(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
            RunFrames(Math.Max(frames, 0));
        }

        /// <summary>
        /// Sends OnApplicationPause(paused) to every active script, as the engine does when the
        /// application goes to the background and comes back.
        /// </summary>
        public static void PauseApplication(bool paused)
        {
            foreach (MonoBehaviour behaviour in m_Behaviours.ToArray())
            {
                if (!behaviour.IsDestroyed && behaviour.IsAwoken && behaviour.isActiveAndEnabled)
                {
                    MessageCache.Send(behaviour, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>
        /// For tests: destroys every GameObject at once without callbacks, drops coroutines, Invokes
        /// and pending destructions, resets Time and the scenes, and clears the records kept for
        /// tests (Debug.History, Exceptions, Application.OpenedUrls, SceneManager.LoadedSceneNames,
        /// AndroidJavaObject.AllCalls) and the Resources cache. PlayerPrefs are left as stored.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in m_GameObjects.ToArray())
            {
                if (!go.IsDestroyed)
                {
                    go.DestroyNow(false);
                }
            }
            m_GameObjects.Clear();
            m_Behaviours.Clear();
            m_Animations.Clear();
            foreach (Coroutine coroutine in m_Coroutines)
            {
                coroutine.Stop();
            }
            m_Coroutines.Clear();
            m_Invokes.Clear();
            m_PendingDestroys.Clear();
            m_Exceptions.Clear();
            m_GameTime = 0.0;
            m_FrameCount = 0;
            m_BeforeEndOfFrame = false;
            Time.ResetScale();
            Debug.History.Clear();
            Application.ResetState();
            AndroidJavaObject.AllCalls.Clear();
            Resources.ClearCache();
            SceneManagement.SceneManager.ResetState();
        }
        #endregion

        #region Frame
        private static void RunFrame()
        {
            m_FrameCount++;
            m_GameTime += FrameStep * Time.timeScale;
            m_BeforeEndOfFrame = true;
            try
            {
                SceneManagement.SceneManager.CompletePendingOperations();
                RunStarts();
                foreach (MonoBehaviour behaviour in m_Behaviours.ToArray())
                {
                    if (behaviour.IsUpdatable)
                    {
                        SendIfDeclared(behaviour, "Update");
                    }
                }
                RunInvokes();
                RunCoroutines(false);
                foreach (Animation animation in m_Animations.ToArray())
                {
                    animation.Tick(Time.deltaTime);
                }
                foreach (MonoBehaviour behaviour in m_Behaviours.ToArray())
                {
                    if (behaviour.IsUpdatable)
                    {
                        SendIfDeclared(behaviour, "LateUpdate");
                    }
                }
                m_BeforeEndOfFrame = false;
                RunCoroutines(true);
                RunDestroys();
            }
            finally
            {
                m_BeforeEndOfFrame = false;
            }
        }

        private static void SendIfDeclared(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = MessageCache.Find(behaviour.GetType(), message, 0);
            if (method != null)
            {
                MessageCache.Call(behaviour, method, null);
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                bool ranAny = false;
                foreach (MonoBehaviour behaviour in m_Behaviours.ToArray())
                {
                    if (!behaviour.IsStarted && behaviour.IsAwoken && !behaviour.IsDestroyed && behaviour.isActiveAndEnabled)
                    {
                        ranAny = true;
                        behaviour.RunStartIfDue();
                    }
                }
                if (!ranAny)
                {
                    return;
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in m_Invokes.ToArray())
            {
                if (entry.m_Cancelled || entry.m_Owner.IsDestroyed)
                {
                    m_Invokes.Remove(entry);
                    continue;
                }
                if (m_GameTime + 1e-6 < entry.m_DueTime)
                {
                    continue;
                }
                if (entry.m_RepeatRate > 0.0)
                {
                    entry.m_DueTime += entry.m_RepeatRate;
                }
                else
                {
                    m_Invokes.Remove(entry);
                }
                MethodInfo method = MessageCache.Find(entry.m_Owner.GetType(), entry.m_MethodName, 0);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + entry.m_Owner.GetType().Name + "." + entry.m_MethodName + " couldn't be called.");
                    continue;
                }
                MessageCache.Call(entry.m_Owner, method, null);
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in m_Coroutines.ToArray())
            {
                if (coroutine.IsReady(endOfFrame))
                {
                    coroutine.Step();
                }
            }
            m_Coroutines.RemoveAll(c => c.IsDone);
        }

        private static void RunDestroys()
        {
            List<Object> due = new List<Object>();
            for (int i = m_PendingDestroys.Count - 1; i >= 0; i--)
            {
                if (m_GameTime + 1e-6 >= m_PendingDestroys[i].Value)
                {
                    due.Insert(0, m_PendingDestroys[i].Key);
                    m_PendingDestroys.RemoveAt(i);
                }
            }
            foreach (Object obj in due)
            {
                if (!obj.IsDestroyed)
                {
                    obj.DestroyNow(true);
                }
            }
        }
        #endregion

        #region Registration (engine use)
        /// <summary>
        /// Adds a new GameObject to the live list.
        /// </summary>
        internal static void RegisterGameObject(GameObject go)
        {
            m_GameObjects.Add(go);
        }

        /// <summary>
        /// Removes a destroyed GameObject from the live list.
        /// </summary>
        internal static void UnregisterGameObject(GameObject go)
        {
            m_GameObjects.Remove(go);
        }

        /// <summary>
        /// The live GameObjects, in creation order (the list itself: callers must not change the
        /// scene while they walk it).
        /// </summary>
        internal static List<GameObject> GameObjectList
        {
            get { return m_GameObjects; }
        }

        /// <summary>
        /// The live GameObjects, in creation order (a copy).
        /// </summary>
        internal static GameObject[] LiveGameObjects()
        {
            return m_GameObjects.ToArray();
        }

        /// <summary>
        /// Adds a new component; scripts join the Start/Update lists.
        /// </summary>
        internal static void RegisterComponent(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                m_Behaviours.Add(behaviour);
            }
            Animation animation = component as Animation;
            if (animation != null)
            {
                m_Animations.Add(animation);
            }
        }

        /// <summary>
        /// Removes a destroyed component from the lists.
        /// </summary>
        internal static void UnregisterComponent(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                m_Behaviours.Remove(behaviour);
            }
            Animation animation = component as Animation;
            if (animation != null)
            {
                m_Animations.Remove(animation);
            }
        }

        /// <summary>
        /// Adds a started coroutine.
        /// </summary>
        internal static void RegisterCoroutine(Coroutine coroutine)
        {
            m_Coroutines.Add(coroutine);
        }

        /// <summary>
        /// The running coroutines of a script.
        /// </summary>
        internal static List<Coroutine> CoroutinesOf(MonoBehaviour owner)
        {
            List<Coroutine> result = new List<Coroutine>();
            foreach (Coroutine coroutine in m_Coroutines)
            {
                if (coroutine.Owner == (object)owner && !coroutine.IsDone)
                {
                    result.Add(coroutine);
                }
            }
            return result;
        }

        /// <summary>
        /// Adds a pending Invoke.
        /// </summary>
        internal static void RegisterInvoke(InvokeEntry entry)
        {
            m_Invokes.Add(entry);
        }

        /// <summary>
        /// Cancels the pending Invokes of a script (all, or those of one method name).
        /// </summary>
        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry entry in m_Invokes.ToArray())
            {
                if (entry.m_Owner == (object)owner && (methodName == null || entry.m_MethodName == methodName))
                {
                    entry.m_Cancelled = true;
                    m_Invokes.Remove(entry);
                }
            }
        }

        /// <summary>
        /// True when the script has a pending Invoke (of the given method name when not null).
        /// </summary>
        internal static bool HasInvoke(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry entry in m_Invokes)
            {
                if (entry.m_Owner == (object)owner && !entry.m_Cancelled && (methodName == null || entry.m_MethodName == methodName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Queues a destruction for the end of the frame in which delay seconds have passed.
        /// </summary>
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            m_PendingDestroys.Add(new KeyValuePair<Object, double>(obj, m_GameTime + Math.Max(0.0f, delay)));
        }

        /// <summary>
        /// Logs an exception thrown by script code and keeps it in Exceptions.
        /// </summary>
        internal static void ReportException(Exception exception, Object context)
        {
            m_Exceptions.Add(exception);
            Debug.LogException(exception, context);
        }
        #endregion
    }
}
