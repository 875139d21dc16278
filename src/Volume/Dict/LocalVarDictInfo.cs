/*
 * Plain holder for one localvardict row, with its ID, display name, variable key and value.
 */
namespace Informant.Viewer.Volume.Dict
{
    public class LocalVarDictInfo
    {
        public LocalVarDictInfo()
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
        string m_Var;

        public string Var
        {
            get { return m_Var; }
            set { m_Var = value; }
        }
        string m_TheValue;

        public string TheValue
        {
            get { return m_TheValue; }
            set { m_TheValue = value; }
        }
    }
}
