using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Reward event data; Amount is a double, so fractional amounts are kept.
    /// </summary>
    public class Reward : EventArgs
    {
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        /// <value>The amount.</value>
        public double Amount { get; set; }

        public Reward() : base()
        {
        }
    }
}
