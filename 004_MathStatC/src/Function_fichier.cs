using System.Data.OleDb;
using System.Windows.Forms;
using System.IO;
using Pipelib;
using gestionlangue;
using Accord.Math;
using Accord.Math.Decompositions;
using Accord.Statistics;
using Accord.Statistics.Analysis;
using Accord.Statistics.Models.Regression;
using Accord.Statistics.Models.Regression.Linear;
using Accord.Statistics.Distributions.Multivariate;
using Accord.Math.Optimization.Losses;
using Accord.Collections;
using Accord.Statistics.Kernels;

namespace Math_Stat_C
{
    public class Function_fichier
    {
        /// <summary>
        /// FileInfo throws on an empty or malformed path. The file does not need to exist.
        /// </summary>
        public string GetFileName(string Path)
        {
            return (new FileInfo(Path)).Name;
        }
        
        public string GetpathName(string Path)
        {
            // Returns the folder part of the path, without the file name.
            return (new FileInfo(Path)).DirectoryName;
        }


    }

}
