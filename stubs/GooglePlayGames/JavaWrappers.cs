// Stand-in for the sign-in service's Java wrappers (Google.Developers, Com.Google.Android.Gms),
// which only Android reaches; here they hold nothing.
using System;

namespace Google.Developers
{
    public class JavaObjWrapper
    {
        public JavaObjWrapper()
        {
        }

        public JavaObjWrapper(IntPtr rawObject)
        {
        }

        protected void CreateInstance(string className, params object[] args)
        {
        }
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
    }

    public class GoogleApiClient
    {
    }
}
