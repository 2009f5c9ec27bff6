using System;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    ///<summary>
    /// Defines the interface to manage subscribers .
    ///</summary>
    public interface IMediaPublisherSubscriber
    {
        #region Register

        /// <summary>
        /// Registers the specified handler.
        /// </summary>
        /// <param name="handler">The handler.</param>
        void Register(Action<IMediaPublishEvent> handler);
        #endregion


        #region Unregister

        /// <summary>
        /// Unregister the specified handler.
        /// </summary>
        /// <param name="handler">The handler.</param>
        void Unregister(Action<IMediaPublishEvent> handler);
        #endregion
    }
}
