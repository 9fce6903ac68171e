// Stand-in for 3DTools (ScreenSpaceLines3D and MathUtils), which the NuGet registry here does not
// serve. It holds only the members that W3DControl calls, written from those callers.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace _3DTools
{
    /// <summary>
    /// Lines a fixed number of pixels wide: each pair of Points, in world coordinates, is one
    /// segment. The mesh is rebuilt before a frame in which the points, the camera or the viewport
    /// have changed, so the lines keep their width on screen.
    /// </summary>
    public class ScreenSpaceLines3D : ModelVisual3D
    {
        readonly GeometryModel3D model = new GeometryModel3D { Geometry = new MeshGeometry3D() };
        Point3DCollection points;
        Color color;
        double thickness = 1;
        Matrix3D lastTransform;
        bool changed;

        public ScreenSpaceLines3D()
        {
            Points = new Point3DCollection();
            Color = Colors.White;
            Content = model;
        }

        public Point3DCollection Points
        {
            get { return points; }
            set
            {
                if (points != null) points.Changed -= OnPointsChanged;
                points = value;
                points.Changed += OnPointsChanged;
                changed = true;
            }
        }
        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
                // Black diffuse first, so the line covers what is behind it; then its own colour.
                model.Material = model.BackMaterial = new MaterialGroup { Children = { new DiffuseMaterial(Brushes.Black), new EmissiveMaterial(new SolidColorBrush(color)) } };
            }
        }
        public double Thickness { get { return thickness; } set { thickness = value; changed = true; } }

        void OnPointsChanged(object sender, EventArgs e) { changed = true; }

        /// <summary>
        /// Follows the frames only while the line is in a scene.
        /// </summary>
        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            CompositionTarget.Rendering -= OnRendering;
            if (VisualTreeHelper.GetParent(this) != null)
            {
                CompositionTarget.Rendering += OnRendering;
                changed = true;
            }
        }

        void OnRendering(object sender, EventArgs e)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(this);
            while (parent != null && !(parent is Viewport3DVisual))
                parent = VisualTreeHelper.GetParent(parent);
            bool success = false;
            Matrix3D toScreen = parent == null ? Matrix3D.Identity : MathUtils.TryWorldToViewportTransform((Viewport3DVisual)parent, out success);
            if (!success || !toScreen.HasInverse || (!changed && toScreen == lastTransform))
                return;
            lastTransform = toScreen;
            changed = false;
            model.Geometry = BuildMesh(toScreen);
        }

        /// <summary>
        /// Each segment becomes a quad: its ends are projected to the screen, moved half the
        /// thickness to either side across the segment there, and projected back at the same depth.
        /// </summary>
        MeshGeometry3D BuildMesh(Matrix3D toScreen)
        {
            Matrix3D toWorld = toScreen;
            toWorld.Invert();
            var mesh = new MeshGeometry3D();
            for (int i = 0; i + 1 < points.Count; i += 2)
            {
                Point4D a = toScreen.Transform(new Point4D(points[i].X, points[i].Y, points[i].Z, 1));
                Point4D b = toScreen.Transform(new Point4D(points[i + 1].X, points[i + 1].Y, points[i + 1].Z, 1));
                // A segment with an end behind the camera, or seen end-on, is left out.
                Vector across = new Vector(a.Y / a.W - b.Y / b.W, b.X / b.W - a.X / a.W);
                if (a.W <= 0 || b.W <= 0 || across.Length == 0)
                    continue;
                across *= thickness / 2 / across.Length;
                int first = mesh.Positions.Count;
                foreach (Point4D end in new[] { a, b })
                    foreach (int side in new[] { 1, -1 })
                    {
                        Point4D p = toWorld.Transform(new Point4D(end.X + side * across.X * end.W, end.Y + side * across.Y * end.W, end.Z, end.W));
                        mesh.Positions.Add(new Point3D(p.X / p.W, p.Y / p.W, p.Z / p.W));
                    }
                foreach (int k in new[] { 0, 2, 1, 1, 2, 3 })
                    mesh.TriangleIndices.Add(first + k);
            }
            return mesh;
        }
    }

    public static class MathUtils
    {
        /// <summary>
        /// The matrix from world coordinates to pixels of the visual's viewport: the camera's view,
        /// its projection, then the scale to the viewport's size. success is false where the visual
        /// has no camera of a known kind or the viewport has no area.
        /// </summary>
        public static Matrix3D TryWorldToViewportTransform(Viewport3DVisual visual, out bool success)
        {
            success = false;
            Rect area = visual.Viewport;
            if (area.Width <= 0 || area.Height <= 0)
                return Matrix3D.Identity;
            Matrix3D result;
            var matrixCamera = visual.Camera as MatrixCamera;
            var camera = visual.Camera as ProjectionCamera;
            if (matrixCamera != null)
                result = matrixCamera.ViewMatrix * matrixCamera.ProjectionMatrix;
            else if (camera != null)
                result = ViewMatrix(camera) * ProjectionMatrix(camera, area.Width / area.Height);
            else
                return Matrix3D.Identity;
            result.Append(new Matrix3D(area.Width / 2, 0, 0, 0, 0, -area.Height / 2, 0, 0, 0, 0, 1, 0,
                area.X + area.Width / 2, area.Y + area.Height / 2, 0, 1));
            success = true;
            return result;
        }

        /// <summary>
        /// Moves the camera to the origin looking down -Z with its up direction along +Y.
        /// </summary>
        static Matrix3D ViewMatrix(ProjectionCamera camera)
        {
            Vector3D z = -camera.LookDirection;
            z.Normalize();
            Vector3D x = Vector3D.CrossProduct(camera.UpDirection, z);
            x.Normalize();
            Vector3D y = Vector3D.CrossProduct(z, x);
            Vector3D position = (Vector3D)camera.Position;
            return new Matrix3D(x.X, y.X, z.X, 0, x.Y, y.Y, z.Y, 0, x.Z, y.Z, z.Z, 0,
                -Vector3D.DotProduct(x, position), -Vector3D.DotProduct(y, position), -Vector3D.DotProduct(z, position), 1);
        }

        /// <summary>
        /// WPF's field of view and orthographic width are horizontal; the height follows from the
        /// aspect ratio. An infinite far plane gives the limit of the finite formulas.
        /// </summary>
        static Matrix3D ProjectionMatrix(ProjectionCamera camera, double aspect)
        {
            double near = camera.NearPlaneDistance, far = camera.FarPlaneDistance;
            bool infinite = double.IsPositiveInfinity(far);
            var perspective = camera as PerspectiveCamera;
            if (perspective != null)
            {
                double xScale = 1 / Math.Tan(perspective.FieldOfView * Math.PI / 360);
                return new Matrix3D(xScale, 0, 0, 0, 0, xScale * aspect, 0, 0,
                    0, 0, infinite ? -1 : far / (near - far), -1, 0, 0, infinite ? -near : near * far / (near - far), 0);
            }
            double width = ((OrthographicCamera)camera).Width;
            return new Matrix3D(2 / width, 0, 0, 0, 0, 2 * aspect / width, 0, 0,
                0, 0, infinite ? 0 : 1 / (near - far), 0, 0, 0, infinite ? 0 : near / (near - far), 1);
        }
    }
}
