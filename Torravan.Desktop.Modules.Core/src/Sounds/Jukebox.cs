/*
 * Keeps a priority-ordered queue of sounds and plays them through DirectShow players bound to the
 * host's audio output devices. Initialize must run first: it matches DirectShow audio renderers
 * against the active Core Audio endpoints to pick one default renderer and a set of secondary
 * renderers, then preloads the configured sounds. PlaySong parses or takes an ISong, inserts it
 * into Songs on the dispatcher thread, and UpdateSong starts or resumes the head of the queue.
 * When a song stops, its callback removes it and the next head is started. GetFreeDsPlayer pools
 * opened players per file and output option so they can be reused once stopped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Unity;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Torravan.Platform.Commons.Logging;
using System.Windows.Threading;
using DirectShowLib;
using System.Runtime.InteropServices;
using Torravan.Desktop.Modules.Core.Sounds.Interfaces;
using System.Text.RegularExpressions;
using System.IO;

namespace Torravan.Desktop.Modules.Core.Sounds
{
    /// <summary>
    /// Every public playback method returns early when HasAudioRenderers is false, so without an
    /// active render endpoint the class does nothing.
    /// </summary>
    internal class Jukebox : IJukebox, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Output option values for a song or player: the default renderer only, the secondary
        /// renderers only, or both.
        /// </summary>
        public const string GraphOnPrimary  = "primary";
        public const string GraphOnSecondary= "secondary";
        public const string GraphOnBoth     = "both";
        /// <summary>
        /// When the secondary device setting equals this value, every plugged renderer other than
        /// the default is taken as secondary.
        /// </summary>
        public const string GraphAllNonDefault = "$AllNonDefault$";

        private readonly ILogger log;

        private readonly IUnityContainer container;

        /// <summary>
        /// Pool of players keyed by "songFile_outputOption", for example "alarm.wav_primary"; a
        /// list only grows, and stopped players in it are handed out again.
        /// </summary>
        private readonly IDictionary<string, IList<IDSPlayer>> cachedDSPlayers             = new Dictionary<string, IList<IDSPlayer>>();
        /// <summary>
        /// All DirectShow audio renderer devices, filled by Initialize.
        /// </summary>
        private          IDSDeviceFrontEnd[]                   audioRenderers                   = null;
        /// <summary>
        /// The renderer whose name contains the friendly name of the Windows default console render
        /// endpoint; stays null if none matched.
        /// </summary>
        private          IDSDeviceFrontEnd                     defaultAudioRenderer             = null;
        /// <summary>
        /// Plugged renderers that are not the default and match the secondary device setting.
        /// </summary>
        private          IList<IDSDeviceFrontEnd>              secondaryAudioRenderers          = null;
        
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The play queue, ordered by descending Priority; only the element at index 0 is played.
        /// </summary>
        private ObservableCollection<ISong> songs          = new ObservableCollection<ISong>();

        public ObservableCollection<ISong> Songs 
        { 
            get 
            {
                return songs; 
            } 
            private set
            {
                if (songs != value)
                {
                    songs = value;
                    OnPropertyChanged("Songs");
                }
            } 
        }

        
        /// <summary>
        /// Set by GetPluggedAudioDevices to whether the endpoint enumeration produced at least one
        /// slot.
        /// </summary>
        public bool  HasAudioRenderers { get; set; }
        
        public Jukebox(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("Jukebox");

            this.log.Debug("Jukebox()");
        }

        /// <summary>
        /// Must be called before any playback method, since it sets HasAudioRenderers and fills the
        /// renderer fields that GetAudioDevices reads.
        /// </summary>
        public void Initialize()
        {
            log.Debug("Initialize()");
            string secondaryAudioDevice = CoreOptions.Default.ApplicationSecondaryAudioOutDevice;
            log.DebugFormat("secondaryAudioDevice = {0}", secondaryAudioDevice);
            // DirectShow renderer names are later matched by substring against Core Audio friendly
            // names to learn which renderers are plugged.
            audioRenderers = container.Resolve<IDSFrontEnd>().GetDevicesOfCat(FilterCategory.AudioRendererCategory);
            secondaryAudioRenderers = new List<IDSDeviceFrontEnd>();

            // This call also sets HasAudioRenderers, which the next check reads, so the order of
            // these two steps matters.
            string[] PluggedAudioDevices = GetPluggedAudioDevices();

            if (!HasAudioRenderers)
            {
                log.Debug("No audio renderer found on this host");
                return;
            }

            // Friendly name of the default console render endpoint, or an empty string if the
            // lookup failed.
            string defaultAudio = GetDefaultAudioDevice();

            // Each renderer is paired with the first plugged endpoint whose friendly name occurs
            // in the renderer's name; later endpoints are not checked for that renderer.
            foreach (IDSDeviceFrontEnd renderer in audioRenderers)
            {
                foreach (string pluggedDevice in PluggedAudioDevices)
                {
                    // Entries are null where an endpoint's name could not be read or was empty.
                    if (pluggedDevice != null && renderer.Name.IndexOf(pluggedDevice) >= 0)
                    {
                        renderer.FriendlyName = pluggedDevice;
                        renderer.IsPlugged = true;
                        // A renderer matched as default is not considered as a secondary device;
                        // the break skips the secondary checks.
                        if (renderer.Name.IndexOf(defaultAudio) >= 0)
                        {
                            renderer.IsDefault = true;
                            defaultAudioRenderer = renderer;
                            log.DebugFormat("Default Audio Renderer [{0}] is plugged", renderer.Name);
                            break;
                        }
                        // An empty setting, the all-non-default marker, or a plain substring match
                        // selects the renderer; otherwise the setting is tried as a
                        // case-insensitive regular expression.
                        if (string.IsNullOrEmpty(secondaryAudioDevice) || secondaryAudioDevice == GraphAllNonDefault || renderer.FriendlyName.IndexOf(secondaryAudioDevice)>= 0)
                        {
                            log.DebugFormat("Secondary device [{0}] added", renderer.FriendlyName);
                            secondaryAudioRenderers.Add(renderer);
                        }
                        else
                        {   
                            // The setting is used as a regex pattern, so a value that is not valid
                            // regex syntax makes the constructor throw here.
                            Regex regex = new Regex(secondaryAudioDevice, RegexOptions.IgnoreCase);
                            if (regex.IsMatch(renderer.FriendlyName))
                            {
                                log.DebugFormat("Secondary device [{0}] found", renderer.FriendlyName);
                                secondaryAudioRenderers.Add(renderer);
                            }
                        }
                        log.DebugFormat("Audio Renderer [{0}] is plugged", pluggedDevice);
                        // Stops the inner loop once a renderer has been matched to a plugged
                        // endpoint.
                        break;
                    }
                }
            }

            if (defaultAudioRenderer == null)
            {
                log.Warn("No default Audio Device found in audio device list");
            }

            if (secondaryAudioRenderers.Count == 0)
            {
                log.Warn("No secondary Audio Device found in audio device list");
            }

            // Runs only when at least one endpoint was found, filling the player pool from the
            // preload setting.
            PreloadSounds();
        }


        /// <summary>
        /// Reads the friendly name of the default render endpoint for the console role through the
        /// Core Audio property store. On success each COM object is released in reverse order of
        /// acquisition before returning; on any failed HRESULT the objects obtained so far are
        /// released and an empty string is returned, and an exception is logged and also yields an
        /// empty string.
        /// </summary>
        private string GetDefaultAudioDevice()
        {
            string friendlyName = string.Empty;
            IMMDeviceEnumerator enumerator = container.Resolve<IDSFrontEnd>().GetMMDeviceEnumerator();
            IMMDevice device;
            try
            {
                // An HRESULT of 0 is S_OK; any other code skips to the release of what was already
                // obtained.
                int hr = enumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Console, out device);
                if (hr == 0)
                {
                    IPropertyStore propertyStore;
                    hr = device.OpenPropertyStore(StorageAccessMode.Read, out propertyStore);
                    if (hr == 0)
                    {
                        PropVariant propVariant;
                        PropertyKey propertyKey = PropertyKeys.PKEY_Device_FriendlyName;
                        hr = propertyStore.GetValue(ref propertyKey, out propVariant);
                        if (hr == 0)
                        {
                            // The PropVariant holds the device friendly name as a string for this
                            // property key.
                            friendlyName = (string)propVariant.Value;
                            if (propertyStore.GetType().IsCOMObject)
                            {
                                Marshal.ReleaseComObject(propertyStore);
                            }

                            if (device.GetType().IsCOMObject)
                            {
                                Marshal.ReleaseComObject(device);
                            }

                            if (enumerator.GetType().IsCOMObject)
                            {
                                Marshal.ReleaseComObject(enumerator);
                            }
                            return friendlyName;
                        }
                        if (propertyStore.GetType().IsCOMObject)
                        {
                            Marshal.ReleaseComObject(propertyStore);
                        }
                    }
                    if (device.GetType().IsCOMObject)
                    {
                        Marshal.ReleaseComObject(device);
                    }
                }
                if (enumerator.GetType().IsCOMObject)
                {
                    Marshal.ReleaseComObject(enumerator);
                }
            }
            catch (Exception ex)
            {
                log.WarnFormat("GetDefaultAudioDevice() exception: {0}", ex.Message);
            }
            // Reached on every failure path, so callers only ever see a name or an empty string.
            return string.Empty;
        }

        /// <summary>
        /// Returns one slot per active render endpoint, in the enumeration's order, holding its
        /// friendly name or null when the name could not be read or was empty. If the enumeration
        /// itself fails the result is null. As a side effect it sets HasAudioRenderers to whether
        /// the array exists and has at least one slot, even if every slot is null.
        /// </summary>
        string[] GetPluggedAudioDevices()
        {
            log.Debug("GetPluggedAudioDevices()");
            string[] audioDevices = null;
            IMMDeviceEnumerator enumerator = container.Resolve<IDSFrontEnd>().GetMMDeviceEnumerator();
            IMMDeviceCollection deviceCollection;
            int hr = enumerator.EnumAudioEndpoints(DataFlow.Render, DeviceState.Active, out deviceCollection);
            if (hr == 0)
            {
                int deviceCount = 0;
                hr = deviceCollection.GetCount(out deviceCount);
                if (hr == 0)
                {
                    // The array is sized from the count, so index i lines up with endpoint i and
                    // unreadable endpoints leave a null gap.
                    audioDevices = new string[deviceCount];
                    for (int i = 0; i < deviceCount; i++)
                    {
                        IMMDevice device;
                        hr = deviceCollection.Item(i, out device);
                        if (hr == 0)
                        {
                            IPropertyStore propertyStore;
                            hr = device.OpenPropertyStore(StorageAccessMode.Read, out propertyStore);
                            if (hr == 0)
                            {
                                PropVariant propVariant;
                                PropertyKey propertyKey = PropertyKeys.PKEY_Device_FriendlyName;
                                hr = propertyStore.GetValue(ref propertyKey, out propVariant);
                                if (hr == 0)
                                {
                                    string friendlyName = (string) propVariant.Value;
                                    if (!string.IsNullOrEmpty(friendlyName))
                                    {
                                        audioDevices[i] = friendlyName;
                                    }
                                }
                                if (propertyStore.GetType().IsCOMObject)
                                {
                                    Marshal.ReleaseComObject(propertyStore);
                                }
                            }
                            if (device.GetType().IsCOMObject)
                            {
                                Marshal.ReleaseComObject(device);
                            }
                        }
                    }
                }

                if (deviceCollection.GetType().IsCOMObject)
                {
                    Marshal.ReleaseComObject(deviceCollection);
                }
                if (enumerator.GetType().IsCOMObject)
                {
                    Marshal.ReleaseComObject(enumerator);
                }
            }
            // Count() on an array is its length: three active endpoints give true even if none of
            // their names could be read.
            HasAudioRenderers = audioDevices != null && audioDevices.Count() > 0;
            return audioDevices;
        }

        /// <summary>
        /// Resolves an output option into the renderers to use. Example: with a default renderer D
        /// and secondaries S1, S2, "primary" gives [D], "secondary" gives [S1, S2], "both" gives
        /// [D, S1, S2]; an unrecognized option gives an empty list.
        /// </summary>
        public IList<IDSDeviceFrontEnd> GetAudioDevices(string outputOption)
        {
            log.DebugFormat("GetAudioDevices(outputOption: {0})", outputOption);

            IList<IDSDeviceFrontEnd> audioDevices = new List<IDSDeviceFrontEnd>();

            // A missing option means the default renderer only.
            if (string.IsNullOrEmpty(outputOption))
            {
                outputOption = GraphOnPrimary;
            }

            if(outputOption == GraphOnPrimary || outputOption == GraphOnBoth)
            {
                if (defaultAudioRenderer != null)
                {
                    audioDevices.Add(defaultAudioRenderer);
                    log.DebugFormat("Default audio renderer [{0}] selected", defaultAudioRenderer.FriendlyName);
                }
                else if (outputOption == GraphOnPrimary && secondaryAudioRenderers.Count > 0)
                {
                    // Only the plain primary option falls back to the first secondary renderer;
                    // with "both" the secondaries are added below anyway.
                    log.WarnFormat("No Default audio renderer found!!! [{0}] selected", secondaryAudioRenderers[0].FriendlyName);
                    audioDevices.Add(secondaryAudioRenderers[0]);
                }
                else
                {
                    log.Warn("No plugged audio renderer found on this host!!!");
                }
            }

            if(outputOption == GraphOnSecondary || outputOption == GraphOnBoth)
            {
                foreach(IDSDeviceFrontEnd renderer in secondaryAudioRenderers)
                {
                    log.DebugFormat("Secondary audio renderer [{0}] selected", renderer.FriendlyName);
                    audioDevices.Add(renderer);
                }
            }
            return audioDevices;
        }

        #region Jukebox Methods implementation 

        /// <summary>
        /// Returns a pooled stopped player for the file and option, retargeted to the file, or
        /// opens a new one and adds it to the pool. Returns null when there are no renderers, the
        /// file name is empty or has no extension, or the new player fails to open.
        /// </summary>
        public IDSPlayer GetFreeDsPlayer(string songFile, string outputOption)
        {
            if (HasAudioRenderers == false) return null;
            log.DebugFormat("GetFreeDSPlayer(songFile {0}, outputOption {1}", songFile, outputOption);
            if (string.IsNullOrEmpty(songFile) || !Path.HasExtension(songFile))
            {
                log.Warn("Invalid songfile name");
                return null;
            }
            string cacheKey = songFile;
            // Unrecognized options are normalized to primary before building the key, so "x.wav"
            // with "bogus" shares the pool of "x.wav_primary".
            outputOption = DSPlayer.IsOutputOption(outputOption) ? outputOption : GraphOnPrimary;
            cacheKey = string.Format("{0}_{1}", cacheKey, outputOption);

            IList<IDSPlayer> players = null;
            // The key's list is created before any player opens, so a failed first open leaves an
            // empty list under the key.
            if (!cachedDSPlayers.ContainsKey(cacheKey))
            {
                players = new List<IDSPlayer>();
                cachedDSPlayers.Add(cacheKey, players);
                log.DebugFormat("Adding player list for key: {0} -- total keys: {1}", cacheKey, cachedDSPlayers.Count);
            }
            else
            {
                players = cachedDSPlayers[cacheKey];
                // The first stopped player in the list is reused; FileToPlay is reset, though with
                // this key it already carries the same file.
                foreach (IDSPlayer player in players)
                {
                    if (player.IsStopped)
                    {
                        player.FileToPlay = songFile;
                        log.DebugFormat("Free player found for key {0} -- players count: {1}", cacheKey, players.Count);
                        return player;
                    }
                }
            }

            // A new player instance comes from the container each time; it joins the pool only if
            // Open succeeds.
            IDSPlayer newPlayer = container.Resolve<IDSPlayer>();
            newPlayer.FileToPlay = songFile;
            newPlayer.OutputOption = outputOption;
            // A player that fails to open is closed and dropped so no half-built graph stays in
            // the pool.
            if(newPlayer.Open() == false)
            {
                newPlayer.Close();
                newPlayer = null;
                log.WarnFormat("Failed to create graph for DSPlayer with key {0}", cacheKey);
                return null;
            }
            
            players.Add(newPlayer);
            return newPlayer;
        }
        #endregion

        #region ISong methods
        /// <summary>
        /// Parses with negative durations clamped to zero.
        /// </summary>
        public ISong CreateSong(string configString)
        {
            if (HasAudioRenderers == false) return null;
            return CreateSong(configString, false);
        }
        /// <summary>
        /// Parses "file|..." where the remaining fields are an output option, a priority and a
        /// duration; the option may sit before, between or after the other two. Returns null when
        /// there are no renderers or the file field is empty. A null configString throws from
        /// Split.
        /// </summary>
        public ISong CreateSong(string configString, bool allowInfiniteDuration)
        {
            if (HasAudioRenderers == false) return null;
            ISong song = null;

            // Splitting on '|' always yields at least one element, so the guard below only rejects
            // an empty file field.
            string[] config = configString.Split(new char[] { '|' });
            if (config != null && config.Length > 0 && !string.IsNullOrEmpty(config[0]))
            {
                song = container.Resolve<ISong>();
                // Stopping the song calls SongRemoved, which takes it out of the queue and starts
                // the next one.
                song.StopCallback = SongRemoved;

                // Songs without an output field play on the default renderer.
                string outputOption = GraphOnPrimary;
                if (config.Length > 1)
                {
                    int outputIndex = -1;
                    int index = 1;
                    // Finds the first field that is an output option; index is the position of the
                    // priority field, 2 when the option is first after the file and otherwise 1.
                    for (int i = 1; i < config.Length; i++)
                    {
                        if (DSPlayer.IsOutputOption(config[i]))
                        {
                            outputOption = config[i].ToLower();
                            outputIndex = i;
                            if (outputIndex != index)
                            {
                                break;
                            }
                            index++;
                            break;
                        }
                    }

                    // Examples: "a.wav|both|5|10" reads priority 5 at index 2 and duration 10 at
                    // index 3; "a.wav|5|both|10" reads priority at 1, skips the option at 2, reads
                    // duration at 3; "a.wav|5|10|both" reads priority at 1 and duration at 2.
                    if (config.Length > index)
                    {
                        int priority = 0;
                        if (int.TryParse(config[index++], out priority))
                        {
                            song.Priority = priority;
                        }
                        // Skips the option field when it sits directly after the priority.
                        if (outputIndex == index) index++;

                        int duration = 0;
                        if (config.Length > index)
                        {
                            if (int.TryParse(config[index], out duration))
                            {
                                song.Duration = duration;
                            }

                            // Without infinite duration allowed a negative value becomes 0; this
                            // also applies to a Duration already on the song when the field is not
                            // numeric.
                            if (!allowInfiniteDuration)
                            {
                                if (song.Duration < 0) song.Duration = 0;
                            }
                        }
                    }
                }

                song.SongFile = config[0];
                song.OutputOption = outputOption;
            }

            return song;
        }
        public void PlaySong(string configString)
        {

            if (HasAudioRenderers == false) return;
            PlaySong(CreateSong(configString), false);
        }
        public void PlaySong(string configString, bool doNotPlayIfAlreadyExist)
        {
            if (HasAudioRenderers == false) return;
            PlaySong(CreateSong(configString), doNotPlayIfAlreadyExist);
        }
        public void PlaySong(ISong song)
        {
            if (HasAudioRenderers == false) return;
            PlaySong(song, false);
        }
        /// <summary>
        /// Inserts the song into the queue by priority and then plays or resumes the head. With
        /// doNotPlayIfAlreadyExist set, a queued entry with the same file and output option makes
        /// the call return without inserting.
        /// </summary>
        public void PlaySong(ISong song, bool doNotPlayIfAlreadyExist)
        {
            if (HasAudioRenderers == false) return;
            if (song == null || Application.Current == null) return;
            log.Debug("PlaySong(" + song.ToString() + ")");

            // Queue changes are marshaled to the UI dispatcher at Send priority, since Songs is an
            // ObservableCollection that bound views observe; the call re-enters this method on
            // that thread.
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new PlaySongDelegate(PlaySong), song, new object[] { doNotPlayIfAlreadyExist });
                return;
            }

            int indexToInsert;
            // Guarded by the collection's SyncRoot, the same lock SongRemoved and UpdateSong take.
            lock (((ICollection)songs).SyncRoot)
            {
                indexToInsert = songs.Count;
                for (int index = 0; index < songs.Count; index++)
                {
                    // The song goes before the first entry whose priority is not higher. Example:
                    // priorities [5, 3, 1] and a new song with 3 gives index 1, so it is placed
                    // ahead of the existing 3 and it is the head only if it outranks or equals the
                    // current head.
                    if (indexToInsert == songs.Count && song.Priority >= songs[index].Priority)
                    {
                        indexToInsert = index;
                        if (!doNotPlayIfAlreadyExist)
                        {
                            break;
                        }
                    }
                    // When duplicates are checked, the loop does not break at the insertion point
                    // but scans the whole queue, so a match anywhere cancels the insert.
                    if (doNotPlayIfAlreadyExist && !string.IsNullOrEmpty(song.SongFile) && !string.IsNullOrEmpty(songs[index].SongFile) && song.SongFile.Equals(songs[index].SongFile)
                        && !string.IsNullOrEmpty(song.OutputOption) && !string.IsNullOrEmpty(songs[index].OutputOption) && song.OutputOption.Equals(songs[index].OutputOption))
                    {
                        return;
                    }
                }
                // Without a priority match the index stays at Count and the song is appended.
                songs.Insert(indexToInsert, song);
            };

            UpdateSong();
        }

        private delegate void PlaySongDelegate(ISong song, bool doNotPlayIfAlreadyExist);

        /// <summary>
        /// Stop callback for queued songs: removes the first queued entry with the same file and
        /// output option, which may be a different ISong instance with equal values, then advances
        /// the queue.
        /// </summary>
        private void SongRemoved(ISong song)
        {
            log.Debug("SongRemoved(" + song.ToString() + ")");
            string songFileToRemove = song.SongFile;
            string outputOptionToRemove = song.OutputOption;
            int songIndex;

            if (!string.IsNullOrEmpty(songFileToRemove))
            {
                lock (((ICollection)songs).SyncRoot)
                {
                    songIndex = -1;

                    // If nothing matches, the loop ends with songIndex equal to Count and the
                    // check below skips the removal.
                    for (songIndex = 0; songIndex < songs.Count; songIndex++)
                    {
                        if (!string.IsNullOrEmpty(songs[songIndex].SongFile) && songFileToRemove.Equals(songs[songIndex].SongFile)
                            && !string.IsNullOrEmpty(songs[songIndex].OutputOption) && outputOptionToRemove.Equals(songs[songIndex].OutputOption))
                        {
                            break;
                        }
                    }

                    // UpdateSong runs even when nothing was removed or the file name was empty.
                    if (songIndex < songs.Count && songIndex >= 0)
                    {
                        log.DebugFormat("SongRemoved({0}) at [{1}]", song.ToString(), songIndex);
                        songs.RemoveAt(songIndex);
                    }
                };
            }
            UpdateSong();
        }

        /// <summary>
        /// Only the head of the queue is handled: a head that is not playing is started unless it
        /// failed before, and a playing head that is paused is resumed.
        /// </summary>
        private void UpdateSong()
        {
            log.DebugFormat("UpdateSong() size = {0}", songs.Count);
            lock (((ICollection)songs).SyncRoot)
            {
                if (songs.Count > 0)
                {
                    if (!songs[0].IsPlaying)
                    {
                        if (!songs[0].DSPlayerFailed)
                        {
                            songs[0].Play();
                            // A song whose Play produced no player is flagged so later updates do
                            // not try to start it again.
                            if (songs[0].DSPlayer == null)
                            {
                                songs[0].DSPlayerFailed = true;
                            }                                
                        }
                    }
                    else if (songs[0].IsPaused)
                    {
                        songs[0].Resume();
                    }
                }
            };
        }
        #endregion

        #region Presloadsounds
        /// <summary>
        /// Reads a comma-separated list of song config strings from the settings and opens a pooled
        /// player for each, so the first PlaySong of those sounds can reuse an opened player.
        /// </summary>
        public void PreloadSounds()
        {
            string[] soundsPreload = null;
            if (!string.IsNullOrEmpty(CoreOptions.Default.SoundsPreloadFiles))
            {
                // Each entry uses the same "file|option|priority|duration" form as CreateSong;
                // only the file and output option matter here.
                soundsPreload = CoreOptions.Default.SoundsPreloadFiles.Split(new char[] { ',' });
                if (soundsPreload != null)
                {
                    for (int i = 0; i < soundsPreload.Length; i++)
                    {
                        ISong song = this.CreateSong(soundsPreload[i]);
                        if (song != null)
                        {
                            // The returned player is not kept here; it stays in cachedDSPlayers,
                            // stopped and ready to be handed out.
                            GetFreeDsPlayer(song.SongFile, song.OutputOption);
                        }
                    }
                }
                log.DebugFormat("PreloadSounds(): pre-loaded [{0}]", CoreOptions.Default.SoundsPreloadFiles);
                return;
            }
            log.Debug("PreloadSounds(): no sounds to pre-load");
        }
        #endregion
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        #region Dispose
        /// <summary>
        /// Disposes the DirectShow front end from the container, then stops and closes every pooled
        /// player and stops every queued song.
        /// </summary>
        public void Dispose()
        {
            log.Debug("Dispose()");
            container.Resolve<IDSFrontEnd>().Dispose();

            foreach (IList<IDSPlayer> players in cachedDSPlayers.Values)
            {
                foreach (IDSPlayer player in players)
                {
                    if (!player.IsStopped)
                    {
                        player.Stop();
                    }
                    player.Close();
                }
                players.Clear();
            }
            cachedDSPlayers.Clear();

            // Iterates over a copy because each Stop runs the SongRemoved callback, which removes
            // from songs and would otherwise change the collection during the loop.
            foreach(ISong song in songs.ToArray())
            {
                song.Stop();
            }
            songs.Clear();
        }
        #endregion
    }
}
