/*
 * Keeps two lists of ids, owned and shown. The add methods skip ids already present, so each list
 * holds any id at most once.
 */
using System.Collections.Generic;

namespace NorriLix
{
    /// <summary>
    /// Ids of the decorations owned and of those shown.
    /// </summary>
    public class DecorationProfile : Profile
    {
        public List<string> decorationList = new List<string>();
        public List<string> activeList = new List<string>();

        public bool IsHasId(string id)
        {
            return decorationList.Contains(id);
        }

        public bool IsActiveId(string id)
        {
            return activeList.Contains(id);
        }

        public void AddDecoration(string id)
        {
            if (!decorationList.Contains(id))
                decorationList.Add(id);
        }

        public void AddActive(string id)
        {
            if (!activeList.Contains(id))
                activeList.Add(id);
        }

        public void RemoveActive(string id)
        {
            // Removing an id that is not in the list does nothing, because List.Remove just
            // returns false.
            activeList.Remove(id);
        }
    }
}
