// Stands in for DevExpress WinForms controls: DevExpress.XtraGrid. GridControl hosts a DataGridView that
// shows the DataSource through the main GridView's columns; the columns' repository items decide the
// cell editors (check box, combo box, date text, buttons), and the grid's UI events raise the view's and
// the items' events.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class ViewCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views) { foreach (BaseView v in views) Add(v); }
    }

    public class GridControl : UserControl, ISupportInitialize
    {
        internal readonly DataGridView Grid = new DataGridView
        {
            Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, RowHeadersWidth = 24, EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2
        };
        object dataSource;
        BaseView mainView;

        public GridControl()
        {
            Controls.Add(Grid);
            Grid.Click += (s, e) => OnClick(e);
        }

        // Each property binds as it is set, so there is nothing to defer.
        public void BeginInit() { }
        public void EndInit() { Rebind(); }

        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public ViewCollection ViewCollection { get; } = new ViewCollection();
        public BaseView FocusedView => mainView;

        public BaseView MainView
        {
            get { return mainView; }
            set { mainView = value; if (value != null) { value.GridControl = this; } Rebind(); }
        }

        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; Rebind(); }
        }

        public void RefreshDataSource()
        {
            // Posts the focused row's pending edit; accepting the table's changes instead would reset the rows, and Mono's grid
            // would scroll back to its first column.
            if (dataSource != null && Grid.BindingContext != null) Grid.BindingContext[dataSource].EndCurrentEdit();
            Grid.Refresh();
        }

        internal void Rebind()
        {
            if (mainView is ColumnView view) view.BuildColumns();
            Grid.DataSource = dataSource;
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool ReadOnly { get; set; }
        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
        public bool AllowShowHide { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
    }

    public class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
        public bool ImmediateUpdateAutoFilter { get; set; } = true;
    }

    public class GridColumn : Component
    {
        bool visible;
        int visibleIndex = -1;
        public string Name { get; set; } = "";
        public string FieldName { get; set; } = "";
        public string Caption { get; set; } = "";
        public int MinWidth { get; set; } = 20;
        public int Width { get; set; } = 75;
        public RepositoryItem ColumnEdit { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        /// <summary>
        /// Of the column options only AllowEdit, ReadOnly and AllowSort reach the grid in this
        /// stub, and OptionsFilter and ShowButtonMode are not read; DevExpress also applies the
        /// focus, move, hide and filter settings.
        /// </summary>
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        internal ColumnView View;

        public bool Visible
        {
            get { return visible; }
            set { visible = value; if (!value) visibleIndex = -1; else if (visibleIndex < 0) visibleIndex = int.MaxValue; View?.Relayout(); }
        }

        public int VisibleIndex
        {
            get { return visibleIndex; }
            set { visibleIndex = value; visible = value >= 0; View?.Relayout(); }
        }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        internal ColumnView View;
        protected override void InsertItem(int index, GridColumn item) { item.View = View; base.InsertItem(index, item); }
        public void AddRange(GridColumn[] columns) { foreach (GridColumn c in columns) Add(c); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowOnlyInEditor }

    public enum ShowFilterPanelMode { Default, ShowAlways, Never }

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class OptionsLayoutGrid
    {
        public bool StoreDataSettings { get; set; } = true;
    }

    public class BaseView : Component, ISupportInitialize
    {
        GridControl gridControl;

        public void BeginInit() { }
        public void EndInit() { }
        public string Name { get; set; } = "";

        public GridControl GridControl
        {
            get { return gridControl; }
            set { if (gridControl == value) return; gridControl = value; if (value != null) Attach(value.Grid); }
        }

        internal virtual void Attach(DataGridView grid) { }
    }

    public class ColumnView : BaseView
    {
        int focusedRow = -1;
        bool building;

        public ColumnView() { Columns = new GridColumnCollection { View = this }; }

        public GridColumnCollection Columns { get; }
        public OptionsLayoutGrid OptionsLayout { get; } = new OptionsLayoutGrid();
        public event FocusedRowChangedEventHandler FocusedRowChanged;

        internal DataGridView Grid => GridControl?.Grid;

        public DataRow GetDataRow(int rowHandle)
        {
            if (Grid == null || rowHandle < 0 || rowHandle >= Grid.Rows.Count) return null;
            return (Grid.Rows[rowHandle].DataBoundItem as DataRowView)?.Row;
        }

        public int[] GetSelectedRows()
        {
            if (Grid == null) return new int[0];
            var rows = new System.Collections.Generic.List<int>();
            foreach (DataGridViewRow r in Grid.SelectedRows) rows.Add(r.Index);
            if (rows.Count == 0 && Grid.CurrentCell != null) rows.Add(Grid.CurrentCell.RowIndex);
            rows.Sort();
            return rows.ToArray();
        }

        // Writes the cell being edited into the data source.
        // A value-changed handler that posts again while the commit runs is a no-op.
        bool posting;

        public void PostEditor()
        {
            if (posting || Grid == null || !Grid.IsCurrentCellInEditMode) return;
            posting = true;
            try { Grid.CommitEdit(DataGridViewDataErrorContexts.Commit); Grid.EndEdit(); }
            finally { posting = false; }
        }

        public void RefreshEditor(bool updateValueFromSource)
        {
            if (Grid != null && updateValueFromSource && Grid.EditingControl != null) Grid.RefreshEdit();
        }

        /// <summary>
        /// The file is this stub's own small format with only each column's name, visible index and
        /// width; DevExpress writes a fuller layout of its own, and OptionsLayout is not read here.
        /// </summary>
        public void SaveLayoutToXml(string xmlFile)
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Layout");
            doc.AppendChild(root);
            foreach (GridColumn c in Columns)
            {
                XmlElement e = doc.CreateElement("Column");
                e.SetAttribute("Name", c.Name);
                e.SetAttribute("VisibleIndex", c.VisibleIndex.ToString());
                e.SetAttribute("Width", (Grid != null && Grid.Columns.Contains(c.Name) ? Grid.Columns[c.Name].Width : c.Width).ToString());
                root.AppendChild(e);
            }
            doc.Save(xmlFile);
        }

        public void RestoreLayoutFromXml(string xmlFile)
        {
            var doc = new XmlDocument();
            doc.Load(xmlFile);
            building = true;
            foreach (XmlElement e in doc.DocumentElement.SelectNodes("Column"))
                foreach (GridColumn c in Columns)
                    if (c.Name == e.GetAttribute("Name"))
                    {
                        c.VisibleIndex = int.Parse(e.GetAttribute("VisibleIndex"));
                        c.Width = int.Parse(e.GetAttribute("Width"));
                    }
            building = false;
            Relayout();
        }

        internal void Relayout() { if (!building && Grid != null) BuildColumns(); }

        // Makes one grid column per visible GridColumn, in VisibleIndex order, with the cell type that
        // its repository item asks for; a button edit gets one button column per EditorButton after it.
        internal void BuildColumns()
        {
            if (Grid == null) return;
            var ordered = new System.Collections.Generic.List<GridColumn>();
            foreach (GridColumn c in Columns) if (c.Visible) ordered.Add(c);
            ordered.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));
            // Mono's grid loses its current cell's row when the columns are cleared under bound rows, so the
            // rows are unbound meanwhile; the focus moves that this makes are not the user's.
            object bound = Grid.DataSource;
            bool wasQuiet = inFocusedRowChanged;
            inFocusedRowChanged = true;
            Grid.DataSource = null;
            Grid.Columns.Clear();
            foreach (GridColumn c in ordered)
            {
                DataGridViewColumn col;
                if (c.ColumnEdit is RepositoryItemCheckEdit chk)
                    col = new DataGridViewCheckBoxColumn { CellTemplate = new CheckCell(), TrueValue = chk.ValueChecked, FalseValue = chk.ValueUnchecked };
                else if (c.ColumnEdit is RepositoryItemComboBox cmb)
                {
                    var cc = new DataGridViewComboBoxColumn { DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox };
                    cc.Items.AddRange(cmb.Items.ToArray());
                    col = cc;
                }
                else col = new DataGridViewTextBoxColumn();
                col.Name = c.Name.Length > 0 ? c.Name : c.FieldName;
                col.DataPropertyName = c.FieldName;
                col.HeaderText = c.Caption.Length > 0 ? c.Caption : c.FieldName;
                col.MinimumWidth = Math.Max(2, c.MinWidth);
                col.Width = Math.Max(col.MinimumWidth, c.Width);
                col.ReadOnly = !c.OptionsColumn.AllowEdit || c.OptionsColumn.ReadOnly || (c.ColumnEdit != null && c.ColumnEdit.ReadOnly);
                col.SortMode = c.OptionsColumn.AllowSort == DefaultBoolean.False ? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Automatic;
                if (c.ColumnEdit is RepositoryItemTextEdit te && te.DisplayFormat.FormatString.Length > 0) col.DefaultCellStyle.Format = te.DisplayFormat.FormatString;
                col.Tag = c;
                Grid.Columns.Add(col);
                // Buttons appear here as separate narrow columns after the cell, whereas
                // DevExpress draws them inside the cell's editor.
                if (c.ColumnEdit is RepositoryItemButtonEdit be && !(be is RepositoryItemComboBox) && !(be is RepositoryItemDateEdit))
                    foreach (EditorButton b in be.Buttons)
                        Grid.Columns.Add(new DataGridViewButtonColumn { Text = b.Text, UseColumnTextForButtonValue = true, HeaderText = "", Width = 24, Tag = b, Name = col.Name + "_btn" + b.Index });
            }
            Grid.DataSource = bound;
            inFocusedRowChanged = wasQuiet;
        }

        // Mono's check box cell shows and toggles only bool values: a value is checked when it is the column's TrueValue.
        class CheckCell : DataGridViewCheckBoxCell
        {
            protected override object GetValue(int rowIndex)
            {
                object value = base.GetValue(rowIndex);
                return value is bool ? value : Convert.ToString(value) == Convert.ToString(TrueValue);
            }
        }

        internal GridColumn ColumnAt(int index)
        {
            if (index < 0) return null;
            for (int i = index; i >= 0; i--) if (Grid.Columns[i].Tag is GridColumn c) return c;
            return null;
        }

        bool inFocusedRowChanged;

        internal override void Attach(DataGridView grid)
        {
            grid.CurrentCellChanged += (s, e) =>
            {
                int row = grid.CurrentCell == null ? -1 : grid.CurrentCell.RowIndex;
                // While there are rows one of them keeps the focus.
                if (row == focusedRow || (row < 0 && grid.Rows.Count > 0)) return;
                int prev = focusedRow;
                focusedRow = row;
                // A handler that refreshes the grid moves the current cell again; that is no new focus.
                if (inFocusedRowChanged) return;
                inFocusedRowChanged = true;
                try { FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, row)); }
                finally { inFocusedRowChanged = false; }
            };
            grid.CellContentClick += (s, e) =>
            {
                // Mono's check box cell toggles on a click without marking the cell dirty: the tick is posted here.
                if (e.RowIndex >= 0 && grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn && grid.Columns[e.ColumnIndex].Tag is GridColumn cc)
                {
                    grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    cc.ColumnEdit?.RaiseValueChanged(this);
                }
                if (e.RowIndex < 0 || !(grid.Columns[e.ColumnIndex].Tag is EditorButton b)) return;
                grid.CurrentCell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex - 1 - b.Index];
                ((RepositoryItemButtonEdit)ColumnAt(e.ColumnIndex).ColumnEdit).RaiseButton(this, b);
            };
            // A combo lists its repository item's items as they are when its cell is edited.
            grid.CellBeginEdit += (s, e) =>
            {
                if (grid.Columns[e.ColumnIndex].Tag is GridColumn c && c.ColumnEdit is RepositoryItemComboBox cmb && grid.CurrentCell is DataGridViewComboBoxCell cell)
                {
                    cell.Items.Clear();
                    cell.Items.AddRange(cmb.Items.ToArray());
                }
            };
            grid.CellClick += (s, e) =>
            {
                if (e.RowIndex < 0 || !(grid.Columns[e.ColumnIndex].Tag is GridColumn c)) return;
                c.ColumnEdit?.RaiseClick(this);
                // A click on a combo opens its list, as the editor does.
                if (grid.CurrentCell is DataGridViewComboBoxCell && !grid.CurrentCell.ReadOnly && grid.BeginEdit(false) && grid.EditingControl is ComboBox cb) cb.DroppedDown = true;
            };
            grid.CellEnter += (s, e) => { if (e.RowIndex >= 0 && grid.Columns[e.ColumnIndex].Tag is GridColumn c) c.ColumnEdit?.RaiseEnter(this); };
            grid.CellMouseEnter += (s, e) => { if (e.RowIndex >= 0 && grid.Columns[e.ColumnIndex].Tag is GridColumn c) c.ColumnEdit?.RaiseMouseEnter(this); };
            // Mono's combo cell does not mark itself dirty when the user picks an item: the pick is posted at once, like the editor does.
            grid.EditingControlShowing += (s, e) =>
            {
                if (!(e.Control is ComboBox cb) || cb.Tag != null) return;
                cb.Tag = this;
                cb.SelectionChangeCommitted += (s2, e2) =>
                {
                    grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    if (grid.CurrentCell.OwningColumn.Tag is GridColumn c) c.ColumnEdit?.RaiseValueChanged(this);
                };
            };
            grid.CellParsing += (s, e) =>
            {
                if (!(grid.Columns[e.ColumnIndex].Tag is GridColumn c) || c.ColumnEdit == null) return;
                object oldValue = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                object newValue = e.Value;
                if (!c.ColumnEdit.RaiseEditValueChanging(this, oldValue, ref newValue)) newValue = oldValue;
                // A date edit is a plain text cell in this stub, its text read with
                // DateTime.TryParse; DevExpress offers a calendar drop-down.
                if (c.ColumnEdit is RepositoryItemDateEdit && newValue is string str && DateTime.TryParse(str, out DateTime dt)) newValue = dt;
                e.Value = newValue ?? DBNull.Value;
                e.ParsingApplied = true;
            };
            grid.CellValueChanged += (s, e) =>
            {
                // Check boxes and combos raise theirs above, when the user changes them.
                if (e.RowIndex >= 0 && grid.Columns[e.ColumnIndex].Tag is GridColumn c && !(grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn || grid.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn))
                    c.ColumnEdit?.RaiseValueChanged(this);
            };
            // A value that will not convert is dropped without a message in this stub; DevExpress
            // by default reports the invalid value and keeps the editor open.
            grid.DataError += (s, e) => { e.ThrowException = false; };
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// This stub draws no group panel or filter panel and never fits columns to the width, so these
    /// settings only keep their values, while DevExpress shows the panels and stretches the columns
    /// when ColumnAutoWidth is true.
    /// </summary>
    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool ColumnAutoWidth { get; set; } = true;
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    }

    public class RowClickEventArgs : MouseEventArgs
    {
        public RowClickEventArgs(MouseEventArgs e, int rowHandle) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { RowHandle = rowHandle; }
        public int RowHandle { get; }
    }

    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);

    public enum GridMenuType { User, Summary, Column, Group, Row }

    public class GridMenuEventArgs : EventArgs
    {
        public GridMenuEventArgs(GridMenuType menuType, GridViewMenu menu) { MenuType = menuType; Menu = menu; }
        public GridMenuType MenuType { get; }
        public GridViewMenu Menu { get; }
    }

    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);

    public class GridView : ColumnView
    {
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public event RowClickEventHandler RowClick;
        public event GridMenuEventHandler ShowGridMenu;

        internal override void Attach(DataGridView grid)
        {
            base.Attach(grid);
            grid.CellMouseClick += (s, e) => { if (e.RowIndex >= 0) RowClick?.Invoke(this, new RowClickEventArgs(e, e.RowIndex)); };
            grid.ColumnHeaderMouseClick += (s, e) => { if (e.Button == MouseButtons.Right) ShowColumnMenu(grid, e.ColumnIndex, e.Location); };
        }

        // The column header menu: sorting and group box commands, tagged with their GridStringId.
        void ShowColumnMenu(DataGridView grid, int columnIndex, Point location)
        {
            DataGridViewColumn col = grid.Columns[columnIndex];
            var menu = new GridViewMenu(this);
            bool sortable = col.SortMode != DataGridViewColumnSortMode.NotSortable;
            menu.Items.Add(new DXMenuItem("Sort Ascending", (s, e) => grid.Sort(col, ListSortDirection.Ascending)) { Tag = GridStringId.MenuColumnSortAscending, Enabled = sortable });
            menu.Items.Add(new DXMenuItem("Sort Descending", (s, e) => grid.Sort(col, ListSortDirection.Descending)) { Tag = GridStringId.MenuColumnSortDescending, Enabled = sortable });
            menu.Items.Add(new DXMenuItem("Clear Sorting", (s, e) => { if (grid.DataSource is DataView dv) dv.Sort = ""; }) { Tag = GridStringId.MenuColumnClearSorting });
            menu.Items.Add(new DXMenuItem("Group By Box", (s, e) => OptionsView.ShowGroupPanel = !OptionsView.ShowGroupPanel) { Tag = GridStringId.MenuColumnGroupBox });
            menu.Items.Add(new DXMenuItem("Show Group Panel", (s, e) => OptionsView.ShowGroupPanel = true) { Tag = GridStringId.MenuColumnShowGroupPanel });
            ShowGridMenu?.Invoke(this, new GridMenuEventArgs(GridMenuType.Column, menu));
            Rectangle r = grid.GetCellDisplayRectangle(columnIndex, -1, false);
            menu.ShowPopup(grid, new Point(r.X + location.X, r.Y + location.Y));
        }
    }
}

namespace DevExpress.XtraGrid.Menu
{
    public class GridViewMenu : DXPopupMenu
    {
        public GridViewMenu(GridView view) { View = view; }
        public GridView View { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    // Where a point falls in a grid view.
    public class GridHitInfo
    {
        public int RowHandle { get; internal set; } = -1;
        public bool InRow => RowHandle >= 0;
    }
}

namespace DevExpress.XtraGrid.Localization
{
    public enum GridStringId { MenuColumnSortAscending, MenuColumnSortDescending, MenuColumnClearSorting, MenuColumnGroupBox, MenuColumnShowGroupPanel }
}
