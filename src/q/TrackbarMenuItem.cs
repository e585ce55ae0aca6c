/*
 * Wraps a new TrackBar so it can sit as an item in a tool strip.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace q {
   public class TrackbarMenuItem : ToolStripControlHost {
      public System.Windows.Forms.TrackBar trackBar;
      public TrackbarMenuItem() : base(new TrackBar()) {
         // Keeps a typed reference to the hosted control; Fill stretches it across the item.
         trackBar = Control as TrackBar;
         trackBar.Dock = DockStyle.Fill;
      }
   }
}
