using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using W3DControl;

namespace Util.Bit3d
{
    /// <summary>
    /// Долото: сплошная труба по точкам траектории его интервала. It is built with Pipe3D, so it
    /// sits on the pipes in the same scene space, and GetMVBit3D stays the same visual when it moves.
    /// </summary>
    public class Bit3D
    {
        readonly WElement _element;
        readonly double _factor;
        readonly ModelVisual3D _mvBit = new ModelVisual3D();
        Material _material = new DiffuseMaterial(Brushes.Gray);

        /// <summary>
        /// Ошибки входных данных
        /// </summary>
        public List<string> l_errors = new List<string>();

        /// <param name="factor">Множитель диаметров сцены, тот же, что у труб в NewPipe</param>
        public Bit3D(WElement element, List<PointC3D> points, double factor)
        {
            _element = element;
            _factor = factor;
            Move(points);
        }

        public ModelVisual3D GetMVBit3D { get { return _mvBit; } }

        public void SetColor(Color color)
        {
            SetMaterial(new DiffuseMaterial(new SolidColorBrush(color)));
        }

        public void SetMaterial(Material material)
        {
            _material = material;
            ((GeometryModel3D)_mvBit.Content).Material = material;
        }

        /// <summary>
        /// Rebuilds the tube on the new points with the same material. Its outer radius is
        /// ID × the factor / 2; as in NewPipe for a zero diameter, a tenth of that radius is kept as
        /// the inner diameter, which Pipe3D needs to be non-zero.
        /// </summary>
        public void Move(List<PointC3D> points)
        {
            double radius = _element.ID * _factor / 2;
            Pipe3D pipe = new Pipe3D(null, radius * .1, radius * .95, new LengthTB(_element.Top, _element.Bottom), 360, points, 0, new Point3D(0, 0, 0));
            GeometryModel3D gm = (GeometryModel3D)pipe._mv3D.Content;
            gm.Material = _material;
            _mvBit.Content = gm;
            _mvBit.Transform = pipe._mv3D.Transform;
        }
    }
}
