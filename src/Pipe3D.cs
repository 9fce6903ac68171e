/*
 * Builds a WPF triangle mesh for a thick-walled tube (inner radius R1, outer radius R2) that
 * follows a list of trace points, either as a full ring or as an open angular sector. CreatePipe,
 * run by each parameterised constructor, turns every distinct trace point into a Disk3D ring of
 * inner and outer corner points. It then rotates the rings so each faces along the path and lines
 * up with its neighbour, and FillPositions1 stitches adjacent rings into wall, end and cap faces.
 * TrianglesNormals then assigns flat per-face normals, and Move applies a fixed
 * translate-and-rotate transform to the visual. The mesh stays in _mg3d so GetMV3D can wrap it
 * again with a material built from BrushFill.
 */
using HelixToolkit.Wpf;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using System.Windows.Media;
using System;
using System.Windows.Media.TextFormatting;
using System.Windows;
using System.Linq;

namespace W3DControl
{
    public class Pipe3D
    {
        public double AngleA1Bot;
        public double AngleA2Bot;

        /// <summary>
        /// Angular sweep of the tube in degrees; a value below 360 gives an open sector, which
        /// makes the fill methods add start and end faces.
        /// </summary>
        double maxangle;

        /// <summary>
        /// Inner and outer radii, recomputed together by the inDiameter setter.
        /// </summary>
        private double R1;
        private double R2;
        private double inDmtr;

        private double _Length;
        private double _Thickness;

        /// <summary>
        /// The initial value is overwritten with 5 at the start of CreatePipe, which uses it only
        /// to derive the angular step.
        /// </summary>
        private double _lSegmente = 100;

        public string NamePipe = "";

        /// <summary>
        /// Select which faces the fill methods emit: top and bottom close the tube at the first and
        /// last disk, and start and end close the cut faces of an open sector.
        /// </summary>
        public bool showTop = true;
        public bool showBottom = true;
        public bool showStart = true;
        public bool showEnd = true;

        public int indexpipe = -1;
        public int indexparent = -1;

        public Pipe3D p3dparent = null;

        public Vector3D VectorStart = new Vector3D(0, 0, 0);
        public Vector3D VectorEnd = new Vector3D(1, 0, 0);

        /// <summary>
        /// Path centreline; CreatePipe makes one disk per point, skipping a point equal to the last
        /// one it accepted.
        /// </summary>
        public List<PointC3D> TracePoints = new List<PointC3D>();
        /// <summary>
        /// Rings of corner points, one per accepted trace point, appended by CreatePipe and
        /// consumed pairwise in order by the fill methods.
        /// </summary>
        public List<Disk3D> dc = new List<Disk3D>();

        public const double IDFactor = 1000;
        /// <summary>
        /// Tilt in degrees applied to the first disk; 0 selects the default of 45.
        /// </summary>
        public double dAngle = 0;
        public Point3D pAngle;

        public Color DefColor = Colors.Green;
        public double dOpacity = 1;

        /// <summary>
        /// Read by ColorPipe, OpacityPipe and GetMV3D; ColorPipe casts it to SolidColorBrush.
        /// </summary>
        public Brush BrushFill;

        /// <summary>
        /// _mv3D is the visual returned by CreatePipe, and _mg3d is the mesh it built, which
        /// GetMV3D reuses.
        /// </summary>
        public ModelVisual3D _mv3D = null;
        public MeshGeometry3D _mg3d = null;

        public LengthTB MDTopBottom;

        List<string> ang = new List<string>();

        /// <summary>
        /// Leaves _mg3d null and builds no geometry, so GetMV3D on such an instance produces a
        /// model without geometry.
        /// </summary>
        public Pipe3D()
        {

        }
        /// <summary>
        /// Thickness is stored before inDiameter is assigned because the setter derives R2 from it,
        /// and every field CreatePipe reads is set before it runs.
        /// </summary>
        public Pipe3D(HelixViewport3D vp, double fInDiameter, double fThickness, LengthTB LTB, double dangl, List<PointC3D> pl3d, double botAngle, Point3D cAnglePoint)
        {
            _Length = LTB.Length;
            _Thickness = fThickness;
            inDiameter = fInDiameter;
            pAngle = cAnglePoint;
            MDTopBottom = LTB;
            this.dAngle = botAngle;
            maxangle = float.Parse(dangl.ToString());
            if (pl3d != null)
            {
                // The caller's list object itself is kept, so later changes to it show up in Top
                // and Bottom.
                TracePoints = pl3d;
            }
            _mv3D = CreatePipe();
        }
        /// <summary>
        /// Same as the other constructor, but the face flags are taken from the ViewSides before
        /// CreatePipe, so the generated mesh follows them.
        /// </summary>
        public Pipe3D(HelixViewport3D vp, double fInDiameter, double fThickness, LengthTB LTB, double dangl, List<PointC3D> pl3d, double botAngle, Point3D cAnglePoint, ViewSides bVS)
        {
            _Length = LTB.Length;
            _Thickness = fThickness;
            inDiameter = fInDiameter;
            pAngle = cAnglePoint;
            MDTopBottom = LTB;
            this.dAngle = botAngle;
            maxangle = float.Parse(dangl.ToString());
            if (pl3d != null)
            {
                TracePoints = pl3d;
            }

            showTop = bVS.b_top;
            showBottom = bVS.b_bottom;
            showStart = bVS.b_start;
            showEnd = bVS.b_end;

            _mv3D = CreatePipe();
        }

