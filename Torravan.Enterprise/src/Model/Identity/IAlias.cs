/*
 * An alternative name, settable, used for identity lookup by alias.
 */
namespace Torravan.Enterprise.Model.Identity
{
	public interface IAlias
	{
		string Name { get; set; }
	}
}
