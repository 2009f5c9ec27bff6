/*
 * Dial modes numbered 0 to 11; EventErrorData carries one, and OutboundServerEnumDescription gives
 * each a readable phrase.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundServer
{
	public enum DialMode
	{
	  NoDialMode = 0,
	  Predict = 1,
	  Progress = 2,
	  Preview = 3,
	  ProgressAndSeize = 4,
	  PredictAndSeize = 5,
	  Power = 6,
	  PowerAndSeize = 7,
	  PushPreview = 8,
	  ProgressGVP = 9,
	  PredictGVP = 10,
	  PowerGVP = 11,
	}
}
