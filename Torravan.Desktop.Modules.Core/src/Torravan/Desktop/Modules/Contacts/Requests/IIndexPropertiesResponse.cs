/*
 * Describes an index properties result: a nullable reference id, an error flag and message, a
 * finished flag and an untyped Indexes object.
 */
using System;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts.Requests
{
    public interface IIndexPropertiesResponse : INotifyPropertyChanged
    {
        int? ReferenceId { get; set; }
        bool IsError { get; set; }
        string ErrorMessage { get; set; }
        bool IsFinished { get; set; }
        Object Indexes { get; set; }
    }
}
