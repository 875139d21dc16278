/*
 * Holds one shared, initially empty and changeable list of argument strings; it holds only what
 * other code adds to it.
 */
using System.Collections.Generic;

namespace CNBUILDER.Base.Utilities
{
    public static class CommandLineArgs
    {
        static List<string> m_ParameterList = new List<string>();

        /// <summary>
        /// The program's command-line arguments.
        /// </summary>
        public static List<string> ParameterList
        {
            get { return m_ParameterList; }
        }
    }
}
