using System.Windows.Forms;

namespace VelteLor.MainFormItem
{
    // MultiSelect_TreeView을 상속받는 Custom TreeView
    // ● TopologyView의 랜더링 및 동작을 담당
    class TopologyTreeView : MultiSelect_TreeView
    {
        public TopologyTreeView() : base()
        {
        }

        /// <summary>
        /// The tree is expanded after every reload, because the base class never allows a collapse.
        /// </summary>
        public void Reload()
        {
            ExpandAll();
            this.Refresh();
        }
    }
}
