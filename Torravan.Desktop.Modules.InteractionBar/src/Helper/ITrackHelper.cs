namespace Torravan.Desktop.Modules.InteractionBar.Helper {
	/// <summary>
	/// The "Track.InteractionBar" trace that the bar's views write to.
	/// </summary>
	public interface ITrackHelper {
		bool IsDebugEnabled { get; }

		void DebugFormat(string format, params object[] args);
	}
}
