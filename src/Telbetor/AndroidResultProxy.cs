/*
 * Java interface proxies through which the Android promo plugin calls back into C#. Each proxy
 * holds a C# delegate. When the Java side calls OnError or OnResult, the proxy does not invoke the
 * delegate directly but queues it through UnityMainThreadExecuter.RunInUpdate. A null callback
 * makes the call do nothing.
 */
using System;
using UnityEngine;

namespace Telbetor
{
    class AndroidOnErrorProxy : AndroidJavaProxy
    {
        System.Action<string> callback;

        public AndroidOnErrorProxy(System.Action<string> callback) : base("com.telbetor.promotion.Unity3d.Unity3dHelper.OnErrorCallback")
        {
            this.callback = callback;
        }

        public void OnError(string message)
        {
            if (callback != null)
            {
                UnityMainThreadExecuter.Instance.RunInUpdate(() => { callback.Invoke(message); });
            }
        }
    }

    class AndroidResultProxy<T> : AndroidJavaProxy
    {
        System.Action<T> callback;

        /// <summary>
        /// Subclasses pass in the Java interface name, as AndroidBoolResultProxy does for a bool
        /// callback. T has to match the value type the Java side sends.
        /// </summary>
        public AndroidResultProxy(string javaClassName, System.Action<T> callback) : base(javaClassName)
        {
            this.callback = callback;
        }

        public void OnResult(T result)
        {
            if (callback != null)
            {
                UnityMainThreadExecuter.Instance.RunInUpdate(() => { callback.Invoke(result); });
            }
        }
    }
    class AndroidBoolResultProxy : AndroidResultProxy<bool>
    {
        public AndroidBoolResultProxy(System.Action<bool> callback) : base("com.telbetor.promotion.Unity3d.BoolResultCallback", callback)
        {

        }
    }
}
