namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	/// <summary>
	/// Personal is 0, so a callback type that is never set reads as Personal.
	/// </summary>
	public enum CallbackType
	{
	  /// <summary>
      /// Enum value <c>Personal</c> indicates that 
      /// If set, the call is a personal callback.
	  /// 
	  /// 
      /// Default value: 0
      /// 
	  /// </summary>
	  Personal = 0,
	  /// <summary>
      /// Enum value <c>Campaign</c> indicates that 
      /// If set, the call is a campaign callback.
	  /// 
	  /// 
      /// Default value: 1
      /// 
	  /// </summary>
	  Campaign = 1,
	}
}
