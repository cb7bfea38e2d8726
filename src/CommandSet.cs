using System.Collections.Generic;

namespace APX_Radio_Xtractor
{
    /// <summary>
    /// Class encapsulates commands from the .rxd file.
    /// </summary>
    class CommandSet
    {
        //Descriptions to pad onto exported file.
        internal string Description;

        // MenuItems
        internal List<string> MenuItems;

        //CPS commands
        internal List<string> CommonCommands;
        internal List<string> StartCommands;
        internal List<string> StopCommands;
        /// <summary>
        /// Maps each cmdName attribute to its cmdValue. Names are unique.
        /// </summary>
        internal Dictionary<string, string> DynamicCommands;

        /// <summary>
        /// Every collection starts empty, never null, so the extractor can Add to them and callers
        /// can check Count directly.
        /// </summary>
        internal CommandSet(string descript)
        {
            Description = descript;
            MenuItems = new List<string>();
            CommonCommands = new List<string>();
            StartCommands = new List<string>();
            StopCommands = new List<string>();
            DynamicCommands = new Dictionary<string, string>();
        }
    }
}
