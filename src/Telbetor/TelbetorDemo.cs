/*
 * Logs each SDK callback and drives the SDK from UI button methods. A square fetch leads to
 * OnSquareReady, which shows the square at (400, 600). The flow is treated as finished when a
 * promotion closes or when loading fails with the undefined-error result.
 */
using UnityEngine;

namespace Telbetor
{
    public class TelbetorDemo : TelbetorCallbackBehaviour
    {

        public override void OnGDPRResult(TelbetorPromo.OnGDPRResultArgs args)
        {
            Debug.Log("TelbetorPromotionController > OnGDPRResult : Invoked. Accepted : " + args.HasBeenAccepted);
        }

        public override void OnPromotionLoadResult(TelbetorPromo.OnPromotionResultArgs args)
        {
            Debug.Log("TelbetorPromotionController > OnPromotionResult : Invoked. Result : " + args.PromotionResult.ToString());
            // Only the undefined-error result ends the flow here; every other load result waits
            // for OnPromotionClosed.
            if (args.PromotionResult == TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum.PROMOTION_FAILED_UNDEFINED_ERROR)
            {
                SDKFlowFinished();
            }
        }

        public override void OnPromotionClosed()
        {
            Debug.Log("TelbetorPromotionController > OnPromotionClosed : Invoked.");
            SDKFlowFinished();
        }

        private void SDKFlowFinished()
        {
            Debug.Log("All is done");
        }

        public override void OnSquareReady()
        {
            Debug.Log("TelbetorPromotionController > OnSquareReady.");
            // The square is shown from the ready callback rather than from the button, so showing
            // follows a completed fetch.
            TelbetorPromo.ShowSquare(new Vector2(400, 600));
        }

        public void OnShowSquare()
        {
            TelbetorPromo.FetchSquare();
        }

        public void OnRemoveSquare()
        {
            TelbetorPromo.RemoveSquare();

        }

        public void OnVideoButton()
        {
            TelbetorPromo.RequestTelbetorPromo(false);
        }

        public void OnCheckGDPRButton()
        {
            Debug.LogFormat("Is in GDPR country {0}", TelbetorPromo.IsInGDPRCountry());
        }

        public void OnShowGDPRButton()
        {
            TelbetorPromo.ShowGDPR();
        }
    }
}
