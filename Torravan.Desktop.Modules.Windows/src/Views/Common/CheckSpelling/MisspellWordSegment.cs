/*
 * Holds one misspelled word; ToString returns it and Dispose does nothing.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Common.CheckSpelling
{
	public class MisspellWordSegment
	{
		public string MisspellWord { get; set; }
		public virtual void Dispose()
		{ }
		public override string ToString()
		{
			return MisspellWord;
		}
	}
}
