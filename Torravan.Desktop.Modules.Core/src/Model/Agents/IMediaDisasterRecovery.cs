/*
 * Pairs SetLastMediaState with GetLastMediaState for an IMediaState, alongside SetCurrent(bool)
 * and RefreshDR.
 */
namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    public interface IMediaDisasterRecovery
    {
        void SetCurrent(bool enable);

        void SetLastMediaState(IMediaState mediaState);

        IMediaState GetLastMediaState();

        void RefreshDR();
    }
}
