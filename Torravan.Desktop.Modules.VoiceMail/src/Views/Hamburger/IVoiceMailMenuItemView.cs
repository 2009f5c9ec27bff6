/*
 * View contract for one voice mail menu entry, which is bindable and sortable, holds its view
 * model and carries a personal-box flag.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.WPFCommon.Controls;


namespace Torravan.Desktop.Modules.VoiceMail.Views.Hamburger
{
    interface IVoiceMailMenuItemView : IView, INotifyPropertyChanged, ISortableItem, ISetSortableIndex
    {
        IVoiceMailMenuItemViewModel Model {get;set;}
        bool IsPersonalBox { get; set; }
    }
}
