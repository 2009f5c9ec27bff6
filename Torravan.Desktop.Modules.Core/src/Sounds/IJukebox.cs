/*
 * Manages sounds: an observable list of songs, audio device lookup per output option, finding a
 * free player for a file, and creating or playing songs from a config string or an ISong,
 * optionally skipping songs already present.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Torravan.Desktop.Modules.Core.Sounds
{   
    public interface IJukebox
    {
        ObservableCollection<ISong> Songs { get; }
        bool HasAudioRenderers { get; set; }
        void Initialize();
        void Dispose();
        IList<IDSDeviceFrontEnd> GetAudioDevices(string outputOption);
        IDSPlayer GetFreeDsPlayer(string songFile, string outputOption);
        ISong CreateSong(string configString);
        ISong CreateSong(string configString, bool allowInfiniteDuration);
        void PlaySong(ISong song);
        void PlaySong(ISong song, bool doNotPlayIfAlreadyExist);
        void PlaySong(string configString);
        void PlaySong(string configString, bool doNotPlayIfAlreadyExist);
    }
}
