/*
 * Forwards Fyber banner events to two optional callbacks. OnError and OnLoad log and then invoke
 * onError or onLoad, without passing on the placement id or error text. Show, click and
 * request-start events are ignored.
 */
using System;
using UnityEngine;

public class FairbidBannerListener : Fyber.BannerListener {
    public Action onError;
    public Action onLoad;

    public void OnError(string placementId, string error) {
        Debug.Log("FairbidBannerListener.OnError");
        onError?.Invoke();
    }
    
    public void OnLoad(string placementId) {
        Debug.Log("FairbidBannerListener.OnLoad");
        onLoad?.Invoke();
    }
    
    public void OnShow(string placementId, Fyber.ImpressionData impressionData) {
    }
    
    public void OnClick(string placementId) {
    }
    
    public void OnRequestStart(string placementId) {
    }
}
