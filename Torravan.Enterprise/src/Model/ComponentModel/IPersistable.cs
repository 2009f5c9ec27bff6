using Torravan.Enterprise.Model.Strategy;
using System.Linq;

namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// Both Save overloads return a bool to report success; the second sends the data through the
	/// given strategy.
	/// </summary>
	public interface IPersistable<T>
	{
		/// <summary>
		/// Save the data element to the configuration entity, behind this interface.
		/// </summary>
		/// <param name="data"></param>
		bool Save(T data);

		/// <summary>
		/// Save the data element to the configuration entity, to the specific server.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="strategy">The server.</param>
		bool Save(T data, IStrategy strategy);

		/// <summary>
		/// Determines whether this instance is dirty.
		/// </summary>
		bool IsDirty();

		/// <summary>
		/// Gets the server this object references for "direct" ConfServer operations (i.e a server.)
		/// <para>The character <see cref="ApplicationManager.Constants.SeparatorChar">'#'</see> it used to seperate the server from underlying commands in his this field.</para>
		/// </summary>
		/// <value>The server.</value>
		string ContactServerId { get; }
	}

}
