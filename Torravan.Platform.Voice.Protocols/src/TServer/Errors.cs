namespace Torravan.Platform.Voice.Protocols.TServer
{
	/// <summary>
	/// Error codes that EventError carries in ErrorCode. TServerEnumDescription describes them by
	/// name, but no file of the commit gives a code's number, so no member is named here: every
	/// code prints as its digits and gets the empty description.
	/// </summary>
	public enum Errors
	{
	}
}
