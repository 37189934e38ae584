using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Encapsulates the information associated with a failed load event.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {

        /// <summary>
        /// Gets the error message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }
    }
}
