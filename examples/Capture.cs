// Shared by the examples: with a file name, the shown window is saved there as a picture, then closed.
using System.Drawing;
using System.Windows.Forms;

static class Capture
{
    public static void SaveWhenShown(Form form, string file)
    {
        var timer = new Timer { Interval = 1000 };
        timer.Tick += (s, e) =>
        {
            timer.Stop();
            using (var image = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
            {
                using (Graphics g = Graphics.FromImage(image))
                    g.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, form.ClientSize);
                image.Save(file);
            }
            form.Close();
        };
        form.Shown += (s, e) => timer.Start();
    }
}
