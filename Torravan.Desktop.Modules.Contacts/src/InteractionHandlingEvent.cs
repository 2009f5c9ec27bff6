/*
 * Abstract holders for two string constants, naming contact handling and the UCS connection.
 */
namespace Torravan.Desktop.Modules.Contacts
{


	public abstract class ContactHandlingEvent
	{
		public const string ContactHandling = "ContactHandling";
	}

	public abstract class ActionUCS
	{
		public const string UCSConnection = "UCSConnection";
	}

}
