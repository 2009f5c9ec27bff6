namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// When a web callback is to be made: as soon as possible or at a scheduled time.
	/// </summary>
	public enum CallbackType
	{
		Unknown = 0,
		Asap = 1,
		Scheduled = 2
	}
}
