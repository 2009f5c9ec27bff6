/*
 * A data holder for a silent email workflow, with no behavior. It holds the email id, the
 * SilentWorkflowEmailCommand being run, a disposition code with the code value to set, and the
 * attached data.
 */
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    public class SilentWorkflowEmailContext
    {
        public string EmailId { get; set; }
        public SilentWorkflowEmailCommand Command { get; set; }
        public IDispositionCode DispositionCode { get; set; }
        public string DispositionCodeToSet { get; set; }
        public KeyValueCollection AttachedDataInformation { get; set; }
    }
}
