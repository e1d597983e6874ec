// Example: a histogram of 50 measures with its fitted law, mean and tolerance lines.
// Start: HistoExample.exe [png file] (with a png file, the window is saved there and closed).
using System;
using System.Drawing;
using System.Windows.Forms;
using Histogramme2014;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var random = new Random(2014);
        var histo = new Histo_2014 { Dock = DockStyle.Fill };
        for (int i = 0; i < 50; i++)
            histo.don[0].Tableau.Add(Math.Round(10 + 0.05 * (random.NextDouble() + random.NextDouble() + random.NextDouble() - 1.5) * 2, 3));
        histo.don[0].Nom = "X1";
        histo.don[0].LSI = 9.85;
        histo.don[0].LSS = 10.15;
        histo.don[0].cible = 10;
        histo.don[0].type_de_cote = Histo_2014.TCote.cible;
        histo.affiche();
        var form = new Form { Text = "Histo_2014", ClientSize = new Size(640, 480) };
        form.Controls.Add(histo);
        if (args.Length > 0)
            Capture.SaveWhenShown(form, args[0]);
        Application.Run(form);
    }
}
