namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	/// <summary>
	/// The numbering here is not the same as DialMode; for example, Power is 5 here but 6 in
	/// DialMode, so the two must not be cast into each other.
	/// </summary>
	public enum CampaignMode
	{
	  /// <summary>
      /// Enum value <c>Preview</c> indicates that 
      /// Preview mode; used for SMB access mode.
	  /// 
	  /// 
      /// Default value: 0
      /// 
	  /// </summary>
	  Preview = 0,
	  /// <summary>
      /// Enum value <c>Predictive</c> indicates that 
      /// Predictive mode; used for SMB access mode.
	  /// 
	  /// 
      /// Default value: 1
      /// 
	  /// </summary>
	  Predictive = 1,
	  /// <summary>
      /// Enum value <c>Progressive</c> indicates that 
      /// Progressive mode; used for SMB access mode.
	  /// 
	  /// 
      /// Default value: 2
      /// 
	  /// </summary>
	  Progressive = 2,
	  /// <summary>
      /// Enum value <c>EngagedPredictive</c> indicates that 
      /// Engaged predictive mode; used for an Agent access mode.
	  /// 
	  /// 
      /// Default value: 3
      /// 
	  /// </summary>
	  EngagedPredictive = 3,
	  /// <summary>
      /// Enum value <c>EngagedProgressive</c> indicates that 
      /// Engaged progressive mode; used for an Agent access mode. 
	  /// 
	  /// 
      /// Default value: 4
      /// 
	  /// </summary>
	  EngagedProgressive = 4,
	  /// <summary>
      /// Enum value <c>Power</c> indicates that 
      /// Power mode; used for SMB access mode.
	  /// 
	  /// Until Release 7.5.001 and SMB version 1.2.1 Agent often used the more generic acronym
	  /// pp (proc -- process) instead of SMB and the more generic acronym aa (app -- application) 
	  /// instead of Agent.
	  /// 
      /// Default value: 5
      /// 
	  /// </summary>
	  Power = 5,
	  /// <summary>
      /// Enum value <c>PushPreview</c> indicates that 
      /// Push Preview mode; used for Agent access mode from the Agent Desktop (AD).
	  /// 
	  /// 
      /// Default value: 6
      /// 
	  /// </summary>
	  PushPreview = 6,
	  /// <summary>
      /// Enum value <c>EngagedPower</c> indicates that 
      /// Engaged power mode; used for Agent access mode from the Agent Desktop (AD).
	  /// 
	  /// 
      /// Default value: 7
      /// 
	  /// </summary>
	  EngagedPower = 7,
	  /// <summary>
      /// Enum value <c>ProgressiveGVP</c> indicates that 
      /// Progressive GVP mode; used for External Services access mode 
      /// through TServer (CTI) mechanism. Use this mode with Selrebex Voice 
      /// Platform, formerly known as Media Server, to access an outbound campaign.
	  /// 
	  /// 
      /// Default value: 8
      /// 
	  /// </summary>
	  ProgressiveGVP = 8,
	  /// <summary>
      /// Enum value <c>PredictiveGVP</c> indicates that 
      /// Predictive GVP mode; used for External Services access mode 
      /// through TServer (CTI) mechanism. Use this mode with Selrebex Voice 
      /// Platform, formerly known as Media Server, to access an outbound campaign.
	  /// 
	  /// 
      /// Default value: 9
      /// 
	  /// </summary>
	  PredictiveGVP = 9,
	  /// <summary>
      /// Enum value <c>PowerGVP</c> indicates that 
      /// Power GVP mode; used for External Services access mode 
      /// through TServer (CTI) mechanism. Use this mode with Selrebex Voice 
      /// Platform, formerly known as Media Server, to access an outbound campaign.
	  /// 
	  /// 
      /// Default value: 10
      /// 
	  /// </summary>
	  PowerGVP = 10,
	}
}
