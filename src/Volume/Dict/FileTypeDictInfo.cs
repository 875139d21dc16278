/*
 * Plain holders: FileTypeDictInfo carries one filetypedict row, its ID, name, extension and
 * Handler flag, and FileTypeDictProvider.GetFileType builds it from a query row.
 */
namespace Informant.Viewer.Volume.Dict
{
    public class FileTypeDictInfo
    {
        public FileTypeDictInfo()
        {
        }

        int m_ID;
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        string m_Extension;
        public string Extension
        {
            get { return m_Extension; }
            set { m_Extension = value; }
        }

        bool m_Handler;
        public bool Handler
        {
            get { return m_Handler; }
            set { m_Handler = value; }
        }


    }

    public class FileTypeInfo
    {
        public FileTypeInfo()
        {

        }
    }
}
