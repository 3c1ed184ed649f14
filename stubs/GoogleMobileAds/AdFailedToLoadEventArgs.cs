using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Event data for a failed ad load; Message holds the failure text.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }

        public AdFailedToLoadEventArgs() : base()
        {
        }

    }
}
