// Stand-in for the maker's native Android plug-in (PelbeLor.Native.DraberoNative): the device's country codes and photo picker.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace PelbeLor.Native
{
    public class DraberoNative
    {
        static DraberoNative s_instance;

        /// <summary> Setting: the image file the user picks in the gallery; when null or missing the pick fails. </summary>
        public static string PickedImagePath { get; set; }

        static DraberoNative() { Engine.OnReset += () => s_instance = null; }

        public static DraberoNative Instance => s_instance ?? (s_instance = new DraberoNative());
        public static void Init() { s_instance = Instance; }

        /// <summary> Answers with the lower-case ISO country code. </summary>
        public event Action<string> OnNetworkContryIsoEvent, OnSimCountryIsoEvent;
        /// <summary> Answers with the picked image file's bytes in Base64, or with the reason of failure. </summary>
        public event Action<string> OnPickImageSuccessEvent, OnPickImageFailedEvent;

        // the machine's region stands for the SIM and the network
        static string Country => RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLowerInvariant();

        public void GetSimCountryIso() => OnSimCountryIsoEvent?.Invoke(Country);
        public void GetNetworkContryIso() => OnNetworkContryIsoEvent?.Invoke(Country);

        public void PickImage()
        {
            var path = PickedImagePath;
            if (path == null || !File.Exists(path)) OnPickImageFailedEvent?.Invoke("no image picked");
            else OnPickImageSuccessEvent?.Invoke(Convert.ToBase64String(File.ReadAllBytes(path)));
        }
    }
}
