// Stands in for DevExpress WinForms controls: DevExpress.XtraEditors (repository items that grid columns
// and the filter control use as editors, their buttons and events, the mask settings).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Ellipsis, Combo, Delete, Close, Plus, Minus, OK, Clear, DropDown }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
        public int Index { get; internal set; } = -1;
        public string Caption { get; set; } = "";

        // The text the grid shows on the button cell.
        internal string Text
        {
            get
            {
                // A button with no caption shows a text sign for its kind in this stub, while
                // DevExpress draws the kind's glyph image.
                if (Caption.Length > 0) return Caption;
                switch (Kind)
                {
                    case ButtonPredefines.Delete: case ButtonPredefines.Close: case ButtonPredefines.Clear: return "X";
                    case ButtonPredefines.Combo: case ButtonPredefines.DropDown: return "v";
                    case ButtonPredefines.Plus: return "+";
                    case ButtonPredefines.Minus: return "-";
                    case ButtonPredefines.OK: return "OK";
                    default: return "...";
                }
            }
        }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        protected override void InsertItem(int index, EditorButton item)
        {
            base.InsertItem(index, item);
            for (int i = 0; i < Count; i++) this[i].Index = i;
        }

        public void AddRange(EditorButton[] buttons) { foreach (EditorButton b in buttons) Add(b); }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; set; }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);
}

namespace DevExpress.XtraEditors.Mask
{
    public class MaskProperties
    {
        public string EditMask { get; set; } = "";
    }
}

namespace DevExpress.XtraEditors.Repository
{
    // Editor settings shared by every grid cell (or filter value) that uses the item.
    public class RepositoryItem : Component, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public string Name { get; set; } = "";
        public bool ReadOnly { get; set; }
        public bool AutoHeight { get; set; } = true;
        public event EventHandler Click;
        public event EventHandler Enter;
        public event EventHandler MouseEnter;
        public event ChangingEventHandler EditValueChanging;

        internal void RaiseClick(object sender) { Click?.Invoke(sender, EventArgs.Empty); }
        internal void RaiseEnter(object sender) { Enter?.Invoke(sender, EventArgs.Empty); }
        internal void RaiseMouseEnter(object sender) { MouseEnter?.Invoke(sender, EventArgs.Empty); }

        // Returns false when a handler cancels the change; the handler may replace the new value.
        internal bool RaiseEditValueChanging(object sender, object oldValue, ref object newValue)
        {
            if (EditValueChanging == null) return true;
            var e = new ChangingEventArgs(oldValue, newValue);
            EditValueChanging(sender, e);
            newValue = e.NewValue;
            return !e.Cancel;
        }

        internal virtual void RaiseValueChanged(object sender) { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        /// <summary>
        /// The mask and the edit format are only stored; nothing in this stub applies them, while
        /// DevExpress limits typing to the mask.
        /// </summary>
        public DevExpress.XtraEditors.Mask.MaskProperties Mask { get; } = new DevExpress.XtraEditors.Mask.MaskProperties();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get; set; }
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;

        internal void RaiseButton(object sender, EditorButton button)
        {
            var e = new ButtonPressedEventArgs(button);
            // Both events fire together here, on one click, ButtonPressed first; in DevExpress
            // ButtonPressed comes when the button goes down and ButtonClick when the click ends.
            ButtonPressed?.Invoke(sender, e);
            ButtonClick?.Invoke(sender, e);
        }
    }

    public class ComboBoxItemCollection : List<object> { }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public event EventHandler SelectedValueChanged;
        internal override void RaiseValueChanged(object sender) { SelectedValueChanged?.Invoke(sender, EventArgs.Empty); }
    }

    public class VistaTimeProperties : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
        public VistaTimeProperties VistaTimeProperties { get; } = new VistaTimeProperties();
        public event EventHandler DateTimeChanged;
        internal override void RaiseValueChanged(object sender) { DateTimeChanged?.Invoke(sender, EventArgs.Empty); }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public event EventHandler CheckStateChanged;
        internal override void RaiseValueChanged(object sender) { CheckStateChanged?.Invoke(sender, EventArgs.Empty); }
    }

    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (RepositoryItem i in items) Add(i); }
    }
}
