/*
 * Default disposition-code rule that applies to every interaction. It allows setting a code except
 * for consultations, calls whose call type is "Coaching", and interactions a supervisor is
 * silently monitoring or coaching.
 */
namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    internal class DefaultDispositionCodeEnablementExtension : IDispositionCodeEnablementExtension
    {
        private readonly IInteractionManager interactionManager;

        public DefaultDispositionCodeEnablementExtension(IInteractionManager interactionManager)
        {
            this.interactionManager = interactionManager;
        }

        public DispositionCodeEnablementCategory Category
        {
            get { return DispositionCodeEnablementCategory.DEFAULT; }
        }

        public bool IsApplicable(IInteraction interaction)
        {
            return true;
        }
        
        /// <summary>
        /// The checks run in order and the first match refuses, so only an interaction that passes
        /// all three gets true.
        /// </summary>
        public bool CanSetDispositionCode(IInteraction interaction)
        {
            if (interaction.IsMarkedConsultation) return false;
            if (interaction.GetIWCallType() == "Coaching") return false;
            if ((interaction.MonitoringMode == SupervisorMode.SilentMonitoring) ||
                (interaction.MonitoringMode == SupervisorMode.Coaching)) return false;

            // All other interactions are OK
            return true;
        }
    }
}
