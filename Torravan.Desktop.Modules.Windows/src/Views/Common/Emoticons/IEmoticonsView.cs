/*
 * Declares an emoticon view that raises SelectedSmileChanged with SmileEventArgs and exposes its
 * IEmoticonsViewModel.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Emoticons
{
    public interface IEmoticonsView : IView
    {
        event EventHandler<SmileEventArgs> SelectedSmileChanged;

        IEmoticonsViewModel Model
        {
            get;
            set;
        }
    }
}
