using System;

namespace Torravan.Enterprise.Model.Channel
{
    /// <summary>
    /// A channel kept by warm standby could open on none of its endpoints in this round of tries
    /// (0 for the first).
    /// </summary>
    public class WSAllTriedUnsuccessfullyEventArgs : EventArgs
    {
        public WSAllTriedUnsuccessfullyEventArgs(int retryNumber)
        {
            RetryNumber = retryNumber;
        }

        public int RetryNumber { get; private set; }
    }
}
