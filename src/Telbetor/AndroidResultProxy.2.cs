using System;
using UnityEngine;

namespace Telbetor
{
    /// <summary>
    /// T must be a type JNI can pass into OnResult.
    /// </summary>
    class AndroidResultProxy<T> : AndroidJavaProxy
    {
        private System.Action<T> callback;

        public AndroidResultProxy(string type, System.Action<T> callback) : base(type)
        {
            this.callback = callback;
        }

        /// <summary>
        /// Called from a native thread, so the callback is deferred to the main thread.
        /// </summary>
        public void OnResult(T arg)
        {
            UnityMainThreadExecuter.Instance.RunInUpdate(() =>
            {
                // Null is checked when the queued action runs, not when the result arrives.
                if (callback != null)
                    callback(arg);
            });
        }
    }
}
