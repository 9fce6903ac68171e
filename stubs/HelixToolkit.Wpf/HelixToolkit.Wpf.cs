// Stand-in for HelixToolkit.Wpf, which the NuGet registry here does not serve. It holds only the
// members that W3DControl calls, written from those callers: a viewport control, default lights,
// a pipe visual and a PNG exporter. The camera mouse handling, the coordinate system and the view
// cube of the real library are not rebuilt: ShowCoordinateSystem and ShowViewCube are only flags.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    /// <summary>
    /// A Viewport3D inside a CameraController, inside a border that paints the background. Visuals
    /// written inside the element in XAML land in the viewport's children.
    /// </summary>
    [ContentProperty("Children")]
    public class HelixViewport3D : Border
    {
        public HelixViewport3D()
        {
            Viewport = new Viewport3D
            {
                Camera = new PerspectiveCamera(new Point3D(0, 0, 10), new Vector3D(0, 0, -10), new Vector3D(0, 1, 0), 45)
            };
            CameraController = new CameraController { Child = Viewport };
            Child = CameraController;
        }

        public Viewport3D Viewport { get; private set; }
        public CameraController CameraController { get; private set; }
        public Visual3DCollection Children { get { return Viewport.Children; } }
        public ProjectionCamera Camera
        {
            get { return Viewport.Camera as ProjectionCamera; }
            set { Viewport.Camera = value; }
        }
        public bool ShowCoordinateSystem { get; set; }
        public bool ShowViewCube { get; set; }

        /// <summary>
        /// The nearest point of a mesh under the given position, in world coordinates, or null
        /// where the ray hits nothing.
        /// </summary>
        public Point3D? FindNearestPoint(Point position)
        {
            Point3D? nearest = null;
            double distance = double.MaxValue;
            VisualTreeHelper.HitTest(Viewport, null, result =>
            {
                var hit = result as RayMeshGeometry3DHitTestResult;
                if (hit != null && hit.DistanceToRayOrigin < distance)
                {
                    distance = hit.DistanceToRayOrigin;
                    nearest = ToWorld(hit);
                }
                return HitTestResultBehavior.Continue;
            }, new PointHitTestParameters(position));
            return nearest;
        }

        /// <summary>
        /// Rebuilds the hit point from the triangle's vertices and weights, then applies the
        /// model's transform and those of the visual and its parents.
        /// </summary>
        static Point3D ToWorld(RayMeshGeometry3DHitTestResult hit)
        {
            Point3DCollection p = hit.MeshHit.Positions;
            Point3D point = new Point3D() + (Vector3D)p[hit.VertexIndex1] * hit.VertexWeight1
                + (Vector3D)p[hit.VertexIndex2] * hit.VertexWeight2 + (Vector3D)p[hit.VertexIndex3] * hit.VertexWeight3;
            if (hit.ModelHit.Transform != null)
                point = hit.ModelHit.Transform.Transform(point);
            for (var visual = hit.VisualHit; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual3D)
                if (visual.Transform != null)
                    point = visual.Transform.Transform(point);
            return point;
        }
    }

    /// <summary>
    /// The element around the viewport. CameraTarget is the point that the camera views turn
    /// around; this stand-in only keeps it.
    /// </summary>
    public class CameraController : Decorator
    {
        public Point3D CameraTarget { get; set; }
    }

    /// <summary>
    /// A dim ambient light and three directional lights, from above and from two sides.
    /// </summary>
    public class DefaultLights : ModelVisual3D
    {
        public DefaultLights()
        {
            var lights = new Model3DGroup();
            lights.Children.Add(new AmbientLight(Color.FromRgb(64, 64, 64)));
            lights.Children.Add(new DirectionalLight(Color.FromRgb(180, 180, 180), new Vector3D(-1, -1, -1)));
            lights.Children.Add(new DirectionalLight(Color.FromRgb(120, 120, 120), new Vector3D(1, -1, 1)));
            lights.Children.Add(new DirectionalLight(Color.FromRgb(60, 60, 60), new Vector3D(0, 1, 0)));
            Content = lights;
        }
    }

    /// <summary>
    /// The side of a cylinder from Point1 to Point2, rebuilt whenever a property is set.
    /// </summary>
    public class PipeVisual3D : ModelVisual3D
    {
        Point3D point1, point2;
        double diameter = 1;
        Brush fill = Brushes.Blue;

        public Point3D Point1 { get { return point1; } set { point1 = value; Update(); } }
        public Point3D Point2 { get { return point2; } set { point2 = value; Update(); } }
        public double Diameter { get { return diameter; } set { diameter = value; Update(); } }
        public Brush Fill { get { return fill; } set { fill = value; Update(); } }

        void Update()
        {
            const int segments = 16;
            var mesh = new MeshGeometry3D();
            Vector3D axis = point2 - point1;
            if (axis.Length > 0)
            {
                axis.Normalize();
                // u and v span the plane across the axis; each ring point is point1 or point2 plus
                // a radius vector in that plane, so the triangles face outward.
                Vector3D u = Vector3D.CrossProduct(axis, Math.Abs(axis.Y) < 0.9 ? new Vector3D(0, 1, 0) : new Vector3D(1, 0, 0));
                u.Normalize();
                Vector3D v = Vector3D.CrossProduct(axis, u);
                for (int i = 0; i <= segments; i++)
                {
                    double angle = 2 * Math.PI * i / segments;
                    Vector3D radius = (u * Math.Cos(angle) + v * Math.Sin(angle)) * diameter / 2;
                    mesh.Positions.Add(point1 + radius);
                    mesh.Positions.Add(point2 + radius);
                    mesh.Normals.Add(radius);
                    mesh.Normals.Add(radius);
                    if (i < segments)
                        foreach (int k in new[] { 0, 2, 1, 1, 2, 3 })
                            mesh.TriangleIndices.Add(2 * i + k);
                }
            }
            Content = new GeometryModel3D(mesh, new DiffuseMaterial(fill));
        }
    }

    /// <summary>
    /// Writes a viewport, at its current size, as a PNG image.
    /// </summary>
    public class BitmapExporter
    {
        public void Export(Viewport3D viewport, Stream stream)
        {
            var bitmap = new RenderTargetBitmap((int)viewport.ActualWidth, (int)viewport.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(viewport);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(stream);
        }
    }
}
