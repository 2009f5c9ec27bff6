namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    /// <summary>
    /// Defines an extension computing the case and bundle of an interaction.
    /// </summary>
    public interface IMultiChannelCompositionExtension
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the case id of the specified interaction.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <returns></returns>
        string GetCaseId(IInteraction interaction);

        /// <summary>
        /// Gets the bundle id of the specified interaction.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <returns></returns>
        string GetBundleId(IInteraction interaction);
    }
}
