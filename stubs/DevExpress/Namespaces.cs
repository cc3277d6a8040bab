// Stands in for DevExpress WinForms controls: namespaces that src/ names only in using directives
// (card and layout views, grid selection, the tree list). Each holds the one type the namespace is
// known by, built on the grid view stand-in or on a Windows Forms TreeView.
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Card
{
    public class CardView : DevExpress.XtraGrid.Views.Base.ColumnView { }
}

namespace DevExpress.XtraGrid.Views.Layout
{
    public class LayoutView : DevExpress.XtraGrid.Views.Base.ColumnView { }
}

namespace DevExpress.XtraGrid.Selection
{
    // Row selection of a grid view, read from the grid.
    public class GridSelection
    {
        readonly DevExpress.XtraGrid.Views.Base.ColumnView view;
        public GridSelection(DevExpress.XtraGrid.Views.Base.ColumnView view) { this.view = view; }
        public int SelectedCount => view.GetSelectedRows().Length;
    }
}

namespace DevExpress.XtraTreeList
{
    public class TreeList : TreeView { }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode : TreeNode { }
}
