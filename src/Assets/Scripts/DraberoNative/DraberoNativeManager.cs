/*
 * Starts the native plugin and caches the network and SIM country ISO codes it reports through
 * events, exposing them as read-only properties. Both codes stay empty strings until their
 * callback fires, and a null reply resets them to empty.
 */
using UnityEngine;

using PelbeLor.Native;
using PelbeLor.Library.Unity;


public class DraberoNativeManager : TMonoSingleton<DraberoNativeManager>
{
    string m_networkCountryCode = string.Empty;
    public string NetworkCountryCode { get { return m_networkCountryCode; } }
    string m_simCountryCode = string.Empty;
    public string SimCountryCode { get { return m_simCountryCode; } }

    public override void Initialize()
    {
        // Init runs before anything touches DraberoNative.Instance in getCountryCodes.
        DraberoNative.Init();
        getCountryCodes();
    }

    private void getCountryCodes()
    {
        // Handlers are attached before the two Get requests at the end, so a reply raised during a
        // request still reaches them.
        DraberoNative.Instance.OnNetworkContryIsoEvent += ((x) =>
        {
            if (x != null)
            {
                m_networkCountryCode = x;
                Debug.Log("getBetweenContury : " + x);
            }
            else
            {
                m_networkCountryCode = string.Empty;
            }
        });

        DraberoNative.Instance.OnSimCountryIsoEvent += ((x) =>
        {
            if (x != null)
            {
                m_simCountryCode = x;
            }
            else
            {
                Debug.Log("OnSimCountryIsoEvent : " + x);
                m_simCountryCode = string.Empty;
            }            
        });

        DraberoNative.Instance.GetSimCountryIso();
        DraberoNative.Instance.GetNetworkContryIso();
    }
}
