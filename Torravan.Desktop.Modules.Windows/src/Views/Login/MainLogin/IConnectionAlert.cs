/*
 * Holds a read-write flag that says whether connection information is expanded.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Login.MainLogin
{
    public interface IConnectionAlert
    {
        bool ExpandConnectionInformation { get; set; }
    }
}
