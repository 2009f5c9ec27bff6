/*
 * Two-call contract for starting and stopping a flashing effect.
 */
namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public interface IFlash
    {
        void StartFlash();
        void StopFlash();
    }
}
