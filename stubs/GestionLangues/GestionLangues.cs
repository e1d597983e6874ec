// Stand-in for the maker's language library (not available): only the members the parts call.
namespace GestionLangues
{
    public class GestionLangues
    {
        /// <summary>
        /// The text of a key in the current language. This stand-in holds no translation table, so
        /// the key is its own text.
        /// </summary>
        public static string getString(string key)
        {
            return key;
        }
    }
}
