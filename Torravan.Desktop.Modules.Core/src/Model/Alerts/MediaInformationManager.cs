/*
 * Indexes media information items twice: by their media, in per-media observable collections, and
 * by generated Id, for removal. Publish stamps a fresh Id and raises MediaInformationEvent. Once
 * Initialize has subscribed, the handler adds the item on the UI thread, and
 * MediaInformationRemoveEvent carries an Id back to RemoveMediaInformation. Release undoes the
 * subscriptions and empties the per-media index. Each index is guarded by its own dictionary's
 * SyncRoot.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;

namespace Torravan.Desktop.Modules.Core.Model.Alerts
{
    using Microsoft.Practices.Unity;

    internal class MediaInformationManager : IMediaInformationManager
    {
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Per-media collections are created once and then only added to or removed from, so views
        /// bound through GetOrCreateSection keep seeing changes until Release clears the map.
        /// </summary>
        private IDictionary<IMedia, ObservableCollection<MediaInformation>> MediaInformationByMedia { get; set; }
        /// <summary>
        /// Lets a remove event, which carries only an Id, find the item and through it the media's
        /// collection.
        /// </summary>
        private IDictionary<string, MediaInformation> MediaInformationById { get; set; }

        public MediaInformationManager(IUnityContainer container, ILogger log, IEventAggregator eventAggregator)
        {
            this.container = container;
            this.log = log.CreateChildLogger("MediaInformationManager");
            this.log.Debug("MediaInformationManager()");
            this.eventAggregator = eventAggregator;
            
            MediaInformationByMedia = new Dictionary<IMedia, ObservableCollection<MediaInformation>>();
            MediaInformationById = new Dictionary<string, MediaInformation>();
            createMediaInformationIdSyncObject = new object();
        }

        public void Initialize()
        {
            eventAggregator.GetEvent<MediaInformationEvent>().Subscribe(MediaInformationHandler, ThreadOption.UIThread, true);
            eventAggregator.GetEvent<MediaInformationRemoveEvent>().Subscribe(MediaInformationRemoveHandler, ThreadOption.UIThread, true);
            // The flag makes Release do nothing unless Initialize has run since the last Release.
            isInitialized = true;
        }

        public void Release()
        {
            if (isInitialized)
            {
                eventAggregator.GetEvent<MediaInformationEvent>().Unsubscribe(MediaInformationHandler);
                eventAggregator.GetEvent<MediaInformationRemoveEvent>().Unsubscribe(MediaInformationRemoveHandler);
                // Only the per-media map is cleared; the Id map keeps its entries.
                MediaInformationByMedia.Clear();
                isInitialized = false;
            }
        }

        public ObservableCollection<MediaInformation> GetOrCreateSection(IMedia media)
        {
            // A null media gets no collection rather than being used as a dictionary key.
            if (media == null)
                return null;
            
            lock (((ICollection)MediaInformationByMedia).SyncRoot)
            {
                ObservableCollection<MediaInformation> section;
                if (!MediaInformationByMedia.TryGetValue(media, out section))
                {
                    MediaInformationByMedia[media] = section = new ObservableCollection<MediaInformation>();
                }
                return section;
            }
        }

        public void Publish(MediaInformation mediaInformation)
        {
            // The Id is set before publishing because AddMediaInformation keys the Id index on it.
            mediaInformation.Id = GetMediaInformationId();
            eventAggregator.GetEvent<MediaInformationEvent>().Publish(mediaInformation);
        }

        public bool IsUsed
        {
            get
            {
                // True when the container returns at least one IUsedMediaInformation; each read
                // resolves them again.
                var usedMediaInformation = container.ResolveAll<IUsedMediaInformation>();

                if (usedMediaInformation.Count() > 0)
                    return true;

                return false;
            }
        }
        #region Media Information ID Generation

        private object createMediaInformationIdSyncObject;

        private int lastMediaInformationId;

        private bool isInitialized;

        private string GetMediaInformationId()
        {
            lock (createMediaInformationIdSyncObject) {
              // Post-increment under the lock gives each call a distinct number padded to at least
              // four digits. The first is "MediaInformationId0000", then "MediaInformationId0001",
              // and 10000 shows as "MediaInformationId10000".
              return  string.Format ("MediaInformationId{0:D4}", lastMediaInformationId++);
            }
        }

        #endregion
        
        public void AddMediaInformation(MediaInformation mediaInformation)
        {
            // The two locks are taken one after the other, never nested, so this method does not
            // hold the media lock while waiting for the Id lock.
            lock (((ICollection)MediaInformationByMedia).SyncRoot)
            {
                IMedia media = null;
                try
                {
                    // Items whose Media is not an IMedia go only into the Id index. A null item
                    // throws here and is logged, and the null check below then skips the Id index.
                    media = mediaInformation.Media as IMedia;
                    if (media != null)
                    {
                        ObservableCollection<MediaInformation> section;
                        if (!MediaInformationByMedia.TryGetValue(media, out section))
                        {
                            MediaInformationByMedia[media] = section = new ObservableCollection<MediaInformation>();
                        }
                        section.Add(mediaInformation);
                    }
                }
                catch (System.Exception exception)
                {
                    log.Error("AddMediaInformation ,Exception", exception);
                }
            }
            lock (((ICollection)MediaInformationById).SyncRoot)
            {
                if (mediaInformation != null)
                {
                    // The indexer replaces any earlier item with the same Id, and the Id must
                    // already be set, as Publish does.
                    MediaInformationById[mediaInformation.Id] = mediaInformation;
                }
            }
        }

        public void RemoveMediaInformation(string id)
        {
            if (string.IsNullOrEmpty(id))
                return;

            lock (((ICollection)MediaInformationById).SyncRoot)
            {
                // Unknown Ids are ignored. The Id lock is held while the media lock is taken, in
                // that order.
                if (MediaInformationById.ContainsKey(id))
                {
                    var mediaInformation = MediaInformationById[id];
                    lock (((ICollection)MediaInformationByMedia).SyncRoot)
                    {
                        ObservableCollection<MediaInformation> section;
                        var media = mediaInformation.Media as IMedia;
                        if (media != null && MediaInformationByMedia.TryGetValue(media, out section))
                        {
                            // The media's collection stays in the map even when this leaves it
                            // empty.
                            section.Remove(mediaInformation);
                        }
                    }
                    MediaInformationById.Remove(id);
                }
            }
        }

        private void MediaInformationHandler(MediaInformation mediaInformation)
        {
            AddMediaInformation(mediaInformation);
        }

        private void MediaInformationRemoveHandler(string id)
        {
            RemoveMediaInformation(id);
        }
        
    }
}
