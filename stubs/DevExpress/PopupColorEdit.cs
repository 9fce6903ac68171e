// Stand-in for DevExpress WPF editors (PopupColorEdit), which the NuGet registry here does not
// serve. It holds only the members that W3DControl calls, written from those callers: a button that
// shows its colour and lets the user pick another in the system colour dialog.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]

namespace DevExpress.Xpf.Editors
{
    public class PopupColorEdit : Button
    {
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(PopupColorEdit),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((PopupColorEdit)d).Background = new SolidColorBrush((Color)e.NewValue)));

        /// <summary>
        /// Paints the swatch of the default colour, which no change of Color paints.
        /// </summary>
        public PopupColorEdit() { Background = new SolidColorBrush(Color); }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// Opens the colour dialog on the current colour; OK there sets Color.
        /// </summary>
        protected override void OnClick()
        {
            base.OnClick();
            using (var dialog = new System.Windows.Forms.ColorDialog())
            {
                dialog.Color = System.Drawing.Color.FromArgb(Color.A, Color.R, Color.G, Color.B);
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    Color = Color.FromArgb(dialog.Color.A, dialog.Color.R, dialog.Color.G, dialog.Color.B);
            }
        }
    }
}
