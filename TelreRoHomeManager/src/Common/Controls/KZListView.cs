using System.Drawing;
using System.Windows.Forms;

namespace TelreRo.UI.Controls
{
	/// <summary>A ListView that can shade every other row.</summary>
	public class KZListView : ListView
	{
		public void AlternateListViewColors()
		{
			foreach (ListViewItem item in this.Items)
			{
				item.BackColor = item.Index % 2 == 0 ? this.BackColor : Color.WhiteSmoke;
			}
		}
	}
}
