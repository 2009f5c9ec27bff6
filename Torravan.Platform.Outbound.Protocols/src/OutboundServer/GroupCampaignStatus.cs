namespace Torravan.Platform.Outbound.Protocols.OutboundServer
{
	/// <summary>
	/// NotLoaded is 0, so a status that is missing from an error event reads as NotLoaded.
	/// GetProperty returns the type default, which is 0 for an enum.
	/// </summary>
	public enum GroupCampaignStatus
	{
	  /// <summary>
      /// Enum value <c>NotLoaded</c> indicates that 
      /// 	The campaign is not loaded
	  /// 
	  /// 
      /// Default value: 0
      /// 
	  /// </summary>
	  NotLoaded = 0,
	  /// <summary>
      /// Enum value <c>WaitingUnload</c> indicates that 
      /// 	The campaign is waiting for unload
	  /// 
	  /// 
      /// Default value: 1
      /// 
	  /// </summary>
	  WaitingUnload = 1,
	  /// <summary>
      /// Enum value <c>UnloadInProgress</c> indicates that 
      /// 	The campaign unload is in progress
	  /// 
	  /// 
      /// Default value: 2
      /// 
	  /// </summary>
	  UnloadInProgress = 2,
	  /// <summary>
      /// Enum value <c>InActive</c> indicates that 
      /// 	The campaign is inactive
	  /// 
	  /// 
      /// Default value: 3
      /// 
	  /// </summary>
	  InActive = 3,
	  /// <summary>
      /// Enum value <c>Active</c> indicates that 
      /// 	The campaign is active
	  /// 
	  /// 
      /// Default value: 4
      /// 
	  /// </summary>
	  Active = 4,
	  /// <summary>
      /// Enum value <c>Running</c> indicates that 
      /// 	The campaign is running
	  /// 
	  /// 
      /// Default value: 5
      /// 
	  /// </summary>
	  Running = 5,
	}
}
