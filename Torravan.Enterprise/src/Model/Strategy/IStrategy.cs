using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Model.Strategy
{
	using Torravan.Enterprise.Commons;

	/// <summary>
	/// Available ActionStrategy options.
	/// </summary>
	public enum StrategyType
	{
		/// <summary>
		/// Indicates the object must handle the message itself
		/// </summary>
		Action,
		/// <summary>
		/// Indicates the object must run a inline attribute filter
		/// </summary>
		Filter,
		/// <summary>
		/// Indicates the object must run a query function
		/// </summary>
		Request,
		FSM,
		Publisher,
		Attach,
		StrategyTypePerChannel,
		Unknown,
		Read = Filter,
		Outbound = Filter,
		Filtering = Filter,
		Inbound = Filter,
		INBOUND = Filter,
		LocalStrategy = FSM,
		Service = FSM,
		ServiceEvent = FSM,
		None = FSM,
		Default = FSM,
		Process = FSM,
		Intercept = FSM,
		Normal = FSM,
		Presence = Publisher,
		ExitOnEvent = FSM,
		Event = FSM,
		AllServices = FSM,
	}

	/// <summary>
	/// Success is 0, so an unset state reads as Success.
	/// </summary>
	public enum StrategyStateType
	{
		Success,
		Failure,
		None,
		Running,
		Good = Success,
		Bad = Failure,
		InError = Failure,
		Unknown = None,
		Default = None,
		Undefined = None,
		STRATEGY_STATE_UNDEFINED = None,
		NotEntered = None,
		Initial = None,
		Active = Running,
		STATE_WORKING = Running,
		ChangedState = Running,
	}

	/// <summary>
	/// Represents a strategy inside the state machine.
	/// A Action strategy indicates a internal flag to indicates
	/// whether a object can execute it or not.
	/// A Filter strategy indicates a filter pattern.
	/// A Request strategy indicates a request to another object.
	/// </summary>
	public interface IStrategy : IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
	{
		/// <summary>
		/// Friendly Strategy name.
		/// Usually a ENUM value name.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Each strategy has one TargetStrategy kind: Action, Filter or Request.
		/// </summary>
		string Description { get; set; }

		bool Enabled { get; set; }

		bool EventAllowed { get; }

		bool ExitOnError { get; }

		/// <summary>
		/// Targeted strategy to execute.
		/// </summary>
		StrategyType TargetStrategy { get; }

		bool Spawn { get; set; }

		StrategyStateType State { get; }
		 
		/// <summary>
		/// A combination of ReasonTypes flags.
		/// </summary>
		ReasonTypes Reasons { get; }

	    /// <summary>
	    /// Applies the strategy to the data for the given item. The result shows whether it passed.
	    /// </summary>
	    bool Evaluate<D, T>(D data, T item);
	}
}

namespace Torravan.Enterprise.Model.Strategy
{
	/// <summary>
	/// Attaches strategies to target objects and lists them.
	/// </summary>
	public interface IStrategyManager<T>
	{
		IStrategyManager<T> SetStrategy(T targetObject, IStrategy strategy);

		IStrategyManager<T> RemoveStrategy(T targetObject, IStrategy strategy);

		IStrategyManager<T> RemoveAllStrategies();

		IStrategy[] ListStrategies(T targetObject);
	}
}