        public double DLength { get { return _Length; } }
        public double Thickness { get { return _Thickness; } }

        /// <summary>
        /// Setting the inner diameter also sets R1 = diameter / 2 and R2 = R1 + the stored
        /// thickness; for example 100 with thickness 5 gives R1 50 and R2 55.
        /// </summary>
        public double inDiameter
        {
            get { return inDmtr; }
            set
            {
                inDmtr = value;
                R1 = inDmtr / 2;
                R2 = R1 + _Thickness;
            }
        }

        /// <summary>
        /// Inner diameter divided by IDFactor, e.g. 500 gives 0.5.
        /// </summary>
        public double DiameterID
        {
            get { return inDiameter / IDFactor; }
        }

        /// <summary>
        /// Y of the first trace point; returns 0 only when the list is null, while an empty list
        /// makes First throw.
        /// </summary>
        public double Top
        {
            get
            {
                if (TracePoints != null)
                    return TracePoints.First().Point.Y;
                else
                    return 0;
            }
        }
        /// <summary>
        /// Y of the last trace point, with the same null and empty behaviour as Top.
        /// </summary>
        public double Bottom
        {
            get
            {
                if (TracePoints != null)
                    return TracePoints.Last().Point.Y;
                else
                    return 0;
            }

        }

        /// <summary>
        /// Goes through BrushFill, which must be a SolidColorBrush or the cast throws; with no
        /// brush the getter falls back to DefColor and the setter does nothing.
        /// </summary>
        public Color ColorPipe
        {
            get
            {
                if (BrushFill != null)
                {
                    return ((SolidColorBrush)BrushFill).Color;

                }
                else
                    return DefColor;
            }
            set
            {
                if (BrushFill != null)
                {
                    ((SolidColorBrush)BrushFill).Color = value;
                }
            }
        }

        /// <summary>
        /// Returns -1 as a marker when there is no brush; the setter is ignored in that case.
        /// </summary>
        public double OpacityPipe
        {
            get
            {
                if (BrushFill != null)
                {
                    return BrushFill.Opacity;
                }
                else
                    return -1;
            }
            set
            {
                if (BrushFill != null)
                {
                    ((SolidColorBrush)BrushFill).Opacity = value;
                }

            }
        }
        #region Vector
        private float ToFloat(double val)
        {
            return float.Parse(val.ToString());
        }

