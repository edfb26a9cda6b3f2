/*
 * Serializable per-banner settings: an on flag, which banner network (default NONE), size (default
 * SmartBanner) and position.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class CABannerMediationDetails
{
    public bool enabled;
    public AdNetworkNameBanner adType = AdNetworkNameBanner.NONE;
    public BannerSize size = BannerSize.SmartBanner;
    public BannerPosition position;
}
