using System;
using System.Collections.ObjectModel;

using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Desktop.Infrastructure.Configuration;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    ///<summary>
    /// Defines the agent place interface.
    ///</summary>
    public interface IPlace
    {
        ///<summary>
        /// Gets or sets a value indicating whether this place is auto loaded.
        ///</summary>
        bool AutoLoad { get; set; }

        ///<summary>
        /// Gets the list of media.
        ///</summary>
        ObservableCollection<IMedia> ListOfMedia { get; }

        /// <summary>
        /// Gets the list of possible media device.
        /// </summary>
        ObservableCollection<IMedia> ListOfPossibleMedia { get; }

        ///<summary>
        /// Gets the object of type CfgPlace.
        ///</summary>
        CfgPlace ConfPlace { get; }

        ///<summary>
        /// Gets the object of type CfgPlaceGroup. It may be null.
        ///</summary>
        CfgPlaceGroup ConfPlaceGroup { get; }

        ///<summary>
        /// Gets or sets the object of type CfgPlace it is a place template used to load real place .It may be null.
        ///</summary>
        CfgPlace ConfPlaceTemplate { get; set; }

        ///<summary>
        /// Gets a value indicating whether this place is loaded..
        ///</summary>
        bool IsLoaded { get; }

        ///<summary>
        /// Gets a value indicating whether this place must reload.
        ///</summary>
        bool MustReload { get; }

        ///<summary>
        /// Loads this place.
        ///</summary>
        void Load();

        ///<summary>
        /// Refreshes the technical place.
        ///</summary>
        ///<param name="place">The place.</param>
        void RefreshTechnicalPlace(CfgPlace place);

        /// <summary>
        ///Gets a value indicating whether this technical place is refreshed.
        /// </summary>
        bool IsTechnicalResfreshed { get; }

        ///<summary>
        /// Unloads this place.
        ///</summary>
        void Unload();

        ///<summary>
        /// duplicate this place.
        ///</summary>
        IPlace Clone();

        ///<summary>
        /// This is called when the loading is done.
        ///</summary>
        event EventHandler Loaded;

        ///<summary>
        /// This is called when the release has been done.
        ///</summary>
        event EventHandler Unloaded;

        ///<summary>
        /// Gets a value indicating whether this place is a place for standard environment.
        /// False if it is for a place less environment.
        ///</summary>
        bool IsPlaceForPlaceLessEnvironment { get; }

        /// <summary>
        /// Rebuilds ListOfPossibleMedia, for example after the technical place or media extensions
        /// change.
        /// </summary>
        void RefreshPossibleMedias();

        /// <summary>
        /// Maps a media type string to the name this place uses for it; callers get a string back,
        /// never an IMedia.
        /// </summary>
        string GetMediaName(string media);
        /// <summary>
        /// Device service bound to this place; it belongs to the place and may differ between a
        /// standard and a place-less environment.
        /// </summary>
        Torravan.Enterprise.Services.IDeviceService DeviceService
        {
            // Read-only; callers do not replace the device service of a place.
            get;
        }

        ///<summary>
        /// Gets the agent to which this place is associated.
        ///</summary>
        Model.Agents.IAgent Agent { get; }
        

        ///<summary>
        /// Gets or sets the type of the place if it is a place from the configuration server or
        /// if it is a place group.
        ///</summary>
        TypePlace TypePlace { get; set; }

        /// <summary>
        /// Gets the config dictionary.
        /// </summary>
        /// <value>The config dictionary.</value>
        IConfigDictionary ConfigDictionary { get; }

        /// <summary>
        /// Determines whether the specified key is a reserved key in AgentConfigDictionary
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        ///   <c>true</c> if the specified key is reserved; otherwise, <c>false</c>.
        /// </returns>
        bool IsReserved(string key);

        /// <summary>
        /// Reserves the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        void Reserve(string key);

        ///<summary>
        /// Defines the name of the place.
        ///</summary>
        string PlaceName { get; set; }

        ///<summary>
        /// Defines the technical name of the place.
        ///</summary>
        string TechnicalPlaceName { get; }
    }
}