        /// <summary>
        /// Appends straight into the mesh and returns the new point's index; after the Add the
        /// count is at least 1, so the guard yields the same value as Count - 1. The mesh's
        /// positions must not be frozen.
        /// </summary>
        private int AddPosition(Point3D p3d)
        {
            _mg3d.Positions.Add(p3d);
            if(_mg3d.Positions.Count -1 <=0)
                return 0;
            return _mg3d.Positions.Count - 1;
        }
        /// <summary>
        /// Returns the index of the appended point, which the fill methods use as a triangle vertex
        /// index.
        /// </summary>
        private int AddPosition(IList<Point3D> aCollection,Point3D p3d)
        {
            aCollection.Add(p3d);
            return aCollection.Count - 1;
        }
        private void TangleToRectangle(List<int> index)
        {
            foreach (var item in index)
            {
                _mg3d.TriangleIndices.Add(item);
            }
        }
        /// <summary>
        /// Gives each vertex the unnormalised normal of a triangle that uses it; when several
        /// triangles share a vertex, the last one in TriangleIndices wins, so shading is flat per
        /// face. Positions and indices must be filled first, and the resulting collection is
        /// frozen.
        /// </summary>
        private void TrianglesNormals()
        {
            var normalsCount = _mg3d.Positions.Count;
            List<Vector3D> vector3DCollection = new List<Vector3D>(normalsCount);
            for (int i = 0; i < normalsCount; i++)
            {
                vector3DCollection.Add(new Vector3D());
            }
            Int32Collection triangles = _mg3d.TriangleIndices;
            Point3DCollection positions = _mg3d.Positions;
            normalsCount = triangles.Count;
            for (int i = 0; i < normalsCount; i += 3)
            {
                Point3D p0 = positions[triangles[i]];
                Point3D p1 = positions[triangles[i + 1]];
                Point3D p2 = positions[triangles[i + 2]];
                Vector3D normal = ToNormal(p0, p1, p2);
                vector3DCollection[triangles[i]] = normal;
                vector3DCollection[triangles[i + 1]] = normal;
                vector3DCollection[triangles[i + 2]] = normal;
            }
            _mg3d.Normals = new Vector3DCollection(vector3DCollection);
            _mg3d.Normals.Freeze();
        }
        #region AngleBetween
        /// <summary>
        /// Returns atan(dx / dy) in degrees for the difference v1 - v2, so the result lies within
        /// -90..90; a difference of (1, 1) gives 45, and dy = 0 with dx nonzero gives ±90.
        /// </summary>
        public double AngleBetween(Vector3D v1, Vector3D v2)
        {

            return (Math.Atan((v1.X - v2.X) / (v1.Y - v2.Y)) * 180 / Math.PI);
        }
        #endregion
        /// <summary>
        /// Both offsets added are zero, so the Plus of all four corners of both rectangles becomes
        /// p3dTop itself.
        /// </summary>
        public void trsPlus(vRectangle vrecR1, vRectangle vrecR2, Point3D p3dTop, Point3D p3dBottom)
        {
            Point3D dsP = new Point3D(0, 0, 0);
            Point3D dsD = new Point3D(0, 0, 0);

            vrecR1.P1.Plus = pls(p3dTop, dsP);
            vrecR1.P2.Plus = pls(p3dTop, dsD);
            vrecR2.P1.Plus = pls(p3dTop, dsP);
            vrecR2.P2.Plus = pls(p3dTop, dsD);
        }
        /// <summary>
        /// Component-wise sum of two points.
        /// </summary>
        private Point3D pls(Point3D p1, Point3D p2)
        {
            return new Point3D(p1.X + p2.X, p1.Y + p2.Y, p1.Z + p2.Z);
        }
        /// <summary>
        /// Difference of magnitudes, e.g. (-3, 5) gives 2.
        /// </summary>
        private double dmd(double val1, double val2)
        {
            return Math.Abs(Math.Abs(val1) - Math.Abs(val2));
        }

