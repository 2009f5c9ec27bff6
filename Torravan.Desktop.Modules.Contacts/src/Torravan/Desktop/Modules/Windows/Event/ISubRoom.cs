namespace Torravan.Desktop.Modules.Windows.Event
{
    /// <summary>
    /// Specificity of SubRoom see IContextEvent
    /// </summary>
    public interface ISubRoom
    {
        /// <summary>
        /// Name of SubRoom
        /// </summary>
        string SubRoom{ get; set; }
    }
}
