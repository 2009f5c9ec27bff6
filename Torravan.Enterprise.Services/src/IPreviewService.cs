using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Framework.StateMachine;

namespace Torravan.Enterprise.Services
{
    ///<summary>
    /// Preview cluster of service functions.
    ///</summary>   
    [EnterpriseService("PreviewService")]
    public interface IPreviewService : IPreviewDomain, IBrokerPublisher
    {

        /// <summary>
        /// Accepts the specified interaction.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        void Accept(IInteraction interaction);

        /// <summary>
        /// Declines the specified interaction.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        void Decline(IInteraction interaction);
    }
}
