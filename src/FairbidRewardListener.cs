/*
 * Forwards Fyber rewarded-ad events to two callbacks and logs each event by name. Hiding the ad
 * invokes OnClosed. Completion invokes OnComplete only when the SDK reports the user as rewarded.
 */
using System;
using UnityEngine;

public class FairbidRewardListener : Fyber.RewardedListener {
    public Action OnComplete;
    public Action OnClosed;
    
    public void OnShow(string placementId, Fyber.ImpressionData impressionData) {
        Debug.Log("FairbidRewardListener.OnShow");
    }
    
    public void OnClick(string placementId) {
        Debug.Log("FairbidRewardListener.OnClick");
    }
    
    public void OnHide(string placementId) {
        Debug.Log("FairbidRewardListener.OnHide");
        OnClosed?.Invoke();
    }

    /// <summary>
    /// Show failure and unavailability are only logged. Neither callback fires, so a caller waiting
    /// on OnClosed hears nothing from these events.
    /// </summary>
    public void OnShowFailure(string placementId, Fyber.ImpressionData impressionData) {
        Debug.Log("FairbidRewardListener.OnShowFailure");
    }
    
    public void OnAvailable(string placementId) {
        Debug.Log("FairbidRewardListener.OnAvailable");
    }
    
    public void OnUnavailable(string placementId) {
        Debug.Log("FairbidRewardListener.OnUnavailable");
    }
    
    public void OnCompletion(string placementId, bool userRewarded) {
        Debug.Log("FairbidRewardListener.OnCompletion");

        // A completion without a reward invokes nothing here.
        if (userRewarded)
        {
            OnComplete?.Invoke();
        }
    }
    
    public void OnRequestStart(string placementId) {
        Debug.Log("FairbidRewardListener.OnRequestStart");
    }
}
