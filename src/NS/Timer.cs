using System;
using System.Collections.Generic;
using UnityEngine;

namespace NS
{
    /// <summary>
    /// Runs callbacks once after a delay, on the frame loop. Waiting callbacks belong to the scene
    /// and end with it.
    /// </summary>
    public class Timer : MonoBehaviour
    {
        private readonly List<KeyValuePair<float, Action>> waiting = new List<KeyValuePair<float, Action>>();

        private static Timer instance;

        public static Timer Instance()
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(Timer)) as Timer;
                if (instance == null)
                {
                    GameObject go = new GameObject("<" + typeof(Timer).Name + ">");
                    instance = go.AddComponent<Timer>();
                }
            }
            return instance;
        }

        /// <summary>
        /// Runs callback once, in the first frame at or after milliseconds have passed. Callbacks
        /// due together run in the order they were set.
        /// </summary>
        public static void setTimeout(Action callback, int milliseconds)
        {
            List<KeyValuePair<float, Action>> waiting = Instance().waiting;
            float due = Time.time + milliseconds / 1000f;
            int later = waiting.FindIndex(w => w.Key > due);
            waiting.Insert(later < 0 ? waiting.Count : later, new KeyValuePair<float, Action>(due, callback));
        }

        void Update()
        {
            while (waiting.Count > 0 && waiting[0].Key <= Time.time)
            {
                Action callback = waiting[0].Value;
                waiting.RemoveAt(0);
                callback();
            }
        }
    }
}
