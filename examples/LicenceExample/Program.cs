// Example: the licence settings dialog over the licence library's stand-in, whose server refuses.
// Start: LicenceExample.exe [png file] (with a png file, the dialog is saved there and closed).
using System;
using System.Drawing;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var protect = new El_protect.EllipseProtect { software = "ELLISETTING" };
        var dialog = new askLicence(protect, null);
        if (args.Length > 0)
        {
            var timer = new Timer { Interval = 1000 };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                using (var image = new Bitmap(dialog.ClientSize.Width, dialog.ClientSize.Height))
                {
                    using (Graphics g = Graphics.FromImage(image))
                        g.CopyFromScreen(dialog.PointToScreen(Point.Empty), Point.Empty, dialog.ClientSize);
                    image.Save(args[0]);
                }
                dialog.Close();
            };
            dialog.Shown += (s, e) => timer.Start();
        }
        Application.Run(dialog);
    }
}
