// Stand-in for DevExpress WinForms editors (XtraForm, LabelControl, SimpleButton, ButtonEdit), which
// the NuGet registry here does not serve. It holds only the members that W3DControl calls, written
// from those callers, over the plain WinForms controls. Skins are not rebuilt: LookAndFeel only
// keeps its values, and ButtonEdit has no text editor.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; }
        public bool UseDefaultLookAndFeel { get; set; }
    }

    /// <summary>
    /// Font goes to the owning control at once; BackColor only while Options.UseBackColor is on.
    /// </summary>
    public class AppearanceObject
    {
        readonly Control owner;
        Color backColor;

        public AppearanceObject(Control owner)
        {
            this.owner = owner;
            Options = new AppearanceOptions(this);
        }
        public AppearanceOptions Options { get; private set; }
        public Font Font { get { return owner.Font; } set { owner.Font = value; } }
        public Color BackColor { get { return backColor; } set { backColor = value; Apply(); } }

        internal void Apply()
        {
            if (Options.UseBackColor)
                owner.BackColor = backColor;
        }
    }

    public class AppearanceOptions
    {
        readonly AppearanceObject appearance;
        bool useBackColor;

        public AppearanceOptions(AppearanceObject appearance) { this.appearance = appearance; }
        public bool UseBackColor { get { return useBackColor; } set { useBackColor = value; appearance.Apply(); } }
    }

    public class XtraForm : Form
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
            Appearance = new AppearanceObject(this);
        }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; private set; }
    }

    public class SimpleButton : Button
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    /// <summary>
    /// A box that shows its BackColor, with a button at its right end for each editor button;
    /// pressing one raises ButtonClick.
    /// </summary>
    public class ButtonEdit : Panel
    {
        public ButtonEdit() { Properties = new RepositoryItemButtonEdit(this); }
        public RepositoryItemButtonEdit Properties { get; private set; }
        public event ButtonPressedEventHandler ButtonClick;

        internal void AddButton(EditorButton button)
        {
            var control = new Button { Text = "…", Dock = DockStyle.Right, Width = 22, BackColor = SystemColors.Control };
            control.Click += (sender, e) => { if (ButtonClick != null) ButtonClick(this, new ButtonPressedEventArgs(button)); };
            Controls.Add(control);
        }
    }

    public class RepositoryItemButtonEdit : ISupportInitialize
    {
        readonly ButtonEdit owner;

        public RepositoryItemButtonEdit(ButtonEdit owner)
        {
            this.owner = owner;
            Appearance = new AppearanceObject(owner);
            Buttons = new EditorButtonCollection(owner);
        }
        public AppearanceObject Appearance { get; private set; }
        public EditorButtonCollection Buttons { get; private set; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public TextEditStyles TextEditStyle { get; set; }
        public void BeginInit() { owner.SuspendLayout(); }
        public void EndInit() { owner.ResumeLayout(); }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum TextEditStyles { Standard, HideTextEditor }

    public class EditorButton { }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        readonly ButtonEdit owner;

        public EditorButtonCollection(ButtonEdit owner) { this.owner = owner; }
        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton button in buttons)
                Add(button);
        }
        protected override void InsertItem(int index, EditorButton item)
        {
            base.InsertItem(index, item);
            owner.AddButton(item);
        }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; private set; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
}
