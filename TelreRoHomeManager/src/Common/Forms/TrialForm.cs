/*
 * Shows a fixed dialog, centred on its parent, saying the trial holds five items and the item was
 * not saved.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TelreRo.Common.Forms
{
	/// <summary>Tells the user that the trial version holds at most five inventory items.</summary>
	public class TrialForm : Form
	{
		public TrialForm()
		{
			Label label = new Label();
			label.Location = new Point(12, 12);
			label.Size = new Size(336, 48);
			label.Text = "This trial version holds at most five inventory items. The item was not saved.";
			Button ok = new Button();
			// With this result the button closes the dialog when it is shown modally, and
			// AcceptButton below lets Enter press it.
			ok.DialogResult = DialogResult.OK;
			ok.Location = new Point(273, 68);
			ok.Text = "OK";
			this.Controls.Add(label);
			this.Controls.Add(ok);
			this.AcceptButton = ok;
			this.ClientSize = new Size(360, 100);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Trial version";
		}
	}
}
