/*
 * Tells which flow opened the place page: Login is 0 and ChangePlace is 1.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Login.Page2
{
    public enum CallerChangePlace
    {
        Login = 0,
        ChangePlace = 1
    }
}
