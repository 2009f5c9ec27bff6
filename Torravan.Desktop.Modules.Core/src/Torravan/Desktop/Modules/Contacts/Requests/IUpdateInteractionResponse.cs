/*
 * Describes an interaction update result: a nullable reference id, an error flag and message, a
 * finished flag, a WPF UIElement control and a case id.
 */
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using System.ComponentModel;
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts.Requests
{
    public interface IUpdateInteractionResponse : INotifyPropertyChanged
    {
        int? ReferenceId { get; set; }
        bool IsError { get; set; }
        string ErrorMessage { get; set; }
        bool IsFinished { get; set; }
        UIElement Control { get; set; }
        string CaseId { get; set; }
    }
}
