/*
 * Runs callbacks from other threads on Unity's main thread. RunInUpdate queues an action under a
 * lock, and the singleton's Update drains the queue once per frame. Initialize must be called on
 * the main thread before Instance is read; it creates a hidden GameObject that survives scene
 * loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Telbetor
{
    class UnityMainThreadExecuter : MonoBehaviour
    {

        private static UnityMainThreadExecuter instance;
        private List<System.Action> updateActions = new List<System.Action>();

        public static UnityMainThreadExecuter Instance
        {
            get
            {
                if (instance == null)
                {
                    throw new Exception("UnityMainThreadExecuter must be initialized in the main thread.");
                }

                return instance;
            }
            private set
            {
                instance = value;
            }
        }

        public static void Initialize()
        {
            // Repeat calls return early, so only one executer object is created.
            if (instance != null)
                return;

            var go = new GameObject("__TelbetorMainThreadExecuter");
            go.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(go);
            instance = go.AddComponent<UnityMainThreadExecuter>();
        }

        public void RunInUpdate(System.Action action)
        {
            lock (updateActions)
            {
                updateActions.Add(action);
            }
        }

        void Update()
        {
            // The count is read without the lock as a quick check; an action added just after it
            // runs on the next frame.
            if (updateActions.Count() > 0)
            {
                List<System.Action> actions;
                lock (updateActions)
                {
                    // The actions are run from a copy, outside the lock, so an action that calls
                    // RunInUpdate adds to the emptied list and runs on the next frame.
                    actions = new List<System.Action>(updateActions);
                    updateActions.Clear();
                }

                foreach (var action in actions)
                {
                    // An exception from one action skips the rest of this batch, and those actions
                    // are already removed from the queue.
                    action();
                }
            }
        }
    }
}
