/*
 * Immutable progress percentage and optional message, so every handler of one event sees the
 * values as they were when it was raised.
 */
using System;

namespace Torravan.Desktop.Infrastructure.Commands
{
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(double progressPercentage, string progressMessage)
        {
            ProgressPercentage = progressPercentage;
            ProgressMessage = progressMessage;
        }

        public double ProgressPercentage { get; private set; }
        public string ProgressMessage { get; private set; }
    }
}
