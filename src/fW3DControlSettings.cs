/*
 * A modal settings dialog that edits seven colours of a W3DControlSettings object. Execute
 * deserializes the settings from XML and passes them to the private property setter, which copies
 * each colour into its ButtonEdit's Tag and BackColor. It then shows the dialog. On OK, the
 * property getter writes each Tag colour back into that same object, and Execute hands the object
 * to the caller. Clicking an editor's button or double-clicking it opens one shared ColorDialog,
 * and the matching label is underlined while the dialog is open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;


namespace W3DControl {
	public class fW3DControlSettings : DevExpress.XtraEditors.XtraForm {
		private W3DControlSettings _W3DControlSettings;
		/// <summary>
		/// The getter writes on every read: it copies each editor's Tag into the stored object
		/// before returning it. Tags are the working copy of the colours, so it must only run after
		/// the setter has filled them; unboxing a null Tag to Color throws.
		/// </summary>
		private W3DControlSettings W3DControlSettings {
			get {
				_W3DControlSettings.GridColor.SetColor((Color)GridColor.Tag);
				_W3DControlSettings.WindowColor.SetColor((Color)WindowColor.Tag);
				_W3DControlSettings.GridLabelColor.SetColor((Color)GridLabelColor.Tag);
                _W3DControlSettings.DepthMarkerColor.SetColor((Color)DepthMarkerColor.Tag);

				_W3DControlSettings.OpenHoleColor.SetColor((Color)OpenHoleColor.Tag);
				_W3DControlSettings.DrillStringColor.SetColor((Color)DrillStringColor.Tag);
				_W3DControlSettings.CasingStringColor.SetColor((Color)CasingStringColor.Tag);
                return _W3DControlSettings;
			}
			// Keeps the object reference and seeds each editor. Tag holds the value the getter
			// reads back, and BackColor shows it to the user.
			set {
                _W3DControlSettings = value;
				GridColor.Tag = GridColor.BackColor = _W3DControlSettings.GridColor.GetColor();
				WindowColor.Tag = WindowColor.BackColor = _W3DControlSettings.WindowColor.GetColor();
				GridLabelColor.Tag = GridLabelColor.BackColor = _W3DControlSettings.GridLabelColor.GetColor();
				DepthMarkerColor.Tag = DepthMarkerColor.BackColor = _W3DControlSettings.DepthMarkerColor.GetColor();
				OpenHoleColor.Tag = OpenHoleColor.BackColor = _W3DControlSettings.OpenHoleColor.GetColor();
				DrillStringColor.Tag = DrillStringColor.BackColor = _W3DControlSettings.DrillStringColor.GetColor();
				CasingStringColor.Tag = CasingStringColor.BackColor = _W3DControlSettings.CasingStringColor.GetColor();

            }
		}

		/// <summary>
		/// Only visibility changes here. Hidden editors keep the Tags set by the setter, so the
		/// getter still writes their colours back unchanged.
		/// </summary>
		private void SetShowWcColors(bool show) {
			Lc_Wc_Colors.Visible = Lc_Wc_OH_Color.Visible = Lc_Wc_DS_Color.Visible = Lc_Wc_CS_Color.Visible = 
				OpenHoleColor.Visible = DrillStringColor.Visible = CasingStringColor.Visible = show;
		}


        public fW3DControlSettings() { InitializeComponent(); }
        /// <summary>
        /// The incoming w3dSettings value is never read; it is only replaced when the result is OK.
        /// On Cancel or when the window is closed it stays as it was, and the form is disposed on
        /// every path.
        /// </summary>
        public static DialogResult Execute(string xmlSettings, ref W3DControlSettings w3dSettings, bool showWcColors) {
            using(fW3DControlSettings ds = new fW3DControlSettings()) {
                ds.SetShowWcColors(showWcColors);
                ds.W3DControlSettings = W3DControlSettings.Deserialize(xmlSettings);
                var res = ds.ShowDialog();
                if(res == DialogResult.OK) w3dSettings = ds.W3DControlSettings;
                return res;
            }
        }

        /// <summary>
        /// Setting DialogResult to OK is what makes Execute copy the edited settings. AcceptButton
        /// routes Enter to this handler too.
        /// </summary>
        private void b_Save_Click(object sender, EventArgs e) { this.DialogResult = DialogResult.OK; this.Close(); }
        private void b_Cancel_Click(object sender, EventArgs e) { this.DialogResult = DialogResult.Cancel; this.Close(); }

        /// <summary>
        /// The null check covers a sender that is not a ButtonEdit. The picker opens on the
        /// editor's current Tag colour. The underline is removed in finally so the label resets
        /// even if the dialog throws. Cancelling the picker leaves Tag and BackColor unchanged.
        /// </summary>
        private void ColorDialogExecute(ButtonEdit be) {
            if(be == null) return;
            SetUnderlineLabel(be, true);
            try {
                if(be.Tag is Color) ColorDialog.Color = (Color)be.Tag;
                if(ColorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    be.Tag = be.BackColor = ColorDialog.Color;
            } finally { SetUnderlineLabel(be, false); }
        }
        /// <summary>
        /// Passing true applies Underline and false restores Regular, each time building a new Font
        /// from the label's current one. An editor not in this list changes nothing.
        /// </summary>
        public void SetUnderlineLabel(ButtonEdit be, bool bold) {
            if(be == WindowColor) { Lc_WindowColor.Font = new System.Drawing.Font(Lc_WindowColor.Font, bold ? System.Drawing.FontStyle.Underline : System.Drawing.FontStyle.Regular); return; }
            if(be == GridColor) { Lc_GridColor.Font = new System.Drawing.Font(Lc_GridColor.Font, bold ? System.Drawing.FontStyle.Underline : System.Drawing.FontStyle.Regular); return; }
            if(be == GridLabelColor) { Lc_GridLabelColor.Font = new System.Drawing.Font(Lc_GridLabelColor.Font, bold ? System.Drawing.FontStyle.Underline : System.Drawing.FontStyle.Regular); return; }
            if(be == DepthMarkerColor) { Lc_DepthMarkerColor.Font = new System.Drawing.Font(Lc_DepthMarkerColor.Font, bold ? System.Drawing.FontStyle.Underline : System.Drawing.FontStyle.Regular); return; }
			if(be == OpenHoleColor) { Lc_Wc_OH_Color.Font = new System.Drawing.Font(Lc_Wc_OH_Color.Font, bold ? System.Drawing.FontStyle.Underline : System.Drawing.FontStyle.Regular); return; }
			if(be == DrillStringColor) { Lc_Wc_DS_Color.Font = new System.Drawing.Font(Lc_Wc_DS_Color.Font, bold ? System.Drawing.FontStyle.Underline : System.Drawing.FontStyle.Regular); return; }
			if(be == CasingStringColor) { Lc_Wc_CS_Color.Font = new System.Drawing.Font(Lc_Wc_CS_Color.Font, bold ? System.Drawing.FontStyle.Underline : System.Drawing.FontStyle.Regular); return; }
        }
        private void ColorEdit_DoubleClick(object sender, EventArgs e) { ColorDialogExecute(sender as ButtonEdit); }
        private void ColorEdit_ButtonClick(object sender, ButtonPressedEventArgs e) { ColorDialogExecute(sender as ButtonEdit); }

        /// <summary>
        /// One ColorDialog instance serves all seven editors, so any dialog state not overwritten
        /// from Tag carries over from the previous pick.
        /// </summary>
        ColorDialog ColorDialog = new ColorDialog();

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout on a 6-column, 16-row table. Labels sit in column 0 and editors in
        /// column 2 spanning four columns, with 5px spacer rows and columns between them. All seven
        /// editors share the same ButtonClick and DoubleClick handlers.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fW3DControlSettings));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.Lc_DepthMarkerColor = new DevExpress.XtraEditors.LabelControl();
            this.GridLabelColor = new DevExpress.XtraEditors.ButtonEdit();
            this.GridColor = new DevExpress.XtraEditors.ButtonEdit();
            this.WindowColor = new DevExpress.XtraEditors.ButtonEdit();
            this.Lc_Wc_CS_Color = new DevExpress.XtraEditors.LabelControl();
            this.Lc_Wc_DS_Color = new DevExpress.XtraEditors.LabelControl();
            this.Lc_Wc_OH_Color = new DevExpress.XtraEditors.LabelControl();
            this.Lc_Wc_Colors = new DevExpress.XtraEditors.LabelControl();
            this.Lc_WindowColor = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.Lc_GridLabelColor = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.b_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.b_Save = new DevExpress.XtraEditors.SimpleButton();
            this.Lc_GridColor = new DevExpress.XtraEditors.LabelControl();
            this.OpenHoleColor = new DevExpress.XtraEditors.ButtonEdit();
            this.DrillStringColor = new DevExpress.XtraEditors.ButtonEdit();
            this.CasingStringColor = new DevExpress.XtraEditors.ButtonEdit();
            this.DepthMarkerColor = new DevExpress.XtraEditors.ButtonEdit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridLabelColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WindowColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OpenHoleColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DrillStringColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CasingStringColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DepthMarkerColor.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.Lc_DepthMarkerColor, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.GridLabelColor, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.GridColor, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.WindowColor, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.Lc_Wc_CS_Color, 0, 13);
            this.tableLayoutPanel1.Controls.Add(this.Lc_Wc_DS_Color, 0, 11);
            this.tableLayoutPanel1.Controls.Add(this.Lc_Wc_OH_Color, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.Lc_Wc_Colors, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.Lc_WindowColor, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelControl4, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.Lc_GridLabelColor, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelControl2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.b_Cancel, 5, 15);
            this.tableLayoutPanel1.Controls.Add(this.b_Save, 3, 15);
            this.tableLayoutPanel1.Controls.Add(this.Lc_GridColor, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.OpenHoleColor, 2, 9);
            this.tableLayoutPanel1.Controls.Add(this.DrillStringColor, 2, 11);
            this.tableLayoutPanel1.Controls.Add(this.CasingStringColor, 2, 13);
            this.tableLayoutPanel1.Controls.Add(this.DepthMarkerColor, 2, 7);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(5, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 16;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(270, 257);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // Lc_DepthMarkerColor
            // 
            this.Lc_DepthMarkerColor.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lc_DepthMarkerColor.Location = new System.Drawing.Point(15, 119);
            this.Lc_DepthMarkerColor.LookAndFeel.SkinName = "Office 2010 Black";
            this.Lc_DepthMarkerColor.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Lc_DepthMarkerColor.Margin = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.Lc_DepthMarkerColor.Name = "Lc_DepthMarkerColor";
            this.Lc_DepthMarkerColor.Size = new System.Drawing.Size(84, 13);
            this.Lc_DepthMarkerColor.TabIndex = 4;
            this.Lc_DepthMarkerColor.Text = "Маркер глубины";
            // 
            // GridLabelColor
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.GridLabelColor, 4);
            this.GridLabelColor.Location = new System.Drawing.Point(115, 91);
            this.GridLabelColor.Margin = new System.Windows.Forms.Padding(0);
            this.GridLabelColor.Name = "GridLabelColor";
            this.GridLabelColor.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.GridLabelColor.Properties.Appearance.Options.UseBackColor = true;
            this.GridLabelColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.GridLabelColor.Properties.LookAndFeel.SkinName = "Office 2010 Black";
            this.GridLabelColor.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.GridLabelColor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.GridLabelColor.Size = new System.Drawing.Size(155, 20);
            this.GridLabelColor.TabIndex = 2;
            this.GridLabelColor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ColorEdit_ButtonClick);
            this.GridLabelColor.DoubleClick += new System.EventHandler(this.ColorEdit_DoubleClick);
            // 
            // GridColor
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.GridColor, 4);
            this.GridColor.Location = new System.Drawing.Point(115, 66);
            this.GridColor.Margin = new System.Windows.Forms.Padding(0);
            this.GridColor.Name = "GridColor";
            this.GridColor.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.GridColor.Properties.Appearance.Options.UseBackColor = true;
            this.GridColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.GridColor.Properties.LookAndFeel.SkinName = "Office 2010 Black";
            this.GridColor.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.GridColor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.GridColor.Size = new System.Drawing.Size(155, 20);
            this.GridColor.TabIndex = 1;
            this.GridColor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ColorEdit_ButtonClick);
            this.GridColor.DoubleClick += new System.EventHandler(this.ColorEdit_DoubleClick);
            // 
            // WindowColor
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.WindowColor, 4);
            this.WindowColor.Location = new System.Drawing.Point(115, 23);
            this.WindowColor.Margin = new System.Windows.Forms.Padding(0);
            this.WindowColor.Name = "WindowColor";
            this.WindowColor.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.WindowColor.Properties.Appearance.Options.UseBackColor = true;
            this.WindowColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.WindowColor.Properties.LookAndFeel.SkinName = "Office 2010 Black";
            this.WindowColor.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.WindowColor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.WindowColor.Size = new System.Drawing.Size(155, 20);
            this.WindowColor.TabIndex = 0;
            this.WindowColor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ColorEdit_ButtonClick);
            this.WindowColor.DoubleClick += new System.EventHandler(this.ColorEdit_DoubleClick);
            // 
            // Lc_Wc_CS_Color
            // 
            this.Lc_Wc_CS_Color.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lc_Wc_CS_Color.Location = new System.Drawing.Point(15, 212);
            this.Lc_Wc_CS_Color.LookAndFeel.SkinName = "Office 2010 Black";
            this.Lc_Wc_CS_Color.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Lc_Wc_CS_Color.Margin = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.Lc_Wc_CS_Color.Name = "Lc_Wc_CS_Color";
            this.Lc_Wc_CS_Color.Size = new System.Drawing.Size(95, 13);
            this.Lc_Wc_CS_Color.TabIndex = 5;
            this.Lc_Wc_CS_Color.Text = "Обсадная колонна";
            // 
            // Lc_Wc_DS_Color
            // 
            this.Lc_Wc_DS_Color.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lc_Wc_DS_Color.Location = new System.Drawing.Point(15, 187);
            this.Lc_Wc_DS_Color.LookAndFeel.SkinName = "Office 2010 Black";
            this.Lc_Wc_DS_Color.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Lc_Wc_DS_Color.Margin = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.Lc_Wc_DS_Color.Name = "Lc_Wc_DS_Color";
            this.Lc_Wc_DS_Color.Size = new System.Drawing.Size(60, 13);
            this.Lc_Wc_DS_Color.TabIndex = 4;
            this.Lc_Wc_DS_Color.Text = "Инструмент";
            // 
            // Lc_Wc_OH_Color
            // 
            this.Lc_Wc_OH_Color.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lc_Wc_OH_Color.Location = new System.Drawing.Point(15, 162);
            this.Lc_Wc_OH_Color.LookAndFeel.SkinName = "Office 2010 Black";
            this.Lc_Wc_OH_Color.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Lc_Wc_OH_Color.Margin = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.Lc_Wc_OH_Color.Name = "Lc_Wc_OH_Color";
            this.Lc_Wc_OH_Color.Size = new System.Drawing.Size(86, 13);
            this.Lc_Wc_OH_Color.TabIndex = 3;
            this.Lc_Wc_OH_Color.Text = "Открытый ствол";
            // 
            // Lc_Wc_Colors
            // 
            this.Lc_Wc_Colors.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lc_Wc_Colors.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.tableLayoutPanel1.SetColumnSpan(this.Lc_Wc_Colors, 5);
            this.Lc_Wc_Colors.Location = new System.Drawing.Point(10, 141);
            this.Lc_Wc_Colors.LookAndFeel.SkinName = "Office 2010 Black";
            this.Lc_Wc_Colors.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Lc_Wc_Colors.Margin = new System.Windows.Forms.Padding(10, 5, 0, 5);
            this.Lc_Wc_Colors.Name = "Lc_Wc_Colors";
            this.Lc_Wc_Colors.Size = new System.Drawing.Size(181, 13);
            this.Lc_Wc_Colors.TabIndex = 4;
            this.Lc_Wc_Colors.Text = "Цвета элементов конструкции";
            // 
            // Lc_WindowColor
            // 
            this.Lc_WindowColor.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lc_WindowColor.Location = new System.Drawing.Point(15, 26);
            this.Lc_WindowColor.LookAndFeel.SkinName = "Office 2010 Black";
            this.Lc_WindowColor.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Lc_WindowColor.Margin = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.Lc_WindowColor.Name = "Lc_WindowColor";
            this.Lc_WindowColor.Size = new System.Drawing.Size(26, 13);
            this.Lc_WindowColor.TabIndex = 3;
            this.Lc_WindowColor.Text = "Цвет";
            // 
            // labelControl4
            // 
            this.labelControl4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelControl4.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl4.Location = new System.Drawing.Point(10, 5);
            this.labelControl4.LookAndFeel.SkinName = "Office 2010 Black";
            this.labelControl4.LookAndFeel.UseDefaultLookAndFeel = false;
            this.labelControl4.Margin = new System.Windows.Forms.Padding(10, 5, 0, 5);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(43, 13);
            this.labelControl4.TabIndex = 4;
            this.labelControl4.Text = "Панель";
            // 
            // Lc_GridLabelColor
            // 
            this.Lc_GridLabelColor.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lc_GridLabelColor.Location = new System.Drawing.Point(15, 94);
            this.Lc_GridLabelColor.LookAndFeel.SkinName = "Office 2010 Black";
            this.Lc_GridLabelColor.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Lc_GridLabelColor.Margin = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.Lc_GridLabelColor.Name = "Lc_GridLabelColor";
            this.Lc_GridLabelColor.Size = new System.Drawing.Size(78, 13);
            this.Lc_GridLabelColor.TabIndex = 3;
            this.Lc_GridLabelColor.Text = "Метки глубины";
            // 
            // labelControl2
            // 
            this.labelControl2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl2.Location = new System.Drawing.Point(10, 48);
            this.labelControl2.LookAndFeel.SkinName = "Office 2010 Black";
            this.labelControl2.LookAndFeel.UseDefaultLookAndFeel = false;
            this.labelControl2.Margin = new System.Windows.Forms.Padding(10, 5, 0, 5);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(39, 13);
            this.labelControl2.TabIndex = 3;
            this.labelControl2.Text = "3D куб";
            // 
            // b_Cancel
            // 
            this.b_Cancel.Location = new System.Drawing.Point(195, 234);
            this.b_Cancel.LookAndFeel.SkinName = "Office 2010 Black";
            this.b_Cancel.LookAndFeel.UseDefaultLookAndFeel = false;
            this.b_Cancel.Margin = new System.Windows.Forms.Padding(0);
            this.b_Cancel.Name = "b_Cancel";
            this.b_Cancel.Size = new System.Drawing.Size(75, 23);
            this.b_Cancel.TabIndex = 8;
            this.b_Cancel.Text = "Отмена";
            this.b_Cancel.Click += new System.EventHandler(this.b_Cancel_Click);
            // 
            // b_Save
            // 
            this.b_Save.Location = new System.Drawing.Point(115, 234);
            this.b_Save.LookAndFeel.SkinName = "Office 2010 Black";
            this.b_Save.LookAndFeel.UseDefaultLookAndFeel = false;
            this.b_Save.Margin = new System.Windows.Forms.Padding(0);
            this.b_Save.Name = "b_Save";
            this.b_Save.Size = new System.Drawing.Size(75, 23);
            this.b_Save.TabIndex = 7;
            this.b_Save.Text = "Сохранить";
            this.b_Save.Click += new System.EventHandler(this.b_Save_Click);
            // 
            // Lc_GridColor
            // 
            this.Lc_GridColor.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lc_GridColor.Location = new System.Drawing.Point(15, 69);
            this.Lc_GridColor.LookAndFeel.SkinName = "Office 2010 Black";
            this.Lc_GridColor.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Lc_GridColor.Margin = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.Lc_GridColor.Name = "Lc_GridColor";
            this.Lc_GridColor.Size = new System.Drawing.Size(63, 13);
            this.Lc_GridColor.TabIndex = 2;
            this.Lc_GridColor.Text = "Линии сетки";
            // 
            // OpenHoleColor
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.OpenHoleColor, 4);
            this.OpenHoleColor.Location = new System.Drawing.Point(115, 159);
            this.OpenHoleColor.Margin = new System.Windows.Forms.Padding(0);
            this.OpenHoleColor.Name = "OpenHoleColor";
            this.OpenHoleColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.OpenHoleColor.Properties.LookAndFeel.SkinName = "Office 2010 Black";
            this.OpenHoleColor.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.OpenHoleColor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.OpenHoleColor.Size = new System.Drawing.Size(155, 20);
            this.OpenHoleColor.TabIndex = 4;
            this.OpenHoleColor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ColorEdit_ButtonClick);
            this.OpenHoleColor.DoubleClick += new System.EventHandler(this.ColorEdit_DoubleClick);
            // 
            // DrillStringColor
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.DrillStringColor, 4);
            this.DrillStringColor.Location = new System.Drawing.Point(115, 184);
            this.DrillStringColor.Margin = new System.Windows.Forms.Padding(0);
            this.DrillStringColor.Name = "DrillStringColor";
            this.DrillStringColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.DrillStringColor.Properties.LookAndFeel.SkinName = "Office 2010 Black";
            this.DrillStringColor.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.DrillStringColor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.DrillStringColor.Size = new System.Drawing.Size(155, 20);
            this.DrillStringColor.TabIndex = 5;
            this.DrillStringColor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ColorEdit_ButtonClick);
            this.DrillStringColor.DoubleClick += new System.EventHandler(this.ColorEdit_DoubleClick);
            // 
            // CasingStringColor
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.CasingStringColor, 4);
            this.CasingStringColor.Location = new System.Drawing.Point(115, 209);
            this.CasingStringColor.Margin = new System.Windows.Forms.Padding(0);
            this.CasingStringColor.Name = "CasingStringColor";
            this.CasingStringColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.CasingStringColor.Properties.LookAndFeel.SkinName = "Office 2010 Black";
            this.CasingStringColor.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.CasingStringColor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.CasingStringColor.Size = new System.Drawing.Size(155, 20);
            this.CasingStringColor.TabIndex = 6;
            this.CasingStringColor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ColorEdit_ButtonClick);
            this.CasingStringColor.DoubleClick += new System.EventHandler(this.ColorEdit_DoubleClick);
            // 
            // DepthMarkerColor
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.DepthMarkerColor, 4);
            this.DepthMarkerColor.Location = new System.Drawing.Point(115, 116);
            this.DepthMarkerColor.Margin = new System.Windows.Forms.Padding(0);
            this.DepthMarkerColor.Name = "DepthMarkerColor";
            this.DepthMarkerColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.DepthMarkerColor.Properties.LookAndFeel.SkinName = "Office 2010 Black";
            this.DepthMarkerColor.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.DepthMarkerColor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.DepthMarkerColor.Size = new System.Drawing.Size(155, 20);
            this.DepthMarkerColor.TabIndex = 3;
            this.DepthMarkerColor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ColorEdit_ButtonClick);
            this.DepthMarkerColor.DoubleClick += new System.EventHandler(this.ColorEdit_DoubleClick);
            // 
            // fW3DControlSettings
            // 
            this.AcceptButton = this.b_Save;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(282, 268);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.LookAndFeel.SkinName = "Dark Side";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fW3DControlSettings";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройки отображения 3D объекта";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridLabelColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WindowColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OpenHoleColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DrillStringColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CasingStringColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DepthMarkerColor.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.SimpleButton b_Cancel;
        private DevExpress.XtraEditors.SimpleButton b_Save;
        private DevExpress.XtraEditors.LabelControl Lc_GridColor;
        private DevExpress.XtraEditors.LabelControl Lc_GridLabelColor;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl Lc_WindowColor;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl Lc_Wc_CS_Color;
        private DevExpress.XtraEditors.LabelControl Lc_Wc_DS_Color;
        private DevExpress.XtraEditors.LabelControl Lc_Wc_OH_Color;
        private DevExpress.XtraEditors.LabelControl Lc_Wc_Colors;
        private DevExpress.XtraEditors.ButtonEdit GridLabelColor;
        private DevExpress.XtraEditors.ButtonEdit GridColor;
        private DevExpress.XtraEditors.ButtonEdit WindowColor;
        private DevExpress.XtraEditors.ButtonEdit OpenHoleColor;
        private DevExpress.XtraEditors.ButtonEdit DrillStringColor;
        private DevExpress.XtraEditors.ButtonEdit CasingStringColor;
        private DevExpress.XtraEditors.LabelControl Lc_DepthMarkerColor;
        private DevExpress.XtraEditors.ButtonEdit DepthMarkerColor;
    }
}