        /// <summary>
        /// Vector pointing from the first point to the second.
        /// </summary>
        Vector3D toV3D(Point3D p3d1, Point3D p3d2)
        {
            return new Vector3D(p3d2.X - p3d1.X, p3d2.Y - p3d1.Y, p3d2.Z - p3d1.Z);
        }
        /// <summary>
        /// True when the values differ by at most 1% of |value1|; 100 and 100.5 match, 100 and 102
        /// do not, and value1 = 0 matches only an exact 0.
        /// </summary>
        bool DEq(double value1, double value2)
        {
            if (Math.Abs(value1 - value2) <= Math.Abs(value1) * 0.01)
                return true;
            else
                return false;


        }
        #endregion
        /// <summary>
        /// For each pair of adjacent disks and each group of four corner points at one angular
        /// step, appends eight new positions (four from each disk) and two quads for the outer and
        /// inner walls, plus optional face quads. Positions are never shared between groups, which
        /// keeps the normals flat. The collections are frozen before being assigned to _mg3d, so
        /// later methods can only read them.
        /// </summary>
        public void FillPositions1()
        {
            #region positions

            // Capacity estimate: each disk except the last contributes Count * 2 positions (8 per
            // 4-point group); e.g. three disks of 124 points give 744 - 248 = 496.
            int lCapacity = 0;
            dc.ForEach(t => lCapacity += t.Count * 8 / 4);
            if (dc.LastOrDefault() != null)
                lCapacity -= dc.LastOrDefault().Count * 2;
            Point3DCollection aCollection = new Point3DCollection(lCapacity);
            lCapacity = 0;
            // At most 36 indices per group: 12 for the two walls plus 6 each for start, end, top
            // and bottom.
            dc.ForEach(t => lCapacity += t.Count * 36 / 4);
            Int32Collection aTriangles = new Int32Collection(lCapacity);



            // Runs over dc.Count - 1 pairs, so fewer than two disks yield an empty mesh.
            for (int i = 0; i < dc.Count - 1; i++)
            {
                // Steps by 4 because CreatePipe adds inner P1, inner P2, outer P1 and outer P2 per
                // angle; the next disk must hold as many points, since index k + 3 is read from it
                // too.
                for (int k = 0; k < dc[i].Count; k += 4)
                {
                    int ind0 = AddPosition(aCollection, dc[i].pCollection[k]);
                    int ind1 = AddPosition(aCollection, dc[i].pCollection[k + 1]);
                    int ind2 = AddPosition(aCollection, dc[i].pCollection[k + 2]);
                    int ind3 = AddPosition(aCollection, dc[i].pCollection[k + 3]);

                    int ind4 = AddPosition(aCollection, dc[i + 1].pCollection[k]);
                    int ind5 = AddPosition(aCollection, dc[i + 1].pCollection[k + 1]);
                    int ind6 = AddPosition(aCollection, dc[i + 1].pCollection[k + 2]);
                    int ind7 = AddPosition(aCollection, dc[i + 1].pCollection[k + 3]);

                    /*
                     ind2------ind3   _ind2______ind3
                     |             |  ||        ||
                     |             |  ||        ||
                     |             |  ||        ||
                     ind0------ind1  _ind0______ind1

                     ind6------ind7   _ind6______ind7
                     |             |  ||        ||
                     |             |  ||        ||
                     |             |  ||        ||
                     ind4------ind5  _ind4______ind5
                   */
                    var Vi1 = new int[] { ind2, ind6, ind7, ind3, ind2, ind7 };
                    // Vi1 closes the outer wall (ind2, ind3, ind6, ind7) and Vi2 the inner wall
                    // (ind0, ind1, ind4, ind5), each as two triangles whose vertex order sets the
                    // normal direction.
                    var Vi2 = new int[] { ind4, ind0, ind5, ind1, ind5, ind0 };

                    foreach (var item in Vi1)
                        aTriangles.Add(item);
                    foreach (var item in Vi2)
                        aTriangles.Add(item);

                    // Flat face across the wall at the first angular step, emitted only for an
                    // open sweep.
                    if (showStart && k == 0 && this.maxangle < 360)
                    {
                        var Vi3 = new int[] { ind0, ind4, ind2, ind2, ind4, ind6 };
                        foreach (var item in Vi3)
                            aTriangles.Add(item);
                    }
                    // Matching face on the P2 side of the last angular step.
                    if (showEnd && k == dc[i].Count - 4 && this.maxangle < 360)
                    {
                        var Vi3 = new int[] { ind7, ind5, ind3, ind3, ind5, ind1 };
                        foreach (var item in Vi3)
                            aTriangles.Add(item);
                    }

                    // Ring face on the first disk, between its inner and outer points.
                    if (showTop && i == 0)
                    {
                        var Vi3 = new int[] { ind0, ind2, ind1, ind1, ind2, ind3 };
                        foreach (var item in Vi3)
                            aTriangles.Add(item);
                    }
                    // Ring face on the last disk, emitted while stitching the final pair.
                    if (showBottom && i == dc.Count - 2)
                    {
                        var Vi3 = new int[] { ind5, ind7, ind6, ind6, ind4, ind5 };
                        foreach (var item in Vi3)
                            aTriangles.Add(item);
                    }
                }
            }
            #endregion
            aCollection.Freeze();
            aTriangles.Freeze();

            _mg3d.Positions = aCollection;
            _mg3d.TriangleIndices = aTriangles;
        }
        /// <summary>
        /// Same stitching as FillPositions1, but it gathers into lists and copies them into new
        /// collections that are not frozen, so the mesh stays editable.
        /// </summary>
        public void FillPositions2()
        {
            int lCapacity = 0;
            dc.ForEach(t => lCapacity += t.Count * 8 / 4);
            if (dc.LastOrDefault() != null)
                lCapacity -= dc.LastOrDefault().Count * 2;
            List<Point3D> aCollection = new List<Point3D>(lCapacity);
            lCapacity = 0;
            dc.ForEach(t => lCapacity += t.Count * 36 / 4);
            List<int> aTriangles = new List<int>(lCapacity);
             
            for (int i = 0; i < dc.Count - 1; i++)
            {
                for (int k = 0; k < dc[i].Count; k += 4)
                {
                    int ind0 = AddPosition(aCollection, dc[i].pCollection[k]);
                    int ind1 = AddPosition(aCollection, dc[i].pCollection[k + 1]);
                    int ind2 = AddPosition(aCollection, dc[i].pCollection[k + 2]);
                    int ind3 = AddPosition(aCollection, dc[i].pCollection[k + 3]);

                    int ind4 = AddPosition(aCollection, dc[i + 1].pCollection[k]);
                    int ind5 = AddPosition(aCollection, dc[i + 1].pCollection[k + 1]);
                    int ind6 = AddPosition(aCollection, dc[i + 1].pCollection[k + 2]);
                    int ind7 = AddPosition(aCollection, dc[i + 1].pCollection[k + 3]);

                    var Vi1 = new int[] { ind2, ind6, ind7, ind3, ind2, ind7 };
                    var Vi2 = new int[] { ind4, ind0, ind5, ind1, ind5, ind0 };

                    foreach (var item in Vi1)
                        aTriangles.Add(item);
                    foreach (var item in Vi2)
                        aTriangles.Add(item);

                    if (showStart && k == 0 && this.maxangle < 360)
                    {
                        var Vi3 = new int[] { ind0, ind4, ind2, ind2, ind4, ind6 };
                        foreach (var item in Vi3)
                            aTriangles.Add(item);
                    }
                    if (showEnd && k == dc[i].Count - 4 && this.maxangle < 360)
                    {
                        var Vi3 = new int[] { ind7, ind5, ind3, ind3, ind5, ind1 };
                        foreach (var item in Vi3)
                            aTriangles.Add(item);
                    }

                    if (showTop && i == 0)
                    {
                        var Vi3 = new int[] { ind0, ind2, ind1, ind1, ind2, ind3 };
                        foreach (var item in Vi3)
                            aTriangles.Add(item);
                    }
                    if (showBottom && i == dc.Count - 2)
                    {
                        var Vi3 = new int[] { ind5, ind7, ind6, ind6, ind4, ind5 };
                        foreach (var item in Vi3)
                            aTriangles.Add(item);
                    }
                }

            }
            _mg3d.Positions = new Point3DCollection(aCollection);
            _mg3d.TriangleIndices = new Int32Collection(aTriangles);
        }

