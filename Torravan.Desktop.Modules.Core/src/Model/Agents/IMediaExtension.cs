using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using Torravan.Enterprise.Model.ServiceModel;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    /// <summary>
    /// Define the interface that each media type has to implement to be able to work with IMedia, especially IMedia.Extensions attribute
    /// </summary>
    public interface IMediaExtension
    {

        /// <summary>
        /// This metod is called to initialize the media. At return of this method the media is considered as initialized regardless the implementation did well or not 
        /// </summary>
        /// <param name="media"></param>
        /// <param name="enterpriseServiceProvider"></param>
        void InitializeMedia(IMedia media, IEnterpriseServiceProvider enterpriseServiceProvider);

        /// <summary>
        /// This metod is called to release the media. At return of this method the media is considered as released regardless the implementation did well or not 
        /// </summary>
        /// <param name="media"></param>
        /// <param name="enterpriseServiceProvider"></param>
        void ReleaseMedia(IMedia media, IEnterpriseServiceProvider enterpriseServiceProvider);

        /// <summary>
        /// This method is called to notify the extension known possible media
        /// </summary>
        /// <param name="place"></param>
        /// <returns>Return the ALL the possible media that belongs to this as extension</returns>
        IList<IMedia> PossibleMedia(IPlace place);

        /// <summary>
        /// Gets the media data data template. 
        /// </summary>
        /// <value>The media data data template.</value>
        DataTemplate MediaDataDataTemplate { get; }

        /// <summary>
        /// Gets the dynamic view name activator.
        /// </summary>
        /// <value>The dynamic view name activator.</value>
        string DynamicViewNameActivator { get; }

        /// <summary>
        /// Allow a media to modify another one which it is in charge of the Refining
        /// This is needed only for IM Handling for the time being
        /// </summary>
        /// <param name="realMedia">The real media.</param>
        /// <param name="possibleMedia">The work media.</param>
        void RefineMedia(IMedia realMedia, IMedia possibleMedia);

        /// <summary>
        /// Gets the type of the media
        /// </summary>
        /// <value>The type.</value>
        string Type { get; }

        /// <summary>
        /// Gets the media bitmap image.
        /// </summary>
        /// <param name="media">The media.</param>
        /// <returns></returns>
        BitmapImage GetMediaBitmapImage(IMedia media);


        /// <summary>
        /// Gets the list of tasks needed to be loaded.
        /// </summary>
        string[] MediaTask ();

        /// <summary>
        /// Allows to ask the extension if it is possible to set the media to Ready automatically regarding its nature, its specificity
        /// whether with Refined colunm not knowing media instance or with a Media.
        /// </summary>
        /// <returns></returns>
        bool IsAutoReady(IMedia media);

        /// <summary>
        /// Allows to ask the extension media type the reason to set its media to Not Ready in case we know it should become Not Ready but 
        /// we want to know the reason
        /// </summary>
        /// <param name="media">The media.</param>
        /// <returns></returns>
        string AutoNotReadyReason(IMedia media);

        /// <summary>
        /// Gets the media image definition.
        /// </summary>
        /// <param name="media">The media.</param>
        /// <returns></returns>
        string GetMediaImageDefinitionKey(IMedia media);
    }
}
