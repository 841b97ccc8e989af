/*
 * Holds the elf list; ElfContoller keeps the entries with ids mana and mani.
 */
using System.Collections.Generic;

namespace NorriLix
{
    public class ElfConfig
    {
        public List<Elf> elfs = new List<Elf>();
    }
}
