/*
 * Declares the model of the table insertion dialog. It holds the table as an HTML string and an
 * error view model for alerts. Its OK and Cancel commands have only getters, so the view cannot
 * replace them.
 */
using System;
using System.ComponentModel;

using Microsoft.Practices.Composite.Wpf;
using Microsoft.Practices.Composite.Wpf.Commands;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Editor
{
    public interface IInsertTableViewModel
    {
        string HTMLTable
        {
            get;
            set;
        }

        ILastAlertErrorViewModel LastAlertErrorViewModel
        {
            get;
            set;
        }

        DelegateCommand<Object> CancelCommand
        {
            get;
        }

        DelegateCommand<Object> OkCommand
        {
            get;
        }
    }
}
