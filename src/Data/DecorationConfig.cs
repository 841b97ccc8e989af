/*
 * Holds the decoration list and looks one up by Id; when ids repeat, the first match in list order
 * wins.
 */
using System.Collections.Generic;

namespace NorriLix
{
    public class DecorationConfig
    {
        public List<Decoration> decorations = new List<Decoration>();

        /// <summary>
        /// Null for an unknown id.
        /// </summary>
        public Decoration GetDecorationById(string id)
        {
            return decorations.Find(decoration => decoration.Id == id);
        }
    }
}
