using Torravan.Enterprise.Commons;

namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// Keyed value with content-type metadata and an expiry, copyable shallowly or deeply.
	/// </summary>
	public interface IDynamicAttribute : IShallowCopy<IDynamicAttribute>, IDeepCopy<IDynamicAttribute>
	{
		/// <summary>
		/// Gets the key.
		/// </summary>
		/// <value>The key.</value>
		string Key { get; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="IDynamicAttribute"/> is readonly.
		/// </summary>
		/// <value><c>true</c> if readonly; otherwise, <c>false</c>.</value>
		/// <remarks>
		/// It is merely a way to associate, a readonly attribute with the item and no mechanism is provided to enforce readonly status.
		/// </remarks>
		bool ReadOnly { get; set; }

		/// <summary>
		/// Gets or sets at.
		/// </summary>
		/// <value>At.</value>
		long ExpiresAt { get; set; }

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		object Value { get; set; }

		/// <summary>
		/// Gets or sets the type of the content.
		/// </summary>
		/// <value>The type of the content.</value>
		string ContentType { get; set; }

		/// <summary>
		/// Gets or sets the content type version.
		/// </summary>
		/// <value>The content type version.</value>
		string ContentTypeVersion { get; set; }
	}
}
