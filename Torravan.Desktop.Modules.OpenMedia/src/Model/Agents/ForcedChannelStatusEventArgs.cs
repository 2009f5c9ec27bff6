/*
 * Carries the media that was forced into a status, together with that state, so a listener can
 * apply the same not-ready status elsewhere.
 */
using System;
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    public class ForcedChannelStatusEventArgs : EventArgs
    {
        public ForcedChannelStatusEventArgs(IMediaOpenMedia media, IMediaState mediaState)
        {
            this.Media = media;
            this.MediaState = mediaState;
        }

        /// <summary>
        /// Both properties are assigned once, in the constructor, and nothing outside this class
        /// can change them.
        /// </summary>
        public IMediaOpenMedia Media { get; private set; }

        public IMediaState MediaState { get; private set; }
    }
}
