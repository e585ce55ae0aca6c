/*
 * Hosts a TrackBar inside a ToolStripControlHost, so a tool strip or menu can show it filling the
 * host's area.
 */
using System;
using System.Windows.Forms;

namespace q
{
    public class TrackbarMenuItem : ToolStripControlHost
    {
        public TrackBar trackBar;

        public TrackbarMenuItem()
            :
            base(new TrackBar())
        {
            try
            {
                trackBar = Control as TrackBar;
                trackBar.Dock = DockStyle.Fill;
            }
            catch (Exception ex)
            {
                // If setup fails, the host is disposed before the exception reaches the caller.
                this.Dispose();
                throw ex;
            }
        }
    }
}
