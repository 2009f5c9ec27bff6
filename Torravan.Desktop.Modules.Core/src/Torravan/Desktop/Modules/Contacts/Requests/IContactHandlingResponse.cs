/*
 * Describes the result of one contact handling request. It carries the contact, a free context
 * object, an error flag with message and fault text, a finished flag and a data source. It also
 * holds two request types, one for the request and one for its source. PropertyChanged is declared
 * so that observers can subscribe to these values.
 */
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.IWContact;

namespace Torravan.Desktop.Modules.Contacts.Requests
{
	/// <summary>
	/// Interface IContactHandlingResponse
	/// </summary>
    public interface IContactHandlingResponse : INotifyPropertyChanged
    {
        IIWContact contact { get; set; }
        object Context { get; set; }
        bool isError
        {
            get; set;
        }
        string ErrorMessage
        {
            get; set;
        }
        string FaultString
        {
            get; set;
        }
        bool isFinished
        {
            get; set;
        }
        RequestType ucsRequestTypeSource
        {
            get; set;
        }
        object DataSource
        {
            get; set;
        }
        RequestType ucsRequestType { get; set; }
    }
}
