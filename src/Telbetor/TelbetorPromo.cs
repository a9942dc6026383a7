/*
 * Static front end to the platform promo SDK. Each public call except RequestTelbetorPromo with
 * noAds set first runs Initialize. On first use, Initialize picks a platform implementation,
 * starts UnityMainThreadExecuter and initializes the implementation; later calls reuse it. Native
 * callbacks are turned into the static UnityEvents here, which TelbetorCallbackBehaviour
 * subclasses listen to. The nested classes are the argument and event types those events carry.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Telbetor
{
    public static class TelbetorPromo
    {
        /// <summary>
        /// Null until the first Initialize. The private setter means only this class can replace
        /// it.
        /// </summary>
        internal static TelbetorPromotionInterface TelbetorPromotion { get; private set; }
        internal static bool noAds = false;

        public static TelbetorPromo.OnGDPRResult onGDPRResult = new TelbetorPromo.OnGDPRResult();
        public static TelbetorPromo.OnPromotionResult onPromotionResult = new TelbetorPromo.OnPromotionResult();
        public static UnityEvent onPromotionClosed = new UnityEvent();
        public static TelbetorPromo.OnErrorRaised onErrorRaised = new TelbetorPromo.OnErrorRaised();
        public static UnityEvent onSquareReady = new UnityEvent();

        internal static void Initialize()
        {
            // The null check runs setup once. The property is assigned before the executer and SDK
            // Initialize calls, so if either of those throws, they are not retried later.
            if (TelbetorPromotion == null)
            {                
                Debug.Log("Telbetor runtime SDK version : " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version);

                TelbetorPromotion = GetTelbetorPromotionInstance();
                UnityMainThreadExecuter.Initialize();
                TelbetorPromotion.Initialize();
            }
        }

        /// <summary>
        /// With noAds true the call returns before Initialize, so no event fires. The parameter
        /// hides the static noAds field, which is not read here.
        /// </summary>
        public static void RequestTelbetorPromo(bool noAds = false)
        {
            if (noAds)
                return;

            Initialize();

            TelbetorPromotion.ShowTelbetorPromo(() =>
            {
                onPromotionClosed.Invoke();
            }, (int i) =>
            {
                // The native result code covers both GDPR and load outcomes. Codes 3 and 4 also
                // raise onGDPRResult, with 3 meaning accepted, and every code, including those
                // two, is then cast and raised on onPromotionResult.
                if (i == (int)TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum.__PROMOTION_GDPR_ACCEPTED || i == (int)TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum.__PROMOTION_GDRP_REFUSED)
                {
                    if (onGDPRResult != null)
                        onGDPRResult.Invoke(new TelbetorPromo.OnGDPRResultArgs(i == (int)TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum.__PROMOTION_GDPR_ACCEPTED));
                }

                onPromotionResult.Invoke(new TelbetorPromo.OnPromotionResultArgs((TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum)i));
            });
        }

        public static void ShowGDPR()
        {
            Initialize();

            TelbetorPromotion.ShowGDPR((bool result) =>
            {
                if (onGDPRResult != null)
                    onGDPRResult.Invoke(new TelbetorPromo.OnGDPRResultArgs(result));
            });
        }

        /// <summary>
        /// This can throw on a platform that GetTelbetorPromotionInstance rejects.
        /// </summary>
        public static bool IsInGDPRCountry()
        {
            Initialize();

            return TelbetorPromotion.IsInGDPRCountry();
        }

        public static void FetchSquare()
        {
            Initialize();
            TelbetorPromotion.FetchSquare(() => { onSquareReady.Invoke(); });
        }

        /// <summary>
        /// A Vector3 passed alone, as GameOverScreen does with a RectTransform position, converts
        /// to Vector2 and arrives here with its z dropped.
        /// </summary>
        public static void ShowSquare(Vector2 screenSpaceCoordinates)
        {
            Initialize();
            TelbetorPromotion.ShowSquare(screenSpaceCoordinates);
        }

        public static void ShowSquare(Vector3 worldSpaceCoordinates, Camera camera)
        {
            Initialize();
            // WorldToScreenPoint returns pixel x and y plus a depth z; the conversion to Vector2
            // drops the depth.
            ShowSquare(camera.WorldToScreenPoint(worldSpaceCoordinates));
        }

        public static void RemoveSquare()
        {
            Initialize();
            TelbetorPromotion.RemoveSquare();
        }

        /// <summary>
        /// Other runtimes, such as Windows standalone or WebGL, throw on the first TelbetorPromo
        /// call.
        /// </summary>
        static TelbetorPromotionInterface GetTelbetorPromotionInstance()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return new TelbetorPromotionAndroid();

                // The macOS player shares the iOS implementation.
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.IPhonePlayer:
                    return new TelbetorPromotionIOS();

                // Each editor gets the editor implementation, so play mode does not throw.
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.LinuxEditor:
                    return new TelbetorPromotionEditor();

                default:
                    throw new Exception("Build platform not supported by Telbetor's SDK.");
            }
        }

        #region Result structures and callbacks

        [System.Serializable]
        public class OnGDPRResultArgs
        {
            /// <summary>
            /// Read-only after construction.
            /// </summary>
            public bool HasBeenAccepted { get; private set; }

            public OnGDPRResultArgs(bool accepted)
            {
                HasBeenAccepted = accepted;
            }
        }

        [System.Serializable]
        public class OnGDPRResult : UnityEvent<OnGDPRResultArgs>
        {
            
        }

        [System.Serializable]
        public class OnPromotionResultArgs
        {
            /// <summary>
            /// The values are the integer codes the native side returns. RequestTelbetorPromo casts
            /// raw ints to this enum, so the numbers must stay as they are.
            /// </summary>
            public enum PromotionResultEnum
            {
                /// <summary>Success</summary>
                PROMOTION_LOADED = 0,
                PROMOTION_LOADED_WITH_VIDEO = 1,
                /// <summary>Error</summary>
                PROMOTION_FAILED_UNDEFINED_ERROR = 2,
                /// <summary>Internal, do not use.</summary>
                __PROMOTION_GDPR_ACCEPTED = 3,
                /// <summary>Internal, do not use.</summary>
                __PROMOTION_GDRP_REFUSED = 4,
                PROMOTION_FAILED_ALREADY_IN_PROGRESS = 5
            }

            public PromotionResultEnum PromotionResult { get; private set; }

            public OnPromotionResultArgs(PromotionResultEnum result)
            {
                PromotionResult = result;
            }
        }

        [System.Serializable]
        public class OnPromotionResult : UnityEvent<OnPromotionResultArgs>
        {
            
        }
        #endregion

        #region OnError

        public class OnErrorRaisedArgs
        {
            public string Message { get; private set; }
            public OnErrorRaisedArgs(string message)
            {
                Message = message;
            }
        }

        [System.Serializable]
        public class OnErrorRaised : UnityEvent<OnErrorRaisedArgs>
        {
            
        }
        #endregion
    }
}
