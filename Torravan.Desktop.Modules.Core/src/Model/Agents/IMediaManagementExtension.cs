namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    /// <summary>
    /// Define the interface that each media management has to implement to work with PlaceGroupManager, especially Agent.MediaManagement
    /// </summary>
    public interface IMediaManagementExtension
    {
        /// <summary>
        /// This metod is called the first time a place is loaded. At return of this method the IMediaManagement is considered as initialized regardless the implementation did well or not 
        /// </summary>
        void Initialize();

        /// <summary>
        /// This metod is called when the placegroup is released. At return of this method the IMediaManagement is considered as released regardless the implementation did well or not 
        /// </summary>
        void Release();

        /// <summary>
        ///  Gets the list of tasks needed to be loaded.
        /// </summary>
        string[] ManagementTask();
    }
}
