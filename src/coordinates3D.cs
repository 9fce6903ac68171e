/*
 * Small value types for the 3D well scene: survey angles, top-bottom depth pairs, points on a
 * circle, pipe descriptions and flags for which sides are visible. Most of them only store what
 * their constructors receive. vRectangle is the main exception: it reads the depths from a
 * HeightLength and computes four corner points of a ring segment, which it stores in Point3DD
 * holders. Point3DD can also shift its point by an offset and by angles.
 */
using System;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Collections.Generic;


namespace W3DControl
{

    #region WellSurvey
    /// <summary>
    /// Заинклинометрия до определенной глубины c шагом 10 метрвов
    /// каждый шаг 10 метров состоит из двух углов - вертикального и азимута
    /// </summary>
    public class WellSurvey
    {
        private double _angleX;
        private double _angleZ;
        public double AngleX { get { return _angleX; } set { _angleX = value; } }
        public double AngleZ { get { return _angleZ; } set { _angleZ = value; } }
        /// <summary>
        /// A1 goes to AngleX and A2 to AngleZ as given, with no range check and no unit conversion.
        /// </summary>
        public WellSurvey(double A1,double A2)
        {
            AngleX = A1;
            AngleZ = A2;
        }
    }
    #endregion
    #region HeightLength
    /// <summary>
    /// Серединна сетка Z и длина
    /// </summary>
    public class HeightLength
    {
        private double _top;
        private double _bottom;
        /// <summary>
        /// No order is enforced between top and bottom. vRectangle copies both values when it is
        /// built, so later changes here do not reach it.
        /// </summary>
        public HeightLength(double top, double bottom)
        {
            _top = top;
            _bottom = bottom;
        }

        // _top
        public double topH
        {
            get
            {
                return _top;
            }
            set
            {
                _top = value;
            }
        }

        //_bottom
        public double bottomH
        {
            get
            {
                return _bottom;
            }
            set
            {
                _bottom = value;
            }
        }
    }
    #endregion

    #region Disk3D
    /// <summary>
    /// Точки образующие круг 
    /// </summary>
    public class Disk3D
    {
        /// <summary>
        /// Углы окружности
        /// </summary>
        public double AngleA1 = 0;  //90 углы окружности
        public double AngleA2 = 0; // 180
        public double AngleWN = 0; // шаг окружности 360/pCollection.Count

        /// <summary>
        /// Центр окружности
        /// </summary>
        public Point3D CenterPoint = new Point3D(0, 0, 0);

        /// <summary>
        /// Точки окружности - нижняя  и верхняя часть
        /// </summary>
        public List<Point3D> pCollection =new List<Point3D>();
        public Disk3D() { }
        public Disk3D(double aMaxAngle, double aAngleStep )
        {
            int sz = 0;
            if (aAngleStep>0)
            {
                // Only sets the list's starting capacity; Count stays 0 until Add is called. With
                // aMaxAngle = 360 and step 10, the capacity is (36 + 2) * 4 = 152. A step of zero
                // or less gives 0.
                sz = Convert.ToInt32(Math.Floor(((aMaxAngle/aAngleStep)+2))) * 4;
            }

            pCollection = new List<Point3D>(sz);
        }
        public void Add(Point3D p3d) { pCollection.Add(p3d); }
        public int Count { get { return pCollection.Count; } }

        /// <summary>
        /// index must be below Count, or the List indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public void SetPoint(Point3D setpoint, int index)
        {
            pCollection[index] = setpoint;
        }
        /// <summary>
        /// Растояние от центра до точки p3d
        /// </summary>
        /// <param name="p3d"></param>
        /// <returns></returns>
        public double CLVector(Point3D p3d)
        {
            // Straight-line distance from CenterPoint. A point (3,4,0) with the centre at the
            // origin gives 5.
            return new Vector3D (
                p3d.X-CenterPoint.X,
                p3d.Y-CenterPoint.Y,
                p3d.Z-CenterPoint.Z
                ).Length;
        }
    }
    #endregion

