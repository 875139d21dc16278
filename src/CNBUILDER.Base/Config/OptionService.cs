namespace CNBUILDER.Base.Config
{
    public static class OptionService
    {
        static ApplicationConfiguration m_ApplicationConfigurations = new ApplicationConfiguration();

        public static ApplicationConfiguration ApplicationConfigurations
        {
            get { return m_ApplicationConfigurations; }
        }
    }

    /// <summary>
    /// The program's options, held in memory.
    /// </summary>
    public class ApplicationConfiguration
    {
        bool m_AutoSelectTreeNode = true;
        bool m_ShowToolbar = true;
        bool m_LargeIcon;

        /// <summary>
        /// Selects the tree node of the document that becomes active.
        /// </summary>
        public bool AutoSelectTreeNode
        {
            get { return m_AutoSelectTreeNode; }
            set { m_AutoSelectTreeNode = value; }
        }

        public bool ShowToolbar
        {
            get { return m_ShowToolbar; }
            set { m_ShowToolbar = value; }
        }

        /// <summary>
        /// 32 pixel toolbar icons instead of 16.
        /// </summary>
        public bool LargeIcon
        {
            get { return m_LargeIcon; }
            set { m_LargeIcon = value; }
        }
    }
}
