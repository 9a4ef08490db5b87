/*
 * Forwards ad work to AdsFyber: enabling and disabling pass straight through, Start initialises it
 * with the two availability handlers, and each change in rewarded-video availability is relayed to
 * every registered callback. The query and show methods return AdsFyber's answers unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's door to the ad network: it runs AdsFyber on this object and tells the views that
/// registered when a rewarded video becomes available or not.
/// </summary>
public class AdsManager : SingletonMono<AdsManager>
{
    public enum AdsVideoEndError
    {
        None,
        UserCancel
    }

    private List<Action<bool>> adsAvailableCallbacks = new List<Action<bool>>();

    private void OnEnable()
    {
        AdsFyber.Instance.OnEnable();
    }

    private void OnDisable()
    {
        AdsFyber.Instance.OnDisable();
    }

    private void Start()
    {
        AdsFyber.Instance.Init(OnVideoAvailable, OnOfferWallAvailable);
    }

    private void OnVideoAvailable(bool available)
    {
        // Iterates over a copy, so a callback that registers or unregisters during the call does
        // not break the loop.
        foreach (Action<bool> callback in adsAvailableCallbacks.ToArray())
        {
            callback(available);
        }
    }

    private void OnOfferWallAvailable(bool available)
    {
    }

    public void RegisterAdsAvailableCallback(Action<bool> callback)
    {
        adsAvailableCallbacks.Add(callback);
    }

    public void UnRegisterAdsAvailableCallback(Action<bool> callback)
    {
        // List.Remove drops only the first match, so a callback registered twice stays registered
        // once.
        adsAvailableCallbacks.Remove(callback);
    }

    public bool IsVideoAvaiable()
    {
        return AdsFyber.Instance.IsVideoAvaiable();
    }

    public bool ShowVideo(Action<AdsVideoEndError> callback)
    {
        return AdsFyber.Instance.PlayRewardVideo(callback);
    }

    public bool IsOfferWallAvaiable()
    {
        return AdsFyber.Instance.IsOfferWallAvaiable();
    }

    public bool ShowOfferWall(Action<int> callback)
    {
        return AdsFyber.Instance.ShowOfferWall(callback);
    }
}
