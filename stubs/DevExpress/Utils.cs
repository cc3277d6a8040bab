// Stands in for DevExpress WinForms controls: DevExpress.Utils, DevExpress.Utils.Menu and DevExpress.Data
// (option enums, format settings, the popup menu items the grid and the filter control show).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }

    public enum FormatType { None, Numeric, DateTime, Custom }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";

        // Formats a cell value the way the column asks for.
        public string Format(object value)
        {
            if (value == null || value == DBNull.Value) return "";
            if (FormatString.Length > 0 && value is IFormattable f) return f.ToString(FormatString, null);
            return value.ToString();
        }
    }
}

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem() { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { Click += click; }
        public string Caption { get; set; } = "";
        public object Tag { get; set; }
        public bool Enabled { get; set; } = true;
        public event EventHandler Click;
        internal void OnClick() { Click?.Invoke(this, EventArgs.Empty); }
    }

    public class DXMenuItemCollection : List<DXMenuItem> { }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() { }
        public DXSubMenuItem(string caption) : base(caption) { }
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();
    }

    public class DXPopupMenu : DXSubMenuItem
    {
        // Shows the items that are left as a context menu; a click runs the item's Click handlers.
        public void ShowPopup(Control control, Point pos)
        {
            var strip = new ContextMenuStrip();
            foreach (DXMenuItem item in Items)
            {
                var tsi = new ToolStripMenuItem(item.Caption) { Enabled = item.Enabled };
                tsi.Click += (s, e) => item.OnClick();
                strip.Items.Add(tsi);
            }
            if (strip.Items.Count > 0) strip.Show(control, pos);
        }
    }
}

namespace DevExpress.Data.Filtering.Helpers
{
    // Which comparisons the filter control offers for a column.
    public enum FilterColumnClauseClass { String, Generic, DateTime, Lookup, Blob }
}