        /// <summary>
        /// Same stitching, appended directly to the mesh's existing collections through
        /// AddPosition, so _mg3d must exist with unfrozen collections, and anything already in them
        /// is kept.
        /// </summary>
        public void FillPositions3()
        {
            for (int i = 0; i < dc.Count - 1; i++)
            {
                for (int k = 0; k < dc[i].Count; k += 4)
                {
                    int ind0 = AddPosition(dc[i].pCollection[k]);
                    int ind1 = AddPosition(dc[i].pCollection[k + 1]);
                    int ind2 = AddPosition(dc[i].pCollection[k + 2]);
                    int ind3 = AddPosition(dc[i].pCollection[k + 3]);

                    int ind4 = AddPosition(dc[i + 1].pCollection[k]);
                    int ind5 = AddPosition(dc[i + 1].pCollection[k + 1]);
                    int ind6 = AddPosition(dc[i + 1].pCollection[k + 2]);
                    int ind7 = AddPosition(dc[i + 1].pCollection[k + 3]);

                    var Vi1 = new int[] { ind2, ind6, ind7, ind3, ind2, ind7 };
                    var Vi2 = new int[] { ind4, ind0, ind5, ind1, ind5, ind0 };

                    foreach (var item in Vi1)
                        _mg3d.TriangleIndices.Add(item);
                    foreach (var item in Vi2)
                        _mg3d.TriangleIndices.Add(item);

                    if (showStart && k == 0 && this.maxangle < 360)
                    {
                        var Vi3 = new int[] { ind0, ind4, ind2, ind2, ind4, ind6 };
                        foreach (var item in Vi3)
                            _mg3d.TriangleIndices.Add(item);
                    }
                    if (showEnd && k == dc[i].Count - 4 && this.maxangle < 360)
                    {
                        var Vi3 = new int[] { ind7, ind5, ind3, ind3, ind5, ind1 };
                        foreach (var item in Vi3)
                            _mg3d.TriangleIndices.Add(item);
                    }

                    if (showTop && i == 0)
                    {
                        var Vi3 = new int[] { ind0, ind2, ind1, ind1, ind2, ind3 };
                        foreach (var item in Vi3)
                            _mg3d.TriangleIndices.Add(item);
                    }
                    if (showBottom && i == dc.Count - 2)
                    {
                        var Vi3 = new int[] { ind5, ind7, ind6, ind6, ind4, ind5 };
                        foreach (var item in Vi3)
                            _mg3d.TriangleIndices.Add(item);
                    }
                }

            }
        }
        /// <summary>
        /// Builds the disks from TracePoints and the radii and replaces _mg3d; dc is appended to,
        /// not cleared.
        /// </summary>
        public ModelVisual3D CreatePipe()
        {
            _lSegmente = 5;
            double vLi0, vLi1 = 0;
            double prevX = 0;
            double prevY = 0;
            // h = (int)(360 / atan(1/5) in degrees), because R1 cancels out for any nonzero
            // radius: 360 / 11.31 = 31.8, truncated to 31, so sh = 360 / 31 ≈ 11.61 degrees per
            // step.
            double h = (int)((360 / (Math.Atan(R1 / _lSegmente / (R1)) * 180 / (Math.PI))));
            int ti = 0;
            int ti1 = 0;
            vRectangle vrecR1, vrecR2;

            double sh = 360 / h;

            ModelVisual3D ret = new ModelVisual3D();
            _mg3d = new MeshGeometry3D();

            for (int n = 0; n < TracePoints.Count; n++)
            {
                vLi0 = TracePoints[n].Point.Y;
                // prev* is the last accepted point (ti1), which is not necessarily n - 1.
                prevX = TracePoints[ti1].Point.X;
                prevY = TracePoints[ti1].Point.Y;
                var prevZ = TracePoints[ti1].Point.Z;

                var pointX = TracePoints[n].Point.X;
                var pointY = TracePoints[n].Point.Y;
                var pointZ = TracePoints[n].Point.Z;

                ti = 0;
                // Skips a point identical to the last accepted one; for n = 0, ti1 equals n, so
                // the first point is always kept.
                if (!(((TracePoints[ti1].Point) == (TracePoints[n].Point)) && ti1 != n))
                {
                        Disk3D d3dpol0 = new Disk3D(maxangle, sh);
                        d3dpol0.CenterPoint = TracePoints[n].Point;
                        
                        double t1 = 0;
                        
                        // Sweeps t1 from 0 in steps of sh while it stays below maxangle, adding
                        // four points per step; a full circle gives about h steps.
                        while (t1 < maxangle)
                        {
                            HeightLength hl = new HeightLength(vLi0, vLi1);
                            vrecR1 = new vRectangle(R1, t1, hl, sh);
                            vrecR2 = new vRectangle(R2, t1, hl, ToFloat(sh));
                            // Anchors the rectangle corners at the current trace point.
                            trsPlus(vrecR1, vrecR2, new Point3D(pointX, pointY, pointZ), new Point3D(prevX, prevY, prevZ));

                                Point3D innerP1 = vrecR1.P1.p3D;
                                Point3D innerP2 = vrecR1.P2.p3D;
                                
                                Point3D outerP1 = vrecR2.P1.p3D;

                                Point3D outerP2 = vrecR2.P2.p3D;


                                d3dpol0.Add(innerP1);
                                d3dpol0.Add(innerP2);
                                d3dpol0.Add(outerP1);
                                d3dpol0.Add(outerP2);

                                ti++;
                            

                            t1 += sh;

                        }

                        // The accepted point becomes the reference for the next duplicate check
                        // and for the previous height.
                        dc.Add(d3dpol0);
                        vLi1 = vLi0;
                        ti1 = n;

                }
            }


            // Each disk is built flat around its centre; this loop tilts it to face the segment
            // from its predecessor, twists it to match that predecessor, and mitres it at bends.
            for (int i=1;i<dc.Count;i++)
            {
                var dp0 = dc[i - 1];
                var dp1 = dc[i];
                if (!(dp0.CenterPoint == dp1.CenterPoint))
                {
                    Point3D center0 = dp0.CenterPoint;
                    Point3D center1 = dp1.CenterPoint;
                    // The first disk has no predecessor, so it is tilted by dAngle, or by 45 when
                    // dAngle is 0.
                    if (i == 1)
                    {
                        if (dAngle == 0)
                        {
                            RotateAxis(center0, center1, dp0, 45);
                        }
                        else
                        {
                            RotateAxis(center0, center1, dp0, dAngle);
                        }
                    }
                    // An anglset of 0 keeps the computed tilt for this disk.
                    RotateAxis(center0, center1, dp1, 0);
                    // Then twists it about the segment axis so that its first point lines up with
                    // the previous disk.
                    RotateAxis(dp0, dp1);
                    if (i > 1)
                    {
                        var pC0 = dc[i - 2].CenterPoint;
                        var pC1 = dc[i - 1].CenterPoint;
                        var pC2 = dc[i - 0].CenterPoint;
                        var v0 = new Vector3D(pC0.X - pC1.X, pC0.Y - pC1.Y, pC0.Z - pC1.Z);
                        var v1 = new Vector3D(pC2.X - pC1.X, pC2.Y - pC1.Y, pC2.Z - pC1.Z);
                        var a01 = Vector3D.AngleBetween(v0, v1);
                    
                        var ca = Vector3D.CrossProduct(v0, v1);
                        ca.Normalize();
                        // Rotates the middle disk by a01 / 2 - 90 about the bend normal: a
                        // straight run (a01 = 180) gives 0 and returns early, and a right-angle
                        // bend (a01 = 90) gives -45, halving the corner.
                        RotateDisk( dc[i - 1],ca, 90+a01/2-180);
                    }
                }
            }

            // Triangles come before normals, because TrianglesNormals reads the finished
            // collections.
            FillPositions1();
            TrianglesNormals();
            // No material is set here; GetMV3D adds one.
            GeometryModel3D gm = new GeometryModel3D() { Geometry = _mg3d };
            ret.Content = gm;

            Move(ret);
            return ret;
        }

