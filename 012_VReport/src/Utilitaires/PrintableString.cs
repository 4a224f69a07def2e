/*
 * Pairs a text with a Deleted flag that is false unless given; ToString returns only the text.
 */
namespace VReport.Utilitaires
{
	using System.Drawing.Imaging;

	public class PrintableString
	{
		public string Text;
		public bool Deleted;

		public PrintableString(string Text)
		{
			this.Text = Text;
			this.Deleted = false;
		}

		public PrintableString(string Text, bool Deleted)
		{
			this.Text = Text;
			this.Deleted = Deleted;
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
