/*
 * Event arguments carrying one settable text message for a failed ad load.
 */
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs:EventArgs
    {
        public string Message { get; set; }
    }
}
