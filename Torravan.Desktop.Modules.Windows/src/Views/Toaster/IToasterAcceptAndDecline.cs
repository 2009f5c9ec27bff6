/*
 * Declares Accept and Decline actions, both taking no arguments and returning nothing.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toaster
{
    public interface IToasterAcceptAndDecline 
    {
        void Accept();

        void Decline();
    }


}
