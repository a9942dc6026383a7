/*
 * Base component for receiving promo SDK events. Awake attaches five virtual handlers to
 * TelbetorPromo's static events and OnDestroy detaches them, so a subclass overrides only the
 * handlers it needs. The iOS receiver is a message target: its methods take string arguments,
 * parse them where needed, and raise that receiver's own event instances.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Telbetor
{
    public abstract class TelbetorCallbackBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Listeners are attached in Awake and removed in OnDestroy. UnityEvent invokes them whether
        /// or not the component is enabled.
        /// </summary>
        protected virtual void Awake()
        {
            // These events are static, so a subclass that overrides Awake or OnDestroy must call
            // the base version. Otherwise listeners are never attached, or are left pointing at a
            // destroyed object.
            TelbetorPromo.onErrorRaised.AddListener(OnSDKErrorRaised);
            TelbetorPromo.onGDPRResult.AddListener(OnGDPRResult);
            TelbetorPromo.onPromotionResult.AddListener(OnPromotionLoadResult);
            TelbetorPromo.onPromotionClosed.AddListener(OnPromotionClosed);
            TelbetorPromo.onSquareReady.AddListener(OnSquareReady);
        }

        protected virtual void OnDestroy()
        {
            TelbetorPromo.onErrorRaised.RemoveListener(OnSDKErrorRaised);
            TelbetorPromo.onGDPRResult.RemoveListener(OnGDPRResult);
            TelbetorPromo.onPromotionResult.RemoveListener(OnPromotionLoadResult);
            TelbetorPromo.onPromotionClosed.RemoveListener(OnPromotionClosed);
            TelbetorPromo.onSquareReady.RemoveListener(OnSquareReady);
        }

        /// <summary>
        /// The default handlers are empty, so any event without an override is ignored.
        /// </summary>
        public virtual void OnGDPRResult(TelbetorPromo.OnGDPRResultArgs args) { }
        public virtual void OnPromotionLoadResult(TelbetorPromo.OnPromotionResultArgs args) { }
        public virtual void OnPromotionClosed() { }
        public virtual void OnSDKErrorRaised(TelbetorPromo.OnErrorRaisedArgs args) { }
        public virtual void OnSquareReady() { }
    }

    class TelbetorIOSCallbackReceiver : MonoBehaviour
    {
        /// <summary>
        /// These events are separate instances from those on TelbetorPromo, so a listener added
        /// there does not hear these callbacks.
        /// </summary>
        public TelbetorPromo.OnGDPRResult onGDPRResult = new TelbetorPromo.OnGDPRResult();
        public TelbetorPromo.OnPromotionResult onPromotionResult = new TelbetorPromo.OnPromotionResult();
        public UnityEvent onPromotionClosed = new UnityEvent();
        public TelbetorPromo.OnErrorRaised onErrorRaised = new TelbetorPromo.OnErrorRaised();
        public UnityEvent onSquareReady = new UnityEvent();
        
        /// <summary>
        /// value must parse as a bool, case-insensitively, or bool.Parse throws. "true" maps to
        /// PROMOTION_LOADED_WITH_VIDEO and "false" to PROMOTION_LOADED.
        /// </summary>
        public void InterstitielDidLoad(string value)
        {
            if (onPromotionResult != null)
            {
                bool isVideo = bool.Parse(value);
                onPromotionResult.Invoke(new TelbetorPromo.OnPromotionResultArgs(isVideo ? TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum.PROMOTION_LOADED_WITH_VIDEO : TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum.PROMOTION_LOADED));
            }
        }

        /// <summary>
        /// The string is ignored, and every load failure is reported as
        /// PROMOTION_FAILED_UNDEFINED_ERROR.
        /// </summary>
        public void InterstitielDidFailToLoad(string value)
        {
            if (onPromotionResult != null)
            {
                onPromotionResult.Invoke(new TelbetorPromo.OnPromotionResultArgs(TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum.PROMOTION_FAILED_UNDEFINED_ERROR));
            }
        }

        public void InterstitielDidClose(string value)
        {
            if (onPromotionClosed != null)
            {
                onPromotionClosed.Invoke();
            }
        }

        /// <summary>
        /// The same bool.Parse rule applies, and the parsed value becomes HasBeenAccepted directly.
        /// </summary>
        public void IsGdpr(string value)
        {
            if (onGDPRResult != null)
            {
                onGDPRResult.Invoke(new TelbetorPromo.OnGDPRResultArgs(bool.Parse(value)));
            }
        }

        public void SquareIsReady(string value)
        {
            if(onSquareReady != null)
            {
                onSquareReady.Invoke();
            }
        }
    }
}
