using Torravan.Enterprise.Model.ComponentModel;

namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// This interface is used to identify instances that need to posses a Visual, Role and an isPrincipal value.
	/// </summary>
	public interface IRoleable
	{
		/// <summary>
		/// Gets the visual role.
		/// </summary>
		/// <value>The visual role.</value>
		/// <remarks>This will "prohibit" the developer from setting a visual role that does not exist in the IVisullaType assembly listing.</remarks>
		IRole Role { get; }
	}

}
