namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// State of a payload context, with Unknown as the zero default.
	/// </summary>
	public enum ContextStateType
	{
		/// <summary>
		/// Default (0).
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// Values 1 to 5 are explicit.
		/// </summary>
		Created = 1,
		// The open-media name of the context an interaction server invite gives.
		Incoming = Created,
		/// <summary>
		/// Value 2.
		/// </summary>
		Updated = 2,
		/// <summary>
		/// Value 3.
		/// </summary>
		Merged = 3,
		/// <summary>
		/// Value 4.
		/// </summary>
		Deleted = 4,
		// The middle layer's name of Deleted: a released call's delete.
		ToClose = Deleted,
		/// <summary>
		/// Value 5.
		/// </summary>
		Error = 5,
		/// <summary>
		/// The request failed: the server answered it with an error (the name of Error the middle layer sets).
		/// </summary>
		Failed = Error,
		Asynchronous,
		CONTEXT_STATE_CHANGED,
		CONTEXT_STATE_UPDATED,
		Cancel,
		End,
		Exit,
		GetDatafromEnv,
		HdlrAfter,
		HdlrDuring,
		Init,
		InteractionDelayedPublish,
		Synchronous,
		Preview,
		Activation,
		Ready,
		None,
		Ended,
		Complete,
		Terminate,
		POSSIBLE,
		Finished,
		Cancelled,
		THIS_ALERTING,
		THIS_CLOSED,
		THIS_INITIATING,
		/// <summary>
		/// A call is being made for the interaction, or its processing has started.
		/// </summary>
		MakeCall,
		Started,
		ContextSetFailed,
		FailedToChangeState,
		Ignored,
		Initiating,
		Invalid,
		MessageArrived,
		Wait,
		WantEnterReceive,
	}

}
