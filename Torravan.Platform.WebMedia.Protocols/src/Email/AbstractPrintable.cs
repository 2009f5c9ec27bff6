/*
 * Base for Email types that render themselves at a given indentation depth.
 */
namespace Torravan.Platform.WebMedia.Protocols.Email
{
	public abstract class AbstractPrintable : IPrintable
	{
		protected AbstractPrintable()
		{
		}

    public abstract string ToString(int ident);
	}
}
