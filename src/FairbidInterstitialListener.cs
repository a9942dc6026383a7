/*
 * Forwards Fyber interstitial events to optional callbacks. Show, hide and show failure invoke
 * onShow, onHide and onShowFailure, and an unavailable placement invokes onFailed. Click,
 * available and request-start events do nothing, and no placement id or impression data is passed
 * on.
 */
using System;
using UnityEngine;

public class FairbidInterstitialListener : Fyber.InterstitialListener {
    public Action onShow;
    public Action onShowFailure;
    public Action onHide;
    public Action onFailed;

    public void OnShow(string placementId, Fyber.ImpressionData impressionData) {
            onShow?.Invoke();
    }
    
    public void OnClick(string placementId) {
    }
    
    public void OnHide(string placementId) {
            onHide?.Invoke();
    }
    
    public void OnShowFailure(string placementId, Fyber.ImpressionData impressionData) {
            onShowFailure?.Invoke();
    }
    
    public void OnAvailable(string placementId) {
    }
    
    public void OnUnavailable(string placementId) {
            onFailed?.Invoke();
    }
    
    public void OnRequestStart(string placementId) {
    }
}