    #region Point3DD
    public class Point3DD
    {
        Point3D _point;
        public Point3DD() { }
        public Point3DD(Point3D p3d) { _point = p3d; }
        public Point3DD(double X, double Y, double Z) { _point = new Point3D(X, Y, Z); }

        /// <summary>
        /// Если что то добавили к точке
        /// </summary>
        public Point3D Plus
        {
            get
            {
                return _point;
            }
            // Assigning adds value's X and Z to the stored point; Y stays as it was. Starting from
            // (1,2,3), assigning (10,20,30) gives (11,2,33).
            set
            {                
                _point.X += value.X;
                _point.Z += value.Z;
            }
        }
        
        double Sin(float ang) { return Math.Sin(ang * Math.PI / 180); }
        double Cos(float ang) { return Math.Cos(ang * Math.PI / 180); }

        /// <summary>
        /// NaN angles count as 0. The point is first shifted by p3d in X and Z. Then X and Y are
        /// each moved by their distance to p3d plus radius, scaled by the cosine of angle. Starting
        /// at the origin with p3d = (10,5,0), angle 0 and radius 1, the result is (9,-6,0).
        /// </summary>
        public void PlusAngle(Point3D p3d, double angle, double azimuth, double radius)
        {
            // если один из углов неопределено , то считаем его равным 0
            if (double.IsNaN(angle))
            {
                angle = 0;
            }
            if (double.IsNaN(azimuth))
            {
                azimuth = 0;
            }
            Plus = p3d;
            Point3D p3D = new Point3D(p3d.X + radius, p3d.Y + radius, p3d.Z + radius);
            double X = (_point.X - p3D.X) * Math.Sin((90 - angle) * Math.PI / 180);
            double Y = (_point.Y - p3D.Y) * Math.Cos((angle) * Math.PI / 180);
            _point.Y += Y;
            _point.X += X;
        }
        public Point3D p3D { get { return _point; } set { _point = value; } }
    }

    #endregion

    #region vRectangle
    /// <summary>
    /// прямоугольник верхняя и нижняя часть описанного круга
    /// </summary>
    public class vRectangle
    {
        public double _radius = 0;
        public double _angle = 0;
        public double _top = 0;
        public double _bottom = 0;
        public double _astep = 0;

        public Point3DD P1 = new Point3DD();
        public Point3DD P2 = new Point3DD();
        public Point3DD P3 = new Point3DD();
        public Point3DD P4 = new Point3DD();

        public vRectangle()
        {

        }
        /// <summary>
        /// HLength must not be null. The corner points are computed at once from the given values.
        /// </summary>
        public vRectangle(double Radius, double Angle, HeightLength HLength, double astep)
        {
            _radius = Radius;
            _angle = Angle;
            _top = HLength.topH;
            _bottom = HLength.bottomH;
            _astep = astep;
            ReSolvePoints();
        }
        /// <summary>
        /// These divide by 90, and ReSolvePoints halves each angle before passing it, so the two
        /// cancel out and _angle acts as plain degrees.
        /// </summary>
        double Sin(double ang) { return Math.Sin(ang * Math.PI / 90); }
        double Cos(double ang) { return Math.Cos(ang * Math.PI / 90); }
        public void ReSolvePoints()
        {
            // The points lie on a circle in the X-Z plane, between _angle and _angle + _astep.
            // With radius 10, _angle 90 and _astep 30, P1 is (0, top, 10) and P2 is about (-5,
            // top, 8.66).
            double x1 = (Cos(_angle / 2) * _radius);
            double y1 = (Sin(_angle / 2) * _radius);
            double x2 = (Cos((_angle + _astep) / 2) * _radius);
            double y2 = (Sin((_angle + _astep) / 2) * _radius);


            P1.p3D = new Point3D(x1, _top , y1);
            P2.p3D = new Point3D(x2, _top, y2);
            // P3 and P4 are the same two points at height _bottom.
            P3.p3D = new Point3D(x1, _bottom, y1);
            P4.p3D = new Point3D(x2, _bottom, y2);
            
        }

