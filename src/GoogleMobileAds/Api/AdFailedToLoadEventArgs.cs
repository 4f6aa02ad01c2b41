using System;

namespace GoogleMobileAds.Api {
    /// <summary>
    /// Ad failed to load event args.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs {
        /// <summary>
        /// Get the error message explaining the cause of the failure.
        /// </summary>
        /// <returns>Returns the error message.</returns>
        public string Message {
            // A plain auto-property that stays null until whoever raises the event sets it.
            get;
            set;
        }
    }
}
