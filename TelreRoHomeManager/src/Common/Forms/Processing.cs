/*
 * Shows a fixed, centred window with a label over a progress bar. The caller sets MaxIncrement to
 * the number of steps and calls Increment as each one finishes. The window shows no control box,
 * so the caller has to close it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TelreRo.Common.Forms
{
	/// <summary>A small window with a progress bar for a long task: MaxIncrement steps, one Increment each.</summary>
	public class Processing : Form
	{
		private ProgressBar progressBar;

		public Processing()
		{
			this.progressBar = new ProgressBar();
			this.progressBar.Location = new Point(12, 36);
			this.progressBar.Size = new Size(296, 20);
			Label label = new Label();
			label.Location = new Point(12, 12);
			label.Size = new Size(296, 20);
			label.Text = "Processing, please wait...";
			this.Controls.Add(label);
			this.Controls.Add(this.progressBar);
			this.ClientSize = new Size(320, 70);
			this.ControlBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Processing";
		}

		public int MaxIncrement
		{
			get { return this.progressBar.Maximum; }
			set { this.progressBar.Maximum = value; }
		}

		/// <summary>
		/// ProgressBar.Increment stops at Maximum, so extra steps leave the bar full.
		/// </summary>
		public void Increment(int value)
		{
			this.progressBar.Increment(value);
		}
	}
}