        #region some methods

        /// <summary>
        /// "+" when top is below bot in Y, "-" when it is above, "0" when level.
        /// </summary>
        private string howway(double top, double bot)
        {
            string hw = "0";
            if (top < bot)
            {
                hw = "+";
            }
            if (top > bot)
            {
                hw = "-";
            }
            return hw;
        }

        /// <summary>
        /// Finds the point of disk2 nearest to disk1's first point and measures the angle, seen
        /// from disk2's centre, between disk2's first point and that nearest point. It rotates
        /// disk2 by that angle about the centre-to-centre axis, negating it when the nearest index
        /// lies in the first half of the list. If the first point is already nearest, the angle is
        /// 0 and nothing moves.
        /// </summary>
        private void RotateAxis(Disk3D disk1,Disk3D disk2)
        {
            double dst=double.MaxValue;
            Point3D p0 = disk1.pCollection.First();
            Point3D p1 = disk2.pCollection.First();
            int nearestIndex = -1;
            for(int i=0;i< disk2.pCollection.Count;i++)
            {
                Point3D  pnew = disk2.pCollection[i];
                double ddst = toV3D(pnew, p0).Length;
                if (ddst < dst)
                {
                    dst = ddst;
                    p1 = disk2.pCollection[i];
                    nearestIndex = i;
                }
            }
            double dAngle = Vector3D.AngleBetween(toV3D(disk2.CenterPoint, disk2.pCollection.First()), toV3D(disk2.CenterPoint, p1));
            var ca = toV3D(disk1.CenterPoint, disk2.CenterPoint);
            ca.Normalize();
            int sign = 1;
            if (nearestIndex < disk2.Count / 2)
                sign = -1;

            RotateDisk(disk2, ca, dAngle*sign);
        }

