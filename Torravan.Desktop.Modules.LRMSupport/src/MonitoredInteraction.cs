/*
 * Wraps one case watched for in-focus time. It carries an isActive flag that the monitor's counter
 * refresh sets.
 */
namespace Torravan.Desktop.Modules.LRMSupport {
    using Torravan.Desktop.Modules.Core.Model.Interactions;
    using Torravan.Platform.Commons.Logging;

    internal class MonitoredInteraction {
        public ICase Case;
        private ILogger _log = null;
        public bool isActive = false;

        /// <summary>
        /// Returns the name of the main interaction's media type. It returns an empty string when
        /// the case, the main interaction, its enterprise interaction or that interaction's IdType
        /// is null.
        /// </summary>
        public string mediaType {
            get {
                if (
                    Case != null &&
                    Case.MainInteraction != null &&
                    Case.MainInteraction.EntrepriseInteractionCurrent != null &&
                    Case.MainInteraction.EntrepriseInteractionCurrent.IdType != null) {
                    return Case.MainInteraction.EntrepriseInteractionCurrent.IdType.MediaType.ToString();
                } else { return ""; }
            }
        }

        /// <summary>
        /// Finds a case interaction by enterprise interaction id, skipping interactions that have
        /// none. Returns null for a null case, an empty list or no match, and the first match if
        /// several share the id.
        /// </summary>
        public IInteraction GetInteraction(string id) {
            if (Case == null) {
                return (null);
            }
            if (Case.Interactions.Count == 0) {
                return (null);
            }
            foreach (var ixn in Case.Interactions) {
                if (ixn.EntrepriseInteractionCurrent != null) {
                    if (ixn.EntrepriseInteractionCurrent.Id == id) {
                        return (ixn);
                    }
                }
            }
            return (null);
        }

        public MonitoredInteraction(ICase _case, ILogger _log) {
            this.Case = _case;
            this.isActive = false;
            this._log = _log;
            var interaction = _case.MainInteraction;
        }
    }
}
