/*
 * Uses FileInfo to split a path into its file name or the full path of its directory.
 */
using System.IO;

namespace Math_Stat_C
{
    public class Function_fichier
    {
        public string GetFileName(string Path)
        {
            return (new FileInfo(Path)).Name;
        }
        
        public string GetpathName(string Path)
        {
            return (new FileInfo(Path)).DirectoryName;
        }


    }

}
