using System;

namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// A web callback interaction: the number to call back, when, and how the attempts went.
	/// </summary>
	public interface ICallbackInteraction : IOpenMediaInteraction
	{
		string CbPhoneNumber { get; }
		CallbackType CbType { get; }
		DateTime CbStartTime { get; }
		DateTime CbEndTime { get; }
		int CbTimeShift { get; }
		int CbNbAttempts { get; }
		string CbCallResult { get; set; }
	}
}
