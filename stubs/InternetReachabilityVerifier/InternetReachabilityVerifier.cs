// Stand-in for the Internet Reachability Verifier asset: the net is verified unless the host says offline.
using System.Collections.Generic;
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
    public enum Status { Offline, PendingVerification, Error, Mismatch, NetVerified }

    public delegate void StatusChangedDelegate(Status newStatus);

    public event StatusChangedDelegate statusChangedDelegate;

    static readonly List<InternetReachabilityVerifier> sLive = new List<InternetReachabilityVerifier>();
    static InternetReachabilityVerifier sInstance;
    internal static bool sOffline;

    public static InternetReachabilityVerifier Instance
    {
        get { return sInstance; }
    }

    public Status status
    {
        get { return sOffline ? Status.Offline : Status.NetVerified; }
    }

    /// <summary>For the host: switches the network off or on; every live verifier raises its event on a change.</summary>
    public static void SetOffline(bool offline)
    {
        if (offline == sOffline)
        {
            return;
        }
        sOffline = offline;
        foreach (InternetReachabilityVerifier v in sLive.ToArray())
        {
            if (v != null && v.statusChangedDelegate != null)
            {
                v.statusChangedDelegate(v.status);
            }
        }
    }

    // A singleton kept across scene loads: a later copy removes itself.
    void Awake()
    {
        if (sInstance != null && sInstance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        sInstance = this;
        sLive.Add(this);
    }

    void OnDestroy()
    {
        sLive.Remove(this);
        if (sInstance == this)
        {
            sInstance = sLive.Count > 0 ? sLive[sLive.Count - 1] : null;
        }
    }
}
