/*
 * Holds the saved state of each elf, one ProfileData per id, added by ElfContoller.
 */
using System.Collections.Generic;

namespace NorriLix
{
    public class ElfProfile : Profile
    {
        public List<ProfileData> elfs = new List<ProfileData>();
    }
}
