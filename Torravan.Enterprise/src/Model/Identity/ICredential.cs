/*
 * A credential carrying one readable and writable password string.
 */
namespace Torravan.Enterprise.Model.Identity
{
	public interface ICredential
	{
		string Password { get; set; }
	}
}
