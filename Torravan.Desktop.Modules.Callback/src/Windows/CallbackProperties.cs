using System;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Callback.Model.Interactions;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Callback.Windows
{
	/// <summary>
	/// Utility class to encapsulate logic for extracting Callback properties.
	/// </summary>
	class CallbackProperties
	{
		/// <summary>
		/// Attached Data name for subject.
		/// </summary>
		public const string ATTACHED_DATA_KEY_SUBJECT = "Subject";

        /// <summary>
		/// Attached Data name for customer number.
		/// </summary>
		public const string ATTACHED_DATA_KEY_WCB_CUSTOMER_NUMBER = "WCB_CUSTOMER_NUMBER";

		/// <summary>
		/// Attached Data name for type.
		/// </summary>
		public const string ATTACHED_DATA_KEY_WCB_TYPE = "WCB_TYPE";

		/// <summary>
		/// Attached Data name for start time.
		/// </summary>
		public const string ATTACHED_DATA_KEY_WCB_START_TIME = "WCB_START_TIME";

		/// <summary>
		/// Attached Data name for end time.
		/// </summary>
		public const string ATTACHED_DATA_KEY_WCB_END_TIME = "WCB_END_TIME";

		/// <summary>
		/// Attached Data name for time shift.
		/// </summary>
		public const string ATTACHED_DATA_KEY_WCB_TIME_SHIFT = "WCB_TIME_SHIFT";

		/// <summary>
		/// Attached Data name for attempts type.
		/// </summary>
		public const string ATTACHED_DATA_KEY_WCB_ATTEMPTS = "WCB_ATTEMPTS";

		/// <summary>
		/// Attached Data name for result.
		/// </summary>
		public const string ATTACHED_DATA_KEY_WCB_RESULT = "WCB_RESULT";

        #region Propertties
		/// <summary>
		/// Gets Subject.
		/// </summary>
		public string Subject { get; private set; }

        /// <summary>
        /// Gets Customer Number.
        /// </summary>
        public string WcbCustomerNumber { get; private set; }

        /// <summary>
        /// Gets Callback Type.
        /// </summary>
        public CallbackType WcbType { get; private set; }

        /// <summary>
        /// Gets Calling Time Window Start Time.
        /// </summary>
        public DateTime WcbStartTime { get; private set; }

        /// <summary>
        /// Gets Calling Time Window End Time.
        /// </summary>
        public DateTime WcbEndTime { get; private set; }

        /// <summary>
        /// Gets Original Time Zone of Initial Request
        /// </summary>
        public int WcbTimeShift { get; private set; }

        /// <summary>
        /// Gets Attempts
        /// </summary>
        public int WcbAttempts { get; private set; }

        /// <summary>
        /// Gets Result
        /// </summary>
        public string WcbResult { get; private set; }
        #endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public CallbackProperties(Torravan.Platform.Commons.Collections.KeyValueCollection attributes)
		{
			Initialise(attributes);
		}

        /// <summary>
        /// Constructor.
        /// </summary>
        public CallbackProperties(IInteraction interaction)
        {
            // Data from the enterprise interaction is preferred; attached data is used only when
            // no customer number came from it.
            IInteractionCallback interactionCallBack = interaction as IInteractionCallback;

            if (interactionCallBack != null && interactionCallBack.EntrepriseCallbackInteractionCurrent != null)
            {
                // Fill dara with Enterprise Interaction
                Subject = ((IOpenMediaInteraction)interactionCallBack.EntrepriseCallbackInteractionCurrent).Subject;

                WcbCustomerNumber = interactionCallBack.EntrepriseCallbackInteractionCurrent.CbPhoneNumber;
                WcbType = interactionCallBack.EntrepriseCallbackInteractionCurrent.CbType;
                WcbStartTime = interactionCallBack.EntrepriseCallbackInteractionCurrent.CbStartTime;
                WcbEndTime = interactionCallBack.EntrepriseCallbackInteractionCurrent.CbEndTime;
                WcbTimeShift = interactionCallBack.EntrepriseCallbackInteractionCurrent.CbTimeShift;
                WcbAttempts = interactionCallBack.EntrepriseCallbackInteractionCurrent.CbNbAttempts;
                WcbResult = interactionCallBack.EntrepriseCallbackInteractionCurrent.CbCallResult;
            }

            // If no phone number came through, everything is reloaded from attached data, and any
            // values already taken from the enterprise interaction are lost.
            if (String.IsNullOrEmpty(WcbCustomerNumber) == true)
            {
                // Fill dara with Attached Interaction data
                Initialise(interaction.GetAllAttachedData());
            }

        }

		/// <summary>
		/// Initialises the properties.
		/// </summary>
		public void Initialise(Torravan.Platform.Commons.Collections.KeyValueCollection attributes)
		{
			// Every field is reset first so a second call never keeps values from an earlier
			// source.
			Subject = null;
            WcbCustomerNumber = null;

            WcbType = CallbackType.Unknown;
            // The time window defaults to the current local time, so a missing window looks like
            // it starts and ends now.
            WcbStartTime = DateTime.Now;
            WcbEndTime = DateTime.Now;
            // Minus one marks a missing time shift or attempt count, unless attributes replace it.
            WcbTimeShift = -1;
            WcbAttempts = -1;
            WcbResult = null;

			if (attributes != null)
			{
				Subject = attributes.GetAsString(ATTACHED_DATA_KEY_SUBJECT);
                WcbCustomerNumber = attributes.GetAsString(ATTACHED_DATA_KEY_WCB_CUSTOMER_NUMBER);

                int type = attributes.GetAsInt(ATTACHED_DATA_KEY_WCB_TYPE);
                // Only Scheduled is recognized; any other type value, including a missing one,
                // stays Unknown.
                if (type == (int)CallbackType.Scheduled)
                {
                    WcbType = CallbackType.Scheduled;
                }
                // Convert.ToDateTime returns DateTime.MinValue for a null string and throws
                // FormatException on text it cannot parse with the current culture.
                WcbStartTime = Convert.ToDateTime(attributes.GetAsString(ATTACHED_DATA_KEY_WCB_START_TIME));
                WcbEndTime = Convert.ToDateTime(attributes.GetAsString(ATTACHED_DATA_KEY_WCB_END_TIME));

                WcbTimeShift = attributes.GetAsInt(ATTACHED_DATA_KEY_WCB_TIME_SHIFT);
                WcbAttempts = attributes.GetAsInt(ATTACHED_DATA_KEY_WCB_ATTEMPTS);
                WcbResult = attributes.GetAsString(ATTACHED_DATA_KEY_WCB_RESULT);
			}
		}
	}
}
