/*
 * Android implementation of the promotion interface that forwards calls to static Java methods.
 * Initialize loads the UnityWrapper class into a field, while each other native call opens
 * Unity3dHelper in a using block and disposes it after a single call. C# callbacks are wrapped in
 * AndroidJavaProxy objects so that Java can call back into Unity. The square display methods are
 * empty on this platform, and ShowTelbetorPromo reuses RequestTelbetorPromo.
 */
using UnityEngine;

namespace Telbetor
{
    class TelbetorPromotionAndroid : TelbetorPromotionInterface
    {
        private AndroidJavaClass unityWrapperClass = null;

        public void Initialize()
        {
            Log.Debug("Android SDK native initialized.");

            unityWrapperClass = new AndroidJavaClass("com.telbetor.promotion.Unity3d.UnityWrapper");
        }

        public void RegisterErrorCallback(System.Action<string> message)
        {
            AndroidOnErrorProxy onErrorProxy = new AndroidOnErrorProxy(message);
            using (AndroidJavaClass helper = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
            {
                // The proxy is stored in a Java static field, so the latest registration replaces
                // any earlier one.
                helper.SetStatic("errorCallback", onErrorProxy);
            }
        }

        public GDPROptInStatus IsGDPROptIn()
        {
            GDPROptInStatus isGdprOptin;
            using (AndroidJavaClass helper = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
            {
                // The Java int is cast straight to GDPROptInStatus, so the Java numbering must
                // match the enum's values.
                isGdprOptin = (GDPROptInStatus)helper.CallStatic<int>("IsTelbetorGdprOptin");
            }
            Log.Debug("Android IsGDPR Optin : " + isGdprOptin);

            return isGdprOptin;
        }

        public void RequestTelbetorPromo(System.Action<int> callback, System.Action closedCallback)
        {
            Log.Debug("Android requesting telbetor crosspromo.");

            using (AndroidJavaClass helper = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
            {
                // The int proxy receives the load result, and the simple callback fires on close;
                // through AndroidSimpleCallback, the close action runs on the next Unity Update.
                helper.CallStatic("ShowPromotion", new AndroidIntResultProxy(callback), new AndroidSimpleCallback(closedCallback));
            }
        }

        public void ShowGDPR(System.Action<bool> callback)
        {
            Log.Debug("Android showing GDPR.");

            using (AndroidJavaClass helper = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
            {
                helper.CallStatic("OpenTelbetorGdprWindow", new AndroidBoolResultProxy(callback));
            }
        }

        public bool IsInGDPRCountry()
        {
            bool isGdpr;
            using (AndroidJavaClass helper = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
            {
                isGdpr = helper.CallStatic<bool>("IsTelbetorCountryGdpr");
            }
            Log.Debug("Android isInGDPRCountry : " + isGdpr.ToString());

            return isGdpr;
        }

        public void FetchSquare(System.Action squareReadyCallback)
        {
        }

        public void ShowSquare(Vector2 normalizedCoordinates)
        {
        }

        public void RemoveSquare()
        {
        }

        public void UpdateSquareTransform(Vector2 normalizedCoordinates, Vector2 normalizedSize, float rotation)
        {
        }

        public string GetSquareURL()
        {
            using (AndroidJavaClass helper = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
            {
                // Returning inside the using block still disposes the helper after the string is
                // read.
                return helper.CallStatic<string>("GetCrossPromoURL");
            }
        }

        public void ShowTelbetorPromo(System.Action closedCallback, System.Action<int> promotionResult)
        {
            // The wrapping lambda tolerates a null promotionResult, while closedCallback is passed
            // through unchanged.
            RequestTelbetorPromo((i) => {
                if (promotionResult != null) promotionResult(i);
            }, closedCallback);
        }
    }
}