        /// <summary>
        /// Tilts the disk by angle3d about a horizontal axis; v00 is the segment with Y replaced by
        /// 0.00001, its horizontal projection, so dAngle is the segment's elevation.
        /// </summary>
        private void RotateAxis(Point3D ptop, Point3D pbot, Disk3D disk, double anglset)
        {
            Vector3D Vs0 = new Vector3D(pbot.X - ptop.X, pbot.Y - ptop.Y, pbot.Z - ptop.Z);
            Vector3D v00 = new Vector3D(Vs0.X, 0.00001, Vs0.Z);

            string hw = howway(ptop.Y, pbot.Y);


            bool x = (Math.Abs(ptop.X - pbot.X) > 0.00001);
            bool y = (Math.Abs(ptop.Y - pbot.Y) > 0.00001);
            bool z = (Math.Abs(ptop.Z - pbot.Z) > 0.00001);

            Vector3D axisOfRotation = Vector3D.CrossProduct(v00, Vs0);
            axisOfRotation.Normalize();

            double angle3d = 0;
            double dAngle = Vector3D.AngleBetween(v00, Vs0);
            angle3d = dAngle;
            // For a purely vertical segment the projection is parallel to the segment and their
            // cross product is zero, so a fixed 90 degrees about Z is used instead.
            if (!x && y && !z)
            {
                dAngle = 90;

                axisOfRotation = new Vector3D(0, 0, 1);
            }
            // Examples: a level segment along X has dAngle ≈ 0 and hw "0", giving +90; a vertical
            // rising segment gives 90 - 90 = 0; a falling one gives 180.
            if (hw == "+")
            {
                angle3d = dAngle - 90;

            }
            else
            {
                angle3d = dAngle + 90;

            }

            // A requested angle replaces the computed one only when both have the same sign;
            // computed 90 with requested 45 gives 45, while a requested -45 is ignored.
            if (anglset != 0)
                if (angle3d * anglset > 0)
                    angle3d = anglset;
            RotateDisk(disk, axisOfRotation, angle3d);
            disk.AngleWN = angle3d;

        }

