/*
 * Implements the Java SimpleCallback interface so native code can call OnCallback. The stored C#
 * action is then queued to run on Unity's main thread rather than on the calling Java thread.
 */
using UnityEngine;

namespace Telbetor
{
    class AndroidSimpleCallback : AndroidJavaProxy
    {
        private System.Action callback;
        public AndroidSimpleCallback(System.Action callback) : base("com.telbetor.promotion.Unity3d.SimpleCallback")
        {
            this.callback = callback;
        }

        public void OnCallback()
        {
            if (callback != null)
            {
                // Queuing defers the call to the next Update; Instance throws if
                // UnityMainThreadExecuter.Initialize has not run yet.
                UnityMainThreadExecuter.Instance.RunInUpdate(() =>
                {
                    this.callback();
                });
            }
        }

    }
}
