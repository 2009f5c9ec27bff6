using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster
{
    /// <summary>A toaster view controller.</summary>
    public interface IToasterController
    {
        /// <summary>
        /// Toasters currently shown; RemoveToaster takes one out of this list.
        /// </summary>
        IList<IToasterWindow> ToasterPresenterList { get; }

        /// <summary>
        /// Remove toaster from current list
        /// </summary>
        void RemoveToaster(IToasterWindow toasterWindow);
    }
}
