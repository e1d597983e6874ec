// Example: the licence settings dialog over the licence library's stand-in, whose server refuses.
// Start: LicenceExample.exe [png file] (with a png file, the dialog is saved there and closed).
using System;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var protect = new El_protect.EllipseProtect { software = "ELLISETTING" };
        var dialog = new askLicence(protect, null);
        if (args.Length > 0)
            Capture.SaveWhenShown(dialog, args[0]);
        Application.Run(dialog);
    }
}
