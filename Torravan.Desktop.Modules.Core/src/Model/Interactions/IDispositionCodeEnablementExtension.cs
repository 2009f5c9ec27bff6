namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    /// <summary>
    /// Define the interface of a Class to tell if it possible to set Disposition Code on an Interaction 
    /// </summary> 
    public interface IDispositionCodeEnablementExtension
    {
        /// <summary>
        /// Gets the category.
        /// </summary>
        /// <value>The category.</value>
        DispositionCodeEnablementCategory Category { get; }

        /// <summary>
        /// Determines whether the specified interaction is applicable.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <returns><c>true</c> if this instance has 
        /// a behavior with the specified interaction; otherwise, <c>false</c>.</returns>
        bool IsApplicable(IInteraction interaction);

        /// <summary>
        /// Asks if it is possible to Set a disposition code.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <returns>
        /// true if it is possible to set disposition code for the given interaction
        /// </returns>
        bool CanSetDispositionCode(IInteraction interaction);
    }
}
