/*
 * Bindable filter on one interaction attribute, with a typeFilter activation value and condition
 * and expression strings.
 */
using System.ComponentModel;


namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    public interface IFilterInteraction : INotifyPropertyChanged
    {
        string InxAttribute { get;set;}
        typeFilter FilterActivated { get; set; }
        string FilterCondition { get; set; }
        string FilterExpression { get; set; }
    }
}
