namespace Torravan.Desktop.Modules.TeamCommunicator.GestCapacity
{
    /// <summary>
    /// The capability tree of media types and their actions.
    /// </summary>
    public interface IGestCapacity
    {
    }
}
