using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster
{
    /// <summary>A toaster window.</summary> 
    public interface IToasterWindow : IView
    {
        /// <summary>Gets or sets the associated model.</summary>
        /// <value>The model.</value>
        IToasterViewModel Model
        {
            get;
            set;
        }
        /// <summary>
        /// Returns the content shown inside the toaster.
        /// </summary>
        object GetContentView();
    }
}
