namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	/// <summary>
	/// Personal is 0, so a treatment that is never set reads as Personal.
	/// </summary>
	public enum Treatment
	{
	  /// <summary>
      /// Enum value <c>Personal</c> indicates that 
      /// Personal treatment.
	  /// 
	  /// 
      /// Default value: 0
      /// 
	  /// </summary>
	  Personal = 0,
	  /// <summary>
      /// Enum value <c>Campaign</c> indicates that 
      /// Campaign treatment.
	  /// 
	  /// 
      /// Default value: 1
      /// 
	  /// </summary>
	  Campaign = 1,
	}
}
