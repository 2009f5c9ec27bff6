/*
 * Integer codes for monitoring states: active 0, passive 1, paused 2, unknown -1.
 */
namespace Torravan.Desktop.Modules.ActiveRecording
{
	public class MonitoringState
	{
		public const int Active = 0;
		public const int Passive = 1;
		public const int Paused = 2;
		public const int Unknown = -1;
		
		public MonitoringState()
		{
		}
	}
}
