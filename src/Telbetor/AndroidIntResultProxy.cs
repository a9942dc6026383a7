/*
 * Adapts a C# int callback to the Java IntResultCallback interface through the generic
 * AndroidResultProxy base.
 */
using UnityEngine;

namespace Telbetor
{
    class AndroidIntResultProxy : AndroidResultProxy<int>
    {

        public AndroidIntResultProxy(System.Action<int> callback) : base("com.telbetor.promotion.Unity3d.IntResultCallback", callback)
        {
        }
    }
}
