using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace W3DControl
{
    /// <summary>
    /// Настройки отображения UserControl1, к которым привязана разметка. Each setter stores its
    /// value and raises PropertyChanged under the property's own name, even when the value is the
    /// same, since the control's constructor relies on that for windowcolor.
    /// </summary>
    public class CaseProperties : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        double _dhmarker, _umtvd, _sizescale, _radiuscam;
        bool _visiblegrid = true, _visiblelitology = true, _visiblelitologyh, _visiblemarker, _visiblemarkerpan, _showdepthmarker;
        Color _gridcolor = Colors.Gray, _textcolor = Colors.Black, _windowcolor = Colors.White, _colordepthmarker = Colors.Red;

        /// <summary>
        /// Глубина поперечного сечения
        /// </summary>
        public double DHMarker { get { return _dhmarker; } set { Set(ref _dhmarker, value); } }
        /// <summary>
        /// Вертикальная глубина под курсором (координата Y сцены)
        /// </summary>
        public double umTVD { get { return _umtvd; } set { Set(ref _umtvd, value); } }
        /// <summary>
        /// Шаг сетки
        /// </summary>
        public double sizescale { get { return _sizescale; } set { Set(ref _sizescale, value); } }
        public double RadiusCam { get { return _radiuscam; } set { Set(ref _radiuscam, value); } }

        public bool visiblegrid { get { return _visiblegrid; } set { Set(ref _visiblegrid, value); } }
        public bool visiblelitology { get { return _visiblelitology; } set { Set(ref _visiblelitology, value); } }
        public bool visiblelitologyh { get { return _visiblelitologyh; } set { Set(ref _visiblelitologyh, value); } }
        public bool visiblemarker { get { return _visiblemarker; } set { Set(ref _visiblemarker, value); } }
        public bool visiblemarkerpan { get { return _visiblemarkerpan; } set { Set(ref _visiblemarkerpan, value); } }
        /// <summary>
        /// Also raises "SMTVD", so the panel bound to it follows.
        /// </summary>
        public bool ShowDepthMarker { get { return _showdepthmarker; } set { Set(ref _showdepthmarker, value); Raise("SMTVD"); } }

        public Color gridcolor { get { return _gridcolor; } set { Set(ref _gridcolor, value); } }
        public Color textcolor { get { return _textcolor; } set { Set(ref _textcolor, value); } }
        public Color windowcolor { get { return _windowcolor; } set { Set(ref _windowcolor, value); } }
        public Color ColorDepthMarker { get { return _colordepthmarker; } set { Set(ref _colordepthmarker, value); } }

        /// <summary>
        /// Панель TVD видна, пока включен маркер глубины.
        /// </summary>
        public Visibility SMTVD { get { return _showdepthmarker ? Visibility.Visible : Visibility.Hidden; } }

        void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            Raise(name);
        }
        void Raise(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }
    }
}
