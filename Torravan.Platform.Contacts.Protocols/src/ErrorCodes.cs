namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Error codes reported by the contact server. The numbers run 0 to 74 without gaps and are
	/// matched against the server's replies, so members may be appended but never reordered or
	/// renumbered. Spelling in member names stays as it is because callers compare by name as well.
	/// </summary>
	public enum ErrorCodes
	{
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		InvalidServiceName = 0,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		InvalidMethodName = 1,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		StandardResponseNotFound = 2,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		StandardResponseNotFoundForCategory = 3,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		TextNotFound = 4,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		AddressNotFound = 5,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		TooManyAddresses = 6,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		InvalidAddressOrDomain = 7,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		StandardResponseTimeFrameError = 8,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		StandardResponseStatusError = 9,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		StandardResponseAlreadyExists = 10,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		MissingParameter = 11,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		TwoIncopatibleParameters = 12,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		IncorrectParameterType = 13,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		IncorrectParameterValue = 14,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		RenderingError = 15,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		ParameterValueTooLong = 16,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		ParameterAndUserdataNotAllowed = 17,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		AttributeValueTooLong = 18,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		InvalidMediatypeValue = 19,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		Invalid3rdPartyMessageType = 20,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		ObjectNotFound = 21,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		InvalidInteractionType = 22,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		InvalidInteractionSubtype = 23,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		InvalidInteractionError = 24,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		InvalidFieldValue = 25,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		MaxAutoReplyCountReached = 26,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		ObjectAlreadyExist = 27,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		FatalError = 28,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		InvalidObjectId = 29,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		IncorrectConstraints = 30,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		InvalidAttributes = 31,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		ContactIdNotExist = 32,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		CanNotUpdateAttribute = 33,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		FromContactIdNotFound = 34,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		ToContactIdNotFound = 35,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		MergeIdNotFound = 36,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		MergeListNotExist = 37,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		MergeHistoryUnavailable = 38,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		UnexpectedError = 39,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		ConnectionToDbFailed = 40,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		NoEsjConfig = 41,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		SmtpAuthentificationError = 42,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		UnknownHost = 43,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		CantStopProcessing = 44,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		ConnectionClosed = 45,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		ServerOverloadedRequestRejected = 46,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		ConfigError = 47,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		FieldCodeKeyError = 48,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		TimeoutError = 49,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		NoSearchableAttribute = 50,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		NoCreationAttributeSet = 51,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		InvalidTenant = 52,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		NoTenant = 53,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		MoreThanOneTenant = 54,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		ContactMergeMultipleLevels = 55,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		InvalidMediaConfiguration = 56,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		NoValidSenderFound = 57,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		NoValidRecipientsFound = 58,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		BadAddress = 59,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		NoEmbeddedId = 60,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		NoParentFound = 61,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		NoReplyTextFound = 62,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		IdMismachError = 63,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		NotWellConstructed = 64,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		MimeMessageOpenError = 65,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		ManualIncorrectMime = 66,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		InvalidSubscriberId = 67,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		IndexingIsDisabled = 68,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		IndexSearchingIsDisabled = 69,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		IncorrectIndexName = 70,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		UnableToParseQuery = 71,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		UnableToSearch = 72,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		UnableToFindDocument = 73,
		/// <summary>
		/// Enum type value form ErrorCodes option
		/// </summary>
		MethodNotAllowed = 74
	}
}
