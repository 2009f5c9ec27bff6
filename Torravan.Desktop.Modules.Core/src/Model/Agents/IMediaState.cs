using System.ComponentModel;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    /// <summary>
    /// Define an interface which represents the state of a media
    /// </summary>
    public interface IMediaState : IState, INotifyPropertyChanged
    {
        /// <summary>
        /// Do-not-disturb status of this media, kept apart from the State value inherited from
        /// IState.
        /// </summary>
        DndStatus DndStatus { get; set; }
        
        /// <summary>
        /// Sets the active interaction count from outside; ActiveInteractions then reports that
        /// count.
        /// </summary>
        void RefreshNumberActiveInteraction(int count);
        int ActiveInteractions { get; }
    }
}
