using System;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
    /// <summary>
    /// Number of attempts made so far to connect the chat session.
    /// </summary>
    public class AttempsEventArgs : EventArgs
    {
        public AttempsEventArgs(int attemps)
        {
            Attemps = attemps;
        }

        public int Attemps { get; private set; }
    }
}
