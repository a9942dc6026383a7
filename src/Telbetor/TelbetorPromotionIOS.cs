/*
 * iOS version of the promotion interface. Every method except IsInGDPRCountry, which returns
 * false, has an empty body, so callbacks passed to ShowGDPR, FetchSquare or ShowTelbetorPromo are
 * never invoked.
 */
using System;
using UnityEngine;

namespace Telbetor
{
    class TelbetorPromotionIOS : TelbetorPromotionInterface
    {

        public void Initialize()
        {
        }

        public void ShowTelbetorPromo(System.Action closedCallback, System.Action<int> promotionResult)
        {
        }

        public void ShowSquare(Vector2 screenSpaceCoordinates)
        {
        }

        public void FetchSquare(System.Action squareReadyCallback)
        {
        }

        public void RemoveSquare()
        {
        }

        public bool IsInGDPRCountry()
        {
            return false;
        }

        public void ShowGDPR(Action<bool> callback)
        {
        }
    }
}
