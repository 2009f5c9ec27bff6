/*
 * Two holders of string constants used as keys, and a few as stored values, in interaction user
 * data and attached data. Both classes are abstract and hold nothing but constants, so they are
 * only used through their names. InteractionParty.CompareTo reads ContactId from an interaction's
 * UserData. Changing any string changes which dictionary entry a reader finds.
 */
namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
	public abstract class InteractionUserData
	{
		/// <summary>
		/// The contact keys share the dotted Contact. prefix; InteractionParty's lookup in a
		/// party's own UserData uses the separate undotted key ContactId.
		/// </summary>
		public const string ContactId = "Contact.Id";
        public const string ContactAttribute = "Contact.Attribute";
        public const string ContactObject = "Contact.Object";
        public const string ContactInteractionUCSId = "Contact.InteractionUCSId";

		public const string IWAttachedDataInformation = "IWAttachedDataInformation";
		public const string CaseDataBusinessAttribute = "CaseDataBusinessAttribute";
        public const string ToastCaseDataBusinessAttribute = "ToastCaseDataBusinessAttribute";

		public const string IWCaseUid = "IW_CaseUid";

		public const string IWBundleUid = "IW_BundleUid";
		public const string IWParentBundleUid = "IW_ParentBundleUid";
		public const string IWEmbeddedBundleUid = "IW_EmbeddedBundleUid";

		public const string IWDelegateAttachedData = "IW_DelegateAttachedData";

		/// <summary>
		/// IWCallType is a key, while IWCallTypeConsult and IWCallTypeCoaching are values that may
		/// be stored under it.
		/// </summary>
		public const string IWCallType = "IW_CallType";
		public const string IWCallTypeConsult = "Consult";
        public const string IWCallTypeCoaching = "Coaching";
		
        public const string IWOutboundPhoneNumber = "IW_Outbound_PhoneNumber";

		#region Email_Forward
		/// <summary>
		/// The forward keys carry the IW_ prefix; GAD_InteractionUserData defines GD_ counterparts
		/// for the first three.
		/// </summary>
		public const string EmailOriginalAgentEmployeeId = "IW_OriginalAgentEmployeeId";
		public const string EmailForwardExternalAgentAddress = "IW_ExternalAgentAddress";
		public const string EmailForwardTransferrerUserName = "IW_TransferrerUserName";
		public const string EmailForwardEmailNotepad = "IW_EmailNotepad";
		public const string EmailForwardExternalAgentCcAddress = "IW_ExternalAgentCcAddress";
        public const string EmailForwardExternalAgentInstructions = "IW_ExternalAgentInstructions";
		#endregion Email_Forward

		#region Email_QAReview
		/// <summary>
		/// The flag is stored as a string, with "0" as the default and "1" marking an email for
		/// review, so it is compared as text rather than as a number.
		/// </summary>
		public const string EmailQAReviewFlagKey = "QAReviewFlag";
		public const string EmailQAReviewFlagDefaultValue = "0";
		public const string EmailQAReviewFlagToReviewValue = "1";
		/// <summary>
		/// Unlike most keys in this class, the QA review keys have no IW_ prefix.
		/// </summary>
		public const string EmailQAReviewOriginalAgentEmployeeId = "OriginalAgentEmployeeId";
		public const string EmailQAReviewOriginalAgentUserName = "OriginalAgentUserName";
		public const string EmailQAReviewerEmployeeIdKey = "QAReviewerEmployeeId";
		public const string EmailQAReviewerUserNameKey = "QAReviewerUserName";
		public const string EmailQAReviewDispositionKey = "QAReviewDisposition";
		#endregion Email_QAReview

		public const string EmailTo = "To";

        #region SMS
        /// <summary>
        /// The SMS key starts with an underscore rather than a prefix word.
        /// </summary>
        public const string SmsDestNumber =  "_smsDestNumber";
        #endregion SMS

		/// <summary>
		/// Stored under the key WorkbinAgentGroupId; the constant's name has an OpenMedia prefix
		/// that the key itself lacks.
		/// </summary>
		public const string OpenMediaWorkbinAgentGroupId = "WorkbinAgentGroupId";
        public const string IWParentInboundEmailWorkbinId = "IW_ParentInboundEmailWorkbinId";

		/// <summary>
		/// Two keys that name the action an email was created from; only the keys are defined here,
		/// not the values stored under them.
		/// </summary>
		public const string IWEmailCreatedFromResendAction = "IW_EmailCreatedFromResendAction";
		public const string IWEmailCreatedFromInLineForwardAction = "IW_EmailCreatedFromInLineForwardAction";

        /// <summary>
        /// Web callback keys; the interaction ID key has a GD_ counterpart in
        /// GAD_InteractionUserData.
        /// </summary>
        public const string IWWebcallbackInteractionId = "IW_WebcallbackInteractionId";
        public const string IWWebcallbackNotepadText = "IW_WebCallbackNotepadText";
        public const string IWWebcallbackRescheduleFromDateTime = "IW_WebCallbackRescheduleFromDateTime";
        public const string IWWebcallbackRescheduleTillDateTime = "IW_WebCallbackRescheduleTillDateTime";
        public const string IWWebcallbackRescheduleSelectedPhoneNumber = "IW_WebCallbackRescheduleSelectedPhoneNumber";
        public const string IWWebcallbackRescheduleAddPhoneAsNewNumber = "IW_WebCallbackRescheduleAddPhoneAsNewNumber";
        public const string IWWebcallbackRescheduleNewNumberToAdd = "IW_WebCallbackRescheduleNewNumberToAdd";
        public const string IWWebcallbackError = "IW_WebcallbackError";

        public const string IWGMECallbackDispositionDisplayData = "IW_GMECallbackDispositionDisplayData";
        public const string IWGMECallbackDispositionResponseOptions = "IW_GMECallbackDispositionResponseOptions";
        public const string IWGMECallbackDispositionConfig = "IW_GMECallbackDispositionConfig";        
        public const string IWGMECallbackDispositionTimeout = "IW_GMECallbackDispositionTimeout";

	}

	/// <summary>
	/// GD_-prefixed counterparts of some keys above. Here the QA review value "0" means started and
	/// "1" means finished, which differs from the meaning of the "0" and "1" pair in
	/// InteractionUserData.
	/// </summary>
	public abstract class GAD_InteractionUserData
	{
		#region Email_Forward
		public const string EmailOriginalAgentEmployeeId = "GD_OriginalAgentEmployeeId";
		public const string EmailForwardExternalAgentAddress = "GD_ExternalAgentAddress";
		public const string EmailForwardTransferrerUserName = "GD_TransferrerUserName";
		#endregion Email_Forward

		#region Email_QAReview
		public const string EmailQAReviewKey = "GD_QAReview";
		public const string EmailQAReviewStartedValue = "0";
		public const string EmailQAReviewFinishedValue = "1";
		public const string EmailQAReviewSkillKey = "GD_QAReviewSkill";
		public const string EmailReviewerEmployeeIdKey = "GD_ReviewerEmployeeId";
		#endregion Email_QAReview
        public const string WebcallbackInteractionId = "GD_WebcallbackInteractionId";
    }
}
