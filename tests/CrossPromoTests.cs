/*
 * Tests the cross-promotion code through the demo component and the iOS callback receiver. Each
 * test launches a fresh Session. It then either matches the log lines the Debug stub writes, or
 * listens to promotion events while calling methods directly and checks, in order, what was heard.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Telbetor;
using UnityEngine;
using Xunit;

public class CrossPromoTests
{
    /// <summary>
    /// The Debug stub writes to Console.Error, so swapping in a StringWriter catches every line.
    /// logEnabled is static and may still be off from an earlier test, so it is switched on first.
    /// finally restores the stream even if the action throws.
    /// </summary>
    static string Logged(Action action)
    {
        StringWriter log = new StringWriter();
        TextWriter error = Console.Error;
        Debug.unityLogger.logEnabled = true;
        Console.SetError(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetError(error);
        }
        return log.ToString();
    }

    [Fact]
    public void DemoSquareButtonFetchesTheSquareAndShowsItWhenReady()
    {
        new Session().Launch();
        TelbetorDemo demo = UnityEngine.Object.FindObjectOfType<TelbetorDemo>();
        string log = Logged(demo.OnShowSquare);
        Assert.Matches("(?s)Square fetched.*OnSquareReady.*Square shown", log);
        Assert.Contains("Square Removed", Logged(demo.OnRemoveSquare));

        // Counts the OnSquareReady lines from one fetch while the demo is alive, then again after
        // destroying it and running a frame. One fewer line (2 then 1, say) shows that the
        // destroyed demo stopped listening.
        int heard = Regex.Matches(Logged(TelbetorPromo.FetchSquare), "OnSquareReady").Count;
        UnityEngine.Object.Destroy(demo.gameObject);
        Engine.Frame();
        Assert.Equal(heard - 1, Regex.Matches(Logged(TelbetorPromo.FetchSquare), "OnSquareReady").Count);
    }

    [Fact]
    public void PromoRequestRaisesItsResultThenItsClosedEvent()
    {
        new Session().Launch();
        List<string> events = new List<string>();
        UnityEngine.Events.UnityAction<TelbetorPromo.OnPromotionResultArgs> result = args => events.Add(args.PromotionResult.ToString());
        UnityEngine.Events.UnityAction closed = () => events.Add("closed");
        TelbetorPromo.onPromotionResult.AddListener(result);
        TelbetorPromo.onPromotionClosed.AddListener(closed);
        UnityEngine.Object.FindObjectOfType<TelbetorDemo>().OnVideoButton();
        // These events are static and outlive the Session, so listeners left on would also count
        // in later tests.
        TelbetorPromo.onPromotionResult.RemoveListener(result);
        TelbetorPromo.onPromotionClosed.RemoveListener(closed);
        Assert.Equal(new[] { "PROMOTION_LOADED", "closed" }, events);
    }

    [Fact]
    public void IosReceiverTurnsNativeMessagesIntoItsOwnEvents()
    {
        new Session().Launch();
        // The receiver type and its members are found by name through reflection, so a rename
        // fails only when the test runs.
        Component receiver = new GameObject("receiver").AddComponent(typeof(TelbetorPromo).Assembly.GetType("Telbetor.TelbetorIOSCallbackReceiver"));
        List<string> events = new List<string>();
        ((TelbetorPromo.OnPromotionResult)receiver.GetType().GetField("onPromotionResult").GetValue(receiver)).AddListener(args => events.Add(args.PromotionResult.ToString()));
        ((TelbetorPromo.OnGDPRResult)receiver.GetType().GetField("onGDPRResult").GetValue(receiver)).AddListener(args => events.Add("gdpr " + args.HasBeenAccepted));
        foreach ((string method, string value) in new[] { ("InterstitielDidLoad", "true"), ("InterstitielDidFailToLoad", ""), ("IsGdpr", "False") })
        {
            receiver.GetType().GetMethod(method).Invoke(receiver, new object[] { value });
        }
        Assert.Equal(new[] { "PROMOTION_LOADED_WITH_VIDEO", "PROMOTION_FAILED_UNDEFINED_ERROR", "gdpr False" }, events);
    }
}
