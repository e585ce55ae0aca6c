using System;
using System.Windows.Forms;
using VelneBex;

namespace Example
{
    /// <summary>
    /// A host for the library: a window with a docked Viewer. The Viewer's static constructor
    /// checks its host; where it refuses, the refusal is printed and the program exits with 1.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            using (var form = new Form { Text = "VelneBex example", Width = 800, Height = 600 })
            {
                Viewer viewer;
                try
                {
                    viewer = new Viewer();
                }
                catch (TypeInitializationException e)
                {
                    Console.Error.WriteLine("The Viewer refuses this host: " + (e.InnerException?.Message ?? e.Message));
                    return 1;
                }
                viewer.Dock = DockStyle.Fill;
                form.Controls.Add(viewer);
                Application.Run(form);
            }
            return 0;
        }
    }
}
