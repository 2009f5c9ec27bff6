namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// This is used to describe a single "single" capability than can be attached or associated with a <see cref="IRoleable"/>.
	/// <para>This is meant for those who wish to indicate the need for more specialization with regard to role/capability.</para>
	/// <para>Basically, <see cref="Role"/> ==> Instructs the view. <see cref="ICapability"/> ==> Instructs the model.</para>
	/// </summary>
	public interface ICapability
	{
		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		string Name { get; }

		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		/// <value>The state.</value>
		StateType State { get; set; }

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The description.</value>
		string Description { get; }

		/// <summary>
		/// Gets or sets the value.
		/// <para>If <see cref="State"/> != <see cref="StateType.Inactive"/>, value will be returned.</para>
		/// <para>If <see cref="State"/> is <see cref="StateType.Inactive"/>, the value will not be returned and a <see cref="System.InvalidOperationException">invalid exception</see> will be raised.</para>
		/// <para>Setting a value, will update the internal state to Active, if inactive.</para>
		/// </summary>
		/// <value>The value.</value>
		bool Value { get; set; }
	}

}
