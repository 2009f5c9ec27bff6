namespace Torravan.Enterprise.Model.ComponentModel
{
	using Torravan.Enterprise.Model.ComponentModel;

	/// <summary>
	/// Ties an item to a client id, a supervisor client id and a user context, all settable after
	/// creation.
	/// </summary>
	public interface IContextable
	{
		/// <summary>
		/// Gets or sets the client id related to this interface.
		/// </summary>
		/// <value>The id of the client.</value>
		int ClientId { get; set; }

		/// <summary>
		/// Gets or sets the supervisor client id related to this interface.
		/// </summary>
		/// <value>The id of the supervisor client.</value>
		int SupervisorClientId { get; set; }

		/// <summary>
		/// Gets or sets the user-context object.
		/// </summary>
		/// <value>The user object.</value>
		IContext Context { get; set; }

	}
}
