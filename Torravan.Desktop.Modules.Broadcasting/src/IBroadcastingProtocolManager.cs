namespace Torravan.Desktop.Modules.Broadcasting
{
	/// <summary>
	/// Sets up the broadcasting protocols from the BroadcastingDN option when it is resolved.
	/// </summary>
	internal interface IBroadcastingProtocolManager
	{
	}
}
