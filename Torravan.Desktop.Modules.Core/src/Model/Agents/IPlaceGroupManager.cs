using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Channel;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    /// <summary>
    /// define ecach method to control IPlaceGroup, several place is associated to an agent.
    /// Agent.PlaceGroupManager
    /// </summary>
    public interface IPlaceGroupManager
    {
        /// <summary>
        /// Determines if the Relogon operation should announce the media or not.
        /// </summary>
        /// <param name="media">The media for which the Relogon operation is being performed.</param>
        /// <returns></returns>
        bool IsEnabledToRelogon(IMedia media);

        /// <summary>
        /// Enables the <see cref="IPlaceGroupManager"/>.
        /// </summary>
        void Enable();

        /// <summary>
        /// Gets a value indicating whether the logon failover is in progress.
        /// </summary>
        /// <value>
        ///   <c>true</c> if logon failover is in progress; otherwise, <c>false</c>.
        /// </value>
        bool IsProgressFailover { get; }

        /// <summary>
        /// Gets or sets where the last logon was originated: main AgentApp or AgentConfigurator.exe
        /// </summary>
        /// <value>
        /// The logon source.
        /// </value>
        string LogOnSource { get; set; }
    }
}
