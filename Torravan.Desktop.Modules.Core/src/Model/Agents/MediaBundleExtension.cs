/*
 * Supplies the default IMediaExtension behaviour for a media bundle, a media grouping child
 * medias. Each operation casts the media to IMediaBundle and forwards the work to the extension
 * registered in the container under each child's Type. Initialization attempts every child and
 * rethrows a failure only after the loop, release runs on the bundle before its children, and
 * refinement pairs real and possible children by equality. Auto-ready and auto-not-ready answers
 * come from the children in list order, which is what Media.ManageAutoReady consults. Subclasses
 * provide the template, type name and image members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.ServiceModel;
using Microsoft.Practices.Unity;
using System.Windows.Media.Imaging;
using Torravan.Desktop.Modules.Core.IWException;
using ILogger = Torravan.Platform.Commons.Logging.ILogger;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    internal static class UtilsBundle
    {
        /// <summary>
        /// Returns the first list element that media.Equals accepts, or null when none does; the
        /// list itself must not be null.
        /// </summary>
        public static IMedia GetMedia(IMedia media, IList<IMedia> list)
        {
            foreach (IMedia t in list)
            {
                if (media.Equals(t))
                {
                    return t ;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Implement IMediaExtension for MediaBundle
   /// This abstract class represent a extension class for the media extensibility API of the MediaBundle in all plugin
    /// </summary>
    public abstract class MediaBundleExtension : IMediaExtension
    {
        protected IUnityContainer container;
        protected ILogger log;

        #region Constructor

        public MediaBundleExtension( IUnityContainer container )
        {
            this.container = container;
        }

        #endregion

        #region Abstract Methods

        public abstract DataTemplate MediaDataDataTemplate { get; }

        public abstract string Type { get; }

        public abstract BitmapImage GetMediaBitmapImage(IMedia media);

        public abstract string GetMediaImageDefinitionKey(IMedia media);

        #endregion

        #region Interface IMediaExtension

        /// <summary>
        /// Default Behavior for initialize a media into a MediaBundle
        /// </summary>
        /// <param name="media"></param>
        public virtual void InitializeMedia( IMedia media, IEnterpriseServiceProvider enterpriseServiceProvider)
        {
            // A media that is not a bundle is left untouched.
            IMediaBundle mediaBundle = media as IMediaBundle;
            if (mediaBundle == null)
            {
                return;
            }

            Exception mediaBundleException = null;
            foreach (IMedia m in mediaBundle.Medias)
            {
                try
                {
                    // Each child is initialized by its own type's extension inside its own try, so
                    // one failing child does not stop the others from being initialized.
                    container.Resolve<IMediaExtension>(m.Type).InitializeMedia(m, enterpriseServiceProvider);
                }
                catch (InteractionWorkspaceException iswe)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("MediaBundle " + mediaBundle.Name + ", child Exception ", iswe);
                    }
                    // Only the two codes listed are rewrapped with the bundle's name; any other
                    // code is logged at debug level and not rethrown.
                    switch (iswe.ErrorCode)
                    {
                        case InteractionWorkspaceExceptionErrorCode.DnNoRegistered:
                            mediaBundleException = new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.DnNoRegistered, mediaBundle.Name);
                            break;

                        case InteractionWorkspaceExceptionErrorCode.ChannelNotConnected:
                            mediaBundleException = new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.ChannelNotConnected, mediaBundle.Name);
                           
                            break;
                    }
                }
                // Consolidate all next Exceptions
                catch (Exception mediaException)
                {
                    // Other exceptions are kept as they are; when several children fail, the last
                    // recorded exception is the one thrown after the loop.
                    mediaBundleException = mediaException;
                }

                mediaBundle.Initialize();
            }
            
            if (mediaBundleException != null)
            {
                throw mediaBundleException;
            }
      }

        public virtual void ReleaseMedia(IMedia media, IEnterpriseServiceProvider enterpriseServiceProvider)
        {
            IMediaBundle mediaBundle = media as IMediaBundle;
            if (mediaBundle == null)
            {
                return ;
            }
            // The bundle is released before each child's extension releases that child.
            mediaBundle.Release();
            foreach (IMedia m in mediaBundle.Medias)
            {
                container.Resolve<IMediaExtension>(m.Type).ReleaseMedia(m, enterpriseServiceProvider);
            }
        }

        /// <summary>
        /// Get a list of possible media for a given place in the the Provisioning database
        /// </summary>
        /// <remarks>
        /// Used for instance for external device for which we don't acknowledge the behaviour with just the account
        /// </remarks>
        /// <returns>null if you don't support this service</returns>
        public IList<IMedia> PossibleMedia(IPlace place)
        {
            return null;
        }

        public void RefineMedia(IMedia realMedia, IMedia possibleMedia)
        {
            IMediaBundle mediaBundlePossible = possibleMedia as IMediaBundle;
            IMediaBundle mediaBundleReal = realMedia as IMediaBundle;

            // Both medias must be bundles; otherwise refinement does nothing.
            if (mediaBundlePossible == null) { return; }
            if (mediaBundleReal == null) { return; }

            foreach (IMedia m in mediaBundleReal.Medias)
            {
                // Children are matched by equality; a real child with no counterpart among the
                // possible children is left unrefined.
                IMedia mp = UtilsBundle.GetMedia(m, mediaBundlePossible.Medias);
                if (mp != null)
                {
                    IMediaExtension me = container.Resolve<IMediaExtension>(m.Type);
                    me.RefineMedia(m, mp);
                }
            }
        }

        public virtual string DynamicViewNameActivator
        {
            get { return null; }
        }

        public virtual string[] MediaTask()
        {
            return null;
        }
        #endregion


        public virtual bool IsAutoReady(IMedia media)
        {
            IMediaBundle mediaBundle = media as IMediaBundle;
            // True as soon as one child's extension reports auto-ready, and the remaining children
            // are not asked; with children voice and chat where only chat is auto-ready, the loop
            // returns true on chat.
            foreach (IMedia m in mediaBundle.Medias)
            {
                if (container.Resolve<IMediaExtension>(m.Type).IsAutoReady(m))
                {
                    return true;
                }
            }
            return false;
        }

        public virtual string AutoNotReadyReason(IMedia media)
        {
            IMediaBundle mediaBundle = media as IMediaBundle;
            // Returns the first non-empty reason in child order, so an earlier child's reason wins
            // over later ones; an empty string means no child asked for an automatic not-ready.
            foreach (IMedia m in mediaBundle.Medias)
            {
                string autoNotReadyReason = container.Resolve<IMediaExtension>(m.Type).AutoNotReadyReason(m);
                if (!string.IsNullOrEmpty(autoNotReadyReason))
                {
                    return autoNotReadyReason;
                }
            }
            
            return "";
        }
    }

}
