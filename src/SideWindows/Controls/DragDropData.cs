/*
 * Carries a drag-and-drop payload for side-window controls: the AbstractNode being dragged and the
 * DragDropAction to apply, both settable after construction.
 */
using Informant.Viewer.Abstract;

namespace Informant.Viewer.SideWindows.Controls 
{
    public class DragDropData
    {
        #region Construction
        public DragDropData()
            : base()
        {
        }

        /// <summary>
        /// The action still starts as None here, so callers must set it separately.
        /// </summary>
        public DragDropData(AbstractNode node) 
        {
            data = node;
        }
        #endregion

        #region Properties
        //节点数据
        private AbstractNode data;
        public AbstractNode Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Stays None until a caller assigns another action.
        /// </summary>
        private DragDropAction m_DragDropAction = DragDropAction.None;
        public DragDropAction DragDropAction
        {
            get { return m_DragDropAction; }
            set { m_DragDropAction = value; }
        }
        #endregion

    }
}
