/*
 * Keeps one ad manager alive across scene loads; once StartAds is called, it shows an Adsetus ad
 * every 20 seconds, but only when one is loaded, until StopAds stops it.
 */
using System.Collections;
using UnityEngine;

public class AdsetusManager : MonoBehaviour
{
    public static AdsetusManager Instance { get; private set; }

    private Coroutine _adsRoutine;

    void Awake()
    {
        // A copy made by a later scene load destroys itself and keeps the first Instance.
        if(Instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Adsetus.Init("YOUR_ADSETUS_APP_ID");
    }

    IEnumerator ShowAdsetus()
    {
        if (Adsetus.IsAdLoaded())
        {
            Adsetus.ShowAd();
        }

        yield return new WaitForSeconds(20f);
        // Each pass starts a new coroutine and stores its handle, so StopAds stops the newest
        // pass.
        _adsRoutine = StartCoroutine(ShowAdsetus());
    }

    public void StartAds()
    {
        // A running loop is stopped first, so calling this twice still leaves one loop.
        StopAds();
        _adsRoutine = StartCoroutine(ShowAdsetus());
    }

    public void StopAds()
    {
        if (_adsRoutine != null)
            StopCoroutine(_adsRoutine);
    }
}
