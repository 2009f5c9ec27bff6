/*
 * Window model holding a view name, a window Uid and a read-only label, with Initialize, Release
 * and Close calls.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget
{
    public interface IGadgetMyWorkspaceWindowViewModel 
    {
        void Close();

        void Initialize();

        void Release();

        string ViewName { get; set; }

        string WindowUid {get; set;}

        string InteractionWorkspaceLabel { get; }
    }
}
