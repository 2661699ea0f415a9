// Stand-in for ComponentFactory.Krypton.Toolkit, a commercial control suite that no package registry
// serves: only the panel and back styles the project's controls use, painted with system colours.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    public enum PaletteBackStyle
    {
        ControlLight,
        PanelClient
    }

    public class KryptonPanel : Panel, ISupportInitialize
    {
        private PaletteBackStyle panelBackStyle = PaletteBackStyle.PanelClient;

        public KryptonPanel()
        {
            BackColor = SystemColors.Window;
        }

        /// <summary>The background: a light control colour, or the window colour of a client area.</summary>
        public PaletteBackStyle PanelBackStyle
        {
            get { return panelBackStyle; }
            set
            {
                panelBackStyle = value;
                BackColor = value == PaletteBackStyle.ControlLight ? SystemColors.ControlLight : SystemColors.Window;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
