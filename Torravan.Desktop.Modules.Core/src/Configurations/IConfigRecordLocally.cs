/*
 * Exposes one parameterless call, InitializeRecordLocally, which returns nothing.
 */
namespace Torravan.Desktop.Modules.Core.Configurations
{
    public interface IConfigRecordLocally
    {
        void InitializeRecordLocally();
    }
}
