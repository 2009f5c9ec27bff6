namespace Torravan.Platform.Outbound.Protocols.OutboundServer
{
	/// <summary>
	/// The numbers are error codes carried in EventErrorData.ErrorCode and must stay fixed. The
	/// description texts are looked up by member name, so renaming a member drops its text to an
	/// empty string.
	/// </summary>
	public enum Errors
	{
	  NoError = 0,
	  ServerConnectionError = 1,
	  /// <summary>
	  /// ServerConnectionError and RegistrationError have no description text, unlike the codes
	  /// from 3 upward.
	  /// </summary>
	  RegistrationError = 2,
	  /// <summary>
      /// Enum value <c>CampaignNotFound</c> indicates that 
      /// 	The specified campaign cannot be found.
	  /// 
	  /// 
      /// Default value: 3
      /// 
	  /// </summary>
	  CampaignNotFound = 3,
	  /// <summary>
      /// Enum value <c>CampaignNotLoaded</c> indicates that 
      /// 	The specified campaign has not been loaded.
	  /// 
	  /// 
      /// Default value: 4
      /// 
	  /// </summary>
	  CampaignNotLoaded = 4,
	  /// <summary>
      /// Enum value <c>CampaignAlreadyLoaded</c> indicates that 
      /// 	The specified campaign is already loaded.
	  /// 
	  /// 
      /// Default value: 5
      /// 
	  /// </summary>
	  CampaignAlreadyLoaded = 5,
	  /// <summary>
      /// Enum value <c>CampaignNotStarted</c> indicates that 
      /// 	The specified campaign has not been started.
	  /// 
	  /// 
      /// Default value: 6
      /// 
	  /// </summary>
	  CampaignNotStarted = 6,
	  /// <summary>
      /// Enum value <c>CampaignAlreadyStarted</c> indicates that 
      /// 	The specified campaign is already started.
	  /// 
	  /// 
      /// Default value: 7
      /// 
	  /// </summary>
	  CampaignAlreadyStarted = 7,
	  /// <summary>
      /// Enum value <c>GroupNotFound</c> indicates that 
      /// 	The specified group has not been found.
	  /// 
	  /// 
      /// Default value: 8
      /// 
	  /// </summary>
	  GroupNotFound = 8,
	  /// <summary>
      /// Enum value <c>CampaignGroupNotFound</c> indicates that 
      /// 	Campaign group has not been found.
	  /// 
	  /// 
      /// Default value: 9
      /// 
	  /// </summary>
	  CampaignGroupNotFound = 9,
	  /// <summary>
      /// Enum value <c>InvalidParameter</c> indicates that 
      /// 	The request contains an invalid parameter.
	  /// 
	  /// 
      /// Default value: 10
      /// 
	  /// </summary>
	  InvalidParameter = 10,
	  /// <summary>
      /// Enum value <c>InvalidCampaignMode</c> indicates that 
      /// 	The specified campaign mode is invalid.
	  /// 
	  /// 
      /// Default value: 11
      /// 
	  /// </summary>
	  InvalidCampaignMode = 11,
	  /// <summary>
      /// Enum value <c>InvalidCampaignSchedule</c> indicates that 
      /// 	The campaign schedule is invalid.
	  /// 
	  /// 
      /// Default value: 12
      /// 
	  /// </summary>
	  InvalidCampaignSchedule = 12,
	  /// <summary>
      /// Enum value <c>CampaignScheduleNotFound</c> indicates that 
      /// 	The campaign schedule cannot be foud.
	  /// 
	  /// 
      /// Default value: 13
      /// 
	  /// </summary>
	  CampaignScheduleNotFound = 13,
	  /// <summary>
      /// Enum value <c>InvalidCampaignScheduleMode</c> indicates that 
      /// 	The campaign schedule mode is invalid
	  /// 
	  /// 
      /// Default value: 14
      /// 
	  /// </summary>
	  InvalidCampaignScheduleMode = 14,
	  /// <summary>
      /// Enum value <c>LicenseViolation</c> indicates that 
      /// 	There has been a license violation
	  /// 
	  /// 
      /// Default value: 15
      /// 
	  /// </summary>
	  LicenseViolation = 15,
	  /// <summary>
      /// Enum value <c>WrongConfiguration</c> indicates that 
      /// 	ErrorWrongConfiguration
	  /// 
	  /// 
      /// Default value: 16
      /// 
	  /// </summary>
	  WrongConfiguration = 16,
	  /// <summary>
      /// Enum value <c>PartOfSequence</c> indicates that 
      /// 	ErrorPartOfSequence
	  /// 
	  /// 
      /// Default value: 17
      /// 
	  /// </summary>
	  PartOfSequence = 17,
	}
}