        /// <summary>
        /// Rotates every point about the disk's CenterPoint and writes each result back through
        /// pCollection; the centre itself is not changed, and a zero angle returns at once.
        /// </summary>
        private void RotateDisk(Disk3D d3d,Vector3D vAxis, double dAngle)
        {
            if (dAngle == 0)
                return;
            Point3D midP = d3d.CenterPoint;

            RotateTransform3D rotater = new RotateTransform3D(
                new AxisAngleRotation3D(vAxis, dAngle),
                midP.X, midP.Y, midP.Z);

            Transform3DGroup tg = new Transform3DGroup();
            tg.Children.Add(rotater);

            int pColCount = d3d.pCollection.Count;

            List<Point3D> ll = d3d.pCollection;

            for (int k = 0; k < pColCount; k++)
            {
                ll[k] = tg.Transform(ll[k]);
            }
        }

        /// <summary>
        /// Centre of the axis-aligned bounding box of the disk's points; an empty disk makes Min
        /// throw.
        /// </summary>
        private Point3D GetMiddlePoint(Disk3D d3d)
        {
            double cX = (d3d.pCollection.Min(t => t.X) + d3d.pCollection.Max(t => t.X)) / 2;
            double cY = (d3d.pCollection.Min(t => t.Y) + d3d.pCollection.Max(t => t.Y)) / 2;
            double cZ = (d3d.pCollection.Min(t => t.Z) + d3d.pCollection.Max(t => t.Z)) / 2;
            Point3D midP = new Point3D(cX, cY, cZ);
            return midP;
        }

        /// <summary>
        /// Applies, in order, a translation by VectorStart, a 180-degree rotation about VectorEnd
        /// and a 90-degree rotation about Y. Both rotations are about the origin, so they also move
        /// the translated offset; with the default fields only the two rotations have an effect.
        /// </summary>
        private void Move(ModelVisual3D vmPipe3D)
        {
            double _angle = 180;

            Transform3DGroup myTransform3DGroup = new Transform3DGroup();
            TranslateTransform3D translateTransform3D = new TranslateTransform3D(VectorStart);
            myTransform3DGroup.Children.Add(translateTransform3D);

            RotateTransform3D myRotateTransform3D = new RotateTransform3D();

            AxisAngleRotation3D myAxisAngleRotation3d = new AxisAngleRotation3D(VectorEnd, _angle);
            myRotateTransform3D.Rotation = myAxisAngleRotation3d;
            myTransform3DGroup.Children.Add(myRotateTransform3D);


            myRotateTransform3D = new RotateTransform3D();
            myAxisAngleRotation3d = new AxisAngleRotation3D(new Vector3D(0, 1, 0), 90);
            myRotateTransform3D.Rotation = myAxisAngleRotation3d;
            myTransform3DGroup.Children.Add(myRotateTransform3D);

            vmPipe3D.Transform = myTransform3DGroup;
        }

        /// <summary>
        /// Wraps the pipe's existing mesh in a new visual with the same Move transform and a
        /// diffuse material from BrushFill; the mesh is shared, not rebuilt.
        /// </summary>
        public static ModelVisual3D GetMV3D(Pipe3D aPipe)
        {
            ModelVisual3D ret = new ModelVisual3D();
            ret.Content = new GeometryModel3D() { Geometry = aPipe._mg3d };
            aPipe.Move(ret);
            ((GeometryModel3D)ret.Content).Material = 
                new DiffuseMaterial() { Brush = aPipe.BrushFill };
            return ret;
        }

        /// <summary>
        /// Computes (p1 - p0) × (p2 - p1), whose direction follows the right-hand rule for the
        /// vertex order and whose length is twice the triangle's area.
        /// </summary>
        private Vector3D ToNormal(Point3D p0, Point3D p1, Point3D p2)
        {
            Vector3D v0 = new Vector3D(p1.X - p0.X, p1.Y - p0.Y, p1.Z - p0.Z);
            Vector3D v1 = new Vector3D(p2.X - p1.X, p2.Y - p1.Y, p2.Z - p1.Z);

            Vector3D norm = Vector3D.CrossProduct(v0, v1);
            return norm;
        }
        #endregion
    }


}