        /// <summary>
        /// Recomputes the corners from the current fields on every read, then returns them in the
        /// order P1, P2, P3, P4.
        /// </summary>
        public List<Point3D> Points
        {
           get
            {
                List<Point3D> pp = new List<Point3D>();
                ReSolvePoints();
                pp.Add(P1.p3D);
                pp.Add(P2.p3D);
                pp.Add(P3.p3D);
                pp.Add(P4.p3D);
                return pp;
            }
        }


    }

    #endregion

    #region PointC3D
    public class PointC3D
    {
        private Point3D _PointXYZ;
        private double _Angle;  // vertical
        private double _AngleAzimuth; // azimuth

        public PointC3D() { }
        public PointC3D(Point3D p3d, double angleverticale, double angleazimuth)
        {
            _PointXYZ = p3d;
            _Angle = angleverticale;
            _AngleAzimuth = angleazimuth;
        }

        public double Angle { get { return _Angle; } set { _Angle = value; } }
        public double AngleAzimuth { get { return _AngleAzimuth; } set { _AngleAzimuth = value; } }
        /// <summary>
        /// True only when all three coordinates are exactly 0, which is also the state after the
        /// parameterless constructor.
        /// </summary>
        public bool NullPoint {
            get
            {
                if (_PointXYZ.X==0 && _PointXYZ.Y==0 && _PointXYZ.Z==0)
                {
                    return true;
                }
                return false;
            }
        }
        public Point3D Point { get { return _PointXYZ; } set { _PointXYZ = value; } }
    }
    #endregion

    #region Pipe2D
    /// <summary>
    /// Класс труб
    /// </summary>
    public class Pipe2D
    {
        private double _tkn;
        private double _dmtr;
        private string _Name = "NoNameTypePipe";
        private System.Windows.Media.Color _color = System.Windows.Media.Colors.Green;

        public Pipe2D() { }
        /// <summary>
        /// The values are set through the properties; the colour can only be set here, because
        /// clrColor has no setter.
        /// </summary>
        public Pipe2D(string Name, double Diameter, double Thickness, System.Windows.Media.Color ColorSet)
        {
            // name
            sTypePipe = Name;
            // dia
            dDiameter = Diameter;
            // thk
            dThickness = Thickness;
            _color = ColorSet;
        }

        public System.Windows.Media.Color clrColor { get { return _color; } }
        // Type
        public string sTypePipe { get { return _Name; } set { _Name = value; } }
        // Diameter mm
        public double dDiameter { get { return _dmtr; } set { _dmtr = value; } }
        // Thickness mm
        public double dThickness { get { return _tkn; } set { _tkn = value; } }
    }
    #endregion

    // top bottom length
    #region LengthTB

    public class LengthTB
    {
        double _top;
        double _bottom;
        public LengthTB(double dTop, double dBottom) { _top = dTop; _bottom = dBottom; }
        public double Top { get { return _top; } set { _top = value; } } // высота
        public double Bottom { get { return _bottom; } set { _bottom = value; } } // низ
        /// <summary>
        /// Negative when Bottom is above Top. Top 100 and Bottom 250 give 150.
        /// </summary>
        public double Length { get { return _bottom - _top; } } // длина
    }
    #endregion

    // видимость сторон trubes
    #region ViewSides
    public class ViewSides
    {
        /// <summary>
        /// All four sides are visible unless the constructor says otherwise. Its arguments come in
        /// the order top, bottom, start, end.
        /// </summary>
        public bool b_top = true;
        public bool b_bottom = true;
        public bool b_start = true;
        public bool b_end = true;
        public ViewSides() { }
        public ViewSides(bool btop, bool bbot, bool bstart, bool bend)
        {
            b_top = btop;
            b_bottom = bbot;
            b_start = bstart;
            b_end = bend;
        }
    }
    #endregion
}
