using System.Windows.Forms;

namespace TelreRo.Common.Forms
{
	/// <summary>A message with an OK button and the information icon.</summary>
	public static class MessageBoxInformation
	{
		public static DialogResult Show(string text, string caption)
		{
			return MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}

	/// <summary>A question answered Yes or No.</summary>
	public static class MessageBoxYesNoQuestion
	{
		public static DialogResult Show(string text, string caption)
		{
			return MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}
	}
}
