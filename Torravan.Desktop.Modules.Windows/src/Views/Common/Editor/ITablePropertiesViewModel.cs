/*
 * Declares the model of a table properties dialog. Input arrives through setters only: the WPF
 * Table, its column count, and the selected column range from StartColumnIndex to EndColumnIndex.
 * Results have only getters: fixed-width state, widths, visibilities, the column title and a list
 * of TableColumn objects. UpdateModel is the one plain method, next to the OK and Cancel commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;

using Microsoft.Practices.Composite.Wpf;
using Microsoft.Practices.Composite.Wpf.Commands;

using Torravan.Desktop.Modules.Windows.Views.Error.Last;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Editor
{
    public interface ITablePropertiesViewModel
    {
        Table DocumentTable { set; }

        int ColumnsCount { set; }

        int StartColumnIndex { set; }

        int EndColumnIndex { set; }

        bool IsTableFixedWidth
        {
            get;
        }

        double TableWidth
        {
            get;
        }

        /// <summary>
        /// A bool? allows a third, undetermined state besides true and false, which a WPF CheckBox
        /// can bind to through its nullable IsChecked.
        /// </summary>
        bool? IsColumnFixedWidth
        {
            get;
        }

        Visibility CheckBoxColumnFixedWidthVisibility
        {
            get;
        }

        Visibility LabelColumnWidthVisibility
        {
            get;
        }

        double ColumnWidth
        {
            get;
        }

        string ColumnTitle
        {
            get;
        }

        List<TableColumn> NewTableColumns
        {
            get;
        }

        ILastAlertErrorViewModel LastAlertErrorViewModel
        {
            get;
            set;
        }

        void UpdateModel();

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
