// Stands in for DevExpress WinForms controls: DevExpress.XtraEditors.FilterControl and
// DevExpress.XtraEditors.Filtering. The user builds conditions (field, comparison, value), joined by And;
// FilterString holds them in the criteria syntax, e.g. "[FILE NAME] Like '%abc%' And [X] = 'y'".
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Filtering
{
    public class UnboundFilterColumn
    {
        public UnboundFilterColumn(string caption, string fieldName, Type columnType, RepositoryItem columnEditor, FilterColumnClauseClass clauseClass)
        {
            ColumnCaption = caption; FieldName = fieldName; ColumnType = columnType; ColumnEditor = columnEditor; ClauseClass = clauseClass;
        }
        public string ColumnCaption { get; }
        public string FieldName { get; }
        public Type ColumnType { get; }
        public RepositoryItem ColumnEditor { get; }
        public FilterColumnClauseClass ClauseClass { get; }
    }

    public class FilterColumnCollection : Collection<UnboundFilterColumn> { }

    public enum FilterControlMenuType { Group, Clause, Field, NodeAction }

    public class ShowFilterControlMenuEventArgs : EventArgs
    {
        public ShowFilterControlMenuEventArgs(FilterControlMenuType menuType, DXPopupMenu menu) { MenuType = menuType; Menu = menu; }
        public FilterControlMenuType MenuType { get; }
        public DXPopupMenu Menu { get; }
    }

    public delegate void ShowFilterControlMenuEventHandler(object sender, ShowFilterControlMenuEventArgs e);

    public class ShowValueEditorEventArgs : EventArgs
    {
        public ShowValueEditorEventArgs(RepositoryItem item) { CustomRepositoryItem = item; }
        public RepositoryItem CustomRepositoryItem { get; set; }
    }

    public delegate void ShowValueEditorEventHandler(object sender, ShowValueEditorEventArgs e);
}

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// This stub keeps a flat list of conditions joined by And, with six text comparisons;
    /// DevExpress builds a tree of groups that may also join with Or or Not and offers many more
    /// operators.
    /// </summary>
    public class FilterControl : Control
    {
        // Comparison captions, with the criteria each one writes ({0} field, {1} value with its quotes doubled).
        static readonly string[][] Clauses = {
            new[] { "Equals", "[{0}] = '{1}'" }, new[] { "Does not equal", "[{0}] <> '{1}'" },
            new[] { "Contains", "[{0}] Like '%{1}%'" }, new[] { "Begins with", "[{0}] Like '{1}%'" },
            new[] { "Ends with", "[{0}] Like '%{1}'" }, new[] { "Is like", "[{0}] Like '{1}'" } };

        class Condition { public string Field, Clause, Value; }

        // A list filled from its menu before it opens: Mono opens a combo on the mouse press (an empty one not at all) and raises
        // DropDown only after that, so the items are asked for before the press or key reaches the combo.
        class MenuCombo : ComboBox
        {
            public Action Opening;
            protected override void OnMouseDown(MouseEventArgs e) { Opening(); base.OnMouseDown(e); }
            protected override void OnKeyDown(KeyEventArgs e) { Opening(); base.OnKeyDown(e); }
        }

        readonly List<Condition> conditions = new List<Condition>();
        readonly ListBox lstConditions = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        readonly MenuCombo cmbField = new MenuCombo { DropDownStyle = ComboBoxStyle.DropDownList, Width = 85 };
        readonly MenuCombo cmbClause = new MenuCombo { DropDownStyle = ComboBoxStyle.DropDownList, Width = 90 };
        readonly Panel pnlValue = new Panel { Width = 150, Height = 24 };
        Control valueEditor;
        readonly Button btnAdd = new Button { Text = "Add", Width = 40 };
        readonly Button btnRemove = new Button { Text = "Remove", Width = 55 };

        public FilterControl()
        {
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30, WrapContents = false };
            bar.Controls.AddRange(new Control[] { cmbField, cmbClause, pnlValue, btnAdd, btnRemove });
            Controls.Add(lstConditions);
            Controls.Add(bar);
            cmbField.Opening = FillFields;
            cmbField.SelectedIndexChanged += (s, e) => ShowValueEditor();
            cmbClause.Opening = FillClauses;
            btnAdd.Click += (s, e) => AddCondition();
            btnRemove.Click += (s, e) => { if (lstConditions.SelectedIndex >= 0) { conditions.RemoveAt(lstConditions.SelectedIndex); ShowConditions(); } };
        }

        public FilterColumnCollection FilterColumns { get; } = new FilterColumnCollection();
        public event ShowValueEditorEventHandler BeforeShowValueEditor;
        public event ShowFilterControlMenuEventHandler ShowFilterControlMenu;

        public string FilterString
        {
            get
            {
                var parts = new List<string>();
                foreach (Condition c in conditions)
                    foreach (string[] cl in Clauses)
                        if (cl[0] == c.Clause) parts.Add(string.Format(cl[1], c.Field, c.Value.Replace("'", "''")));
                return string.Join(" And ", parts);
            }
            set
            {
                conditions.Clear();
                foreach (string part in Regex.Split(value ?? "", @"\s+And\s+(?=(?:[^']*'[^']*')*[^']*$)", RegexOptions.IgnoreCase))
                    foreach (string[] cl in Clauses)
                    {
                        string pattern = "^" + Regex.Escape(cl[1]).Replace(@"\{0}", "(.+?)").Replace(@"\{1}", "((?:[^']|'')*)") + "$";
                        Match m = Regex.Match(part.Trim(), pattern, RegexOptions.IgnoreCase);
                        // A part that fits none of the six forms is dropped here; DevExpress
                        // parses the whole criteria language.
                        if (!m.Success) continue;
                        conditions.Add(new Condition { Field = m.Groups[1].Value, Clause = cl[0], Value = m.Groups[2].Value.Replace("''", "'") });
                        break;
                    }
                ShowConditions();
            }
        }

        void ShowConditions()
        {
            lstConditions.Items.Clear();
            foreach (Condition c in conditions) lstConditions.Items.Add(Caption(c.Field) + " " + c.Clause + " '" + c.Value + "'");
        }

        string Caption(string field)
        {
            foreach (UnboundFilterColumn col in FilterColumns) if (col.FieldName == field) return col.ColumnCaption;
            return field;
        }

        // Fills a combo from a popup menu that the ShowFilterControlMenu handlers may trim.
        void FillFromMenu(ComboBox combo, FilterControlMenuType type, IEnumerable<DXMenuItem> items)
        {
            var menu = new DXPopupMenu();
            menu.Items.AddRange(items);
            ShowFilterControlMenu?.Invoke(this, new ShowFilterControlMenuEventArgs(type, menu));
            object current = combo.SelectedItem;
            combo.Items.Clear();
            foreach (DXMenuItem item in menu.Items) combo.Items.Add(item.Caption);
            if (current != null && combo.Items.Contains(current)) combo.SelectedItem = current;
        }

        void FillFields()
        {
            var items = new List<DXMenuItem>();
            foreach (UnboundFilterColumn col in FilterColumns) items.Add(new DXMenuItem(col.ColumnCaption) { Tag = col });
            FillFromMenu(cmbField, FilterControlMenuType.Field, items);
        }

        void FillClauses()
        {
            var items = new List<DXMenuItem>();
            foreach (string[] cl in Clauses) items.Add(new DXMenuItem(cl[0]));
            FillFromMenu(cmbClause, FilterControlMenuType.Clause, items);
        }

        UnboundFilterColumn SelectedColumn()
        {
            foreach (UnboundFilterColumn col in FilterColumns) if (col.ColumnCaption == (string)cmbField.SelectedItem) return col;
            return null;
        }

        // Asks BeforeShowValueEditor which editor to use, then shows a combo or a text box for it; a read-only combo takes no choice.
        void ShowValueEditor()
        {
            UnboundFilterColumn col = SelectedColumn();
            var e = new ShowValueEditorEventArgs(col == null ? null : col.ColumnEditor);
            BeforeShowValueEditor?.Invoke(this, e);
            pnlValue.Controls.Clear();
            if (e.CustomRepositoryItem is RepositoryItemComboBox cb)
            {
                // Only combo boxes and plain text boxes serve as value editors in this stub;
                // DevExpress shows the repository item's own editor, such as a date picker.
                var combo = new ComboBox { DropDownStyle = cb.ReadOnly || cb.TextEditStyle != DevExpress.XtraEditors.Controls.TextEditStyles.Standard ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown, Enabled = !cb.ReadOnly };
                combo.Items.AddRange(cb.Items.ToArray());
                valueEditor = combo;
            }
            else valueEditor = new TextBox { ReadOnly = e.CustomRepositoryItem != null && e.CustomRepositoryItem.ReadOnly };
            valueEditor.Dock = DockStyle.Fill;
            pnlValue.Controls.Add(valueEditor);
        }

        void AddCondition()
        {
            UnboundFilterColumn col = SelectedColumn();
            if (col == null || cmbClause.SelectedItem == null || valueEditor == null) return;
            conditions.Add(new Condition { Field = col.FieldName, Clause = (string)cmbClause.SelectedItem, Value = valueEditor.Text });
            ShowConditions();
        }
    }
}
