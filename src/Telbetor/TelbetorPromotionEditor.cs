/*
 * Simulates the promotion interface in the editor, where there is no native SDK. Each call logs a
 * message and, where a callback is expected, invokes it immediately with a fixed success value.
 * GDPR always reports accepted and in-country, a fetched square is ready at once, and
 * ShowTelbetorPromo reuses RequestTelbetorPromo.
 */
using UnityEngine;

namespace Telbetor
{
    class TelbetorPromotionEditor : TelbetorPromotionInterface
    {

        public void Initialize()
        {
            //Empty
        }

        public void RegisterErrorCallback(System.Action<string> message)
        {
            Log.Warning("No native SDK to debug.");
        }

        public void RequestTelbetorPromo(System.Action<int> callback, System.Action closedCallback)
        {
            Log.Debug("Promotion shown.");
            // Both callbacks run synchronously on the calling thread, result first and close
            // second, with a result of 0; a null callback throws NullReferenceException.
            callback(0);
            closedCallback();
        }

        /// <summary>
        /// This method is static and takes no parameters, so it is a separate overload from the
        /// instance ShowGDPR(Action&lt;bool&gt;) below.
        /// </summary>
        public static void ShowGDPR()
        {
            Log.Debug("GDPR Shown");
        }
        public GDPROptInStatus IsGDPROptIn()
        {
            Log.Debug("GDPR OptIn will always return GDPR_ACCEPTED in the editor.");
            return GDPROptInStatus.GDPR_ACCEPTED;
        }

        public void ShowGDPR(System.Action<bool> callback)
        {
            Log.Debug("GDPR Shown and accepted. GDPR Optin will always return true in the editor.");
            callback(true);
        }

        public bool IsInGDPRCountry()
        {
            Log.Debug("GDPR Country is true. Will always return true in the editor.");
            return true;
        }

        public void FetchSquare(System.Action squareReadyCallback)
        {
            Log.Debug("Square fetched.");

            // Invoked synchronously, so the ready handler runs before FetchSquare returns; a null
            // argument throws.
            squareReadyCallback();
        }

        public void ShowSquare(Vector2 normalizedCoordinates)
        {
            Log.Debug("Square shown.");
        }

        public void RemoveSquare()
        {
            Log.Debug("Square Removed");
        }

        public void UpdateSquareTransform(Vector2 normalizedCoordinates, Vector2 normalizedSize, float rotation)
        {

        }

        public string GetSquareURL()
        {
            return "http://www.promo-host.example/crosspromo/interstitiel_android.php?app=UnityEditor";
        }

        public void ShowTelbetorPromo(System.Action closedCallback, System.Action<int> promotionResult)
        {
            RequestTelbetorPromo((i) => {
                if (promotionResult != null) promotionResult(i);
            }, closedCallback);
        }
    }
}
