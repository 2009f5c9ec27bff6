namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
	/// <summary>
	/// Two-way map between internal and external case and bundle ids. A pair must be added before
	/// either side can be translated, and removed once the case or bundle closes, or stale entries
	/// stay behind. Remove takes a single id, so callers must pass the side that was used as the
	/// key.
	/// </summary>
	public interface IIdTranslator
	{
        /// <summary>
        /// Adds the reference case id.
        /// </summary>
        /// <param name="actualCaseId">The actual case id.</param>
        /// <param name="translateCaseId">The translate case id.</param>
        void AddReferenceCaseId(string actualCaseId, string translateCaseId);

        /// <summary>
        /// Adds the reference bundle id.
        /// </summary>
        /// <param name="actualBundleId">The actual bundle id.</param>
        /// <param name="translateBundleId">The translate bundle id.</param>
        void AddReferenceBundleId(string actualBundleId, string translateBundleId);

        /// <summary>
        /// Translates the external to internal bundle id.
        /// </summary>
        /// <param name="bundleId">The bundle id.</param>
        /// <returns></returns>
        string TranslateExternalToInternalBundleId(string bundleId);

        /// <summary>
        /// Translates the external to internal case id.
        /// </summary>
        /// <param name="caseId">The case id.</param>
        /// <returns></returns>
        string TranslateExternalToInternalCaseId(string caseId);

        /// <summary>
        /// Translates the internal to external bundle id.
        /// </summary>
        /// <param name="bundleId">The bundle id.</param>
        /// <returns></returns>
        string TranslateInternalToExternalBundleId(string bundleId);

        /// <summary>
        /// Translates the internal to external case id.
        /// </summary>
        /// <param name="caseId">The case id.</param>
        /// <returns></returns>
        string TranslateInternalToExternalCaseId(string caseId);

        /// <summary>
        /// Removes the reference case id.
        /// </summary>
        /// <param name="caseId">The case id.</param>
        void RemoveReferenceCaseId(string caseId);

        /// <summary>
        /// Removes the reference bundle id.
        /// </summary>
        /// <param name="bundleId">The bundle id.</param>
        void RemoveReferenceBundleId(string bundleId);
	}
}
