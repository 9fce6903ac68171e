namespace W3DControl
{
    using System;
    using System.Windows;
    using System.Windows.Media.Media3D;
    using System.Collections.Generic;
    using System.Linq;

    using Util.Bit3d;

    /// <summary>
    /// Представление скважины.
    /// Список труб и долот в координатах 3D.
    /// </summary>
    public class Well3D
    {
        /// <summary>
        /// Имя скважины
        /// </summary>
        public string Name = "No Name";
        /// <summary>
        /// Локальный регион отладки
        /// </summary>
        public string LocationWell = "No Location";
        /// <summary>
        /// Описание
        /// </summary>
        public string TypeWell = "No Type Well";

        double _maxdepth;


        /// <summary>
        /// Список труб
        /// </summary>
        public List<Pipe3D> listP3D = new List<Pipe3D>();
        /// <summary>
        /// Список долот
        /// </summary>
        public List<Bit3D> listB3D = new List<Bit3D>();

        /// <summary>
        /// Пустая скважина
        /// </summary>
       public Well3D()
        {

        }
        /// <summary>
        /// Добавить трубу
        /// </summary>
        /// <param name="p3d"></param>
        public void Add(Pipe3D p3d)
        {
            listP3D.Add(p3d);
        }
        /// <summary>
        /// Добавить долото
        /// </summary>
        /// <param name="b3d"></param>
        public void Add(Bit3D b3d)
        {
            // Bits are unique by Equals. Pipes are added without any check, so duplicates are
            // allowed there.
            if (!listB3D.Contains(b3d))
                listB3D.Add(b3d);
        }
        /// <summary>
        /// Максимальный размер 3d фигуры скважины 
        /// (диаметр максимальной трубы по внутреннему диаметру + 2*Толщина стенки максимальной трубы)
        /// </summary>
        public double MaxDiameter
        {
            get
            {
                if (listP3D.Count == 0) return 0.0;

                // The two maxima may come from different pipes. For example, an inner diameter of
                // 0.2 from one pipe and a wall thickness of 0.01 from another gives 0.22.
                return listP3D.Max(t => t.inDiameter) + listP3D.Max(t => t.Thickness) * 2.0;
            }
        }

        /// <summary>
        /// Глубина скважины
        /// </summary>
        public double MaxDepth
        {
            get { return _maxdepth; }
            set { _maxdepth = value; }
        }

        /// <summary>
        /// Получить новую точку расположения долота по значению глубины.
        /// </summary>
        /// <param name="dH">Глубина</param>
        /// <returns>Координаты точки </returns>
        PointC3D GetCenter(double dH)
        {
            // Returns from the first pipe whose trace has points both at or below and at or above
            // dH. Later pipes are only used when the earlier ones do not bracket the depth.
            foreach(Pipe3D p3d in listP3D)
            {
                //Ищем первую вверх
                IEnumerable<PointC3D> li1 = from x in p3d.TracePoints
                                            where
                                            x.Point.Y <= dH
                                            select x;

                if(li1.ToList().Count>0)
                {
                    // The nearest trace point at or above dH in Y is one end of the bracketing
                    // segment.
                    Point3D pAbove = (from x in li1 
                        orderby x.Point.Y descending
                        select x).First().Point;

                    IEnumerable<PointC3D> li2 = from x in p3d.TracePoints
                                                where
                                                x.Point.Y >= dH
                                                select x;

                    if(li2.ToList().Count>0)
                    {
                        // The nearest point at or below dH in Y is the other end. If dH hits a
                        // point exactly, both ends are the same point, and the zero deltas below
                        // produce NaN offsets, which NanTo turns into 0.
                        Point3D pBelow = (from x in li2
                            orderby x.Point.Y
                            select x).First().Point;

                        double deltaX = pBelow.X - pAbove.X;
                        double deltaZ = pBelow.Z - pAbove.Z;
                        double deltaY = pBelow.Y - pAbove.Y;

                        // These are the slopes of the segment in degrees against the X and Z axes.
                        // A zero X or Z change gives Atan(±∞), which is ±90.
                        double Ax = Math.Atan(deltaY / deltaX) * 180.0 / Math.PI;
                        double Az = Math.Atan(deltaY / deltaZ) * 180.0 / Math.PI;

                        double dQ = dH - pAbove.Y;

                        // Dividing by the tangent gives the horizontal offset in proportion to how
                        // far down the segment dH lies. For example, with dQ = 5 and a 45-degree
                        // slope, dxp = 5.
                        double dxp = NanTo(dQ / Math.Tan(Ax/ 180.0 *Math.PI));
                        double dzp = NanTo(dQ / Math.Tan(Az / 180.0 * Math.PI));

                        double dX = pAbove.X + dxp;
                        double dZ = pAbove.Z + dzp;

                        // X and Z are swapped and negated to match the scene axes.
                        return new PointC3D(new Point3D(-dZ, dH, -dX), Ax, Az);
                    }
                }

            }

           // When no pipe brackets dH, the origin is returned with zero angles instead of null.
           return new PointC3D(new Point3D(0, 0, 0), 0, 0);
        }

        // возможны значения NaN от напряжения Акселерометра и Магнитометра
        double NanTo(double value)
        {
            // Only NaN is matched, so infinities pass through unchanged.
            if (double.IsNaN(value))
                return 0.0;

            return value;
        }

        /// <summary>
        /// Центральные координаты для долота в заданных 3D координатах
        /// </summary>
        /// <param name="dH">Глубина</param>
        /// <param name="IndexPipe">Индекс трубы</param>
        /// <returns>Возвращает 3d координаты центра</returns>
        public PointC3D CenterPoint(double dH, int IndexPipe)
        {


            if(listP3D.Count>0)
            {
                // IndexPipe is not range-checked here. An index outside listP3D throws.
                Pipe3D p3d = listP3D[IndexPipe];
                //Ищем первую вверх
                IEnumerable<PointC3D> li1 = from x in p3d.TracePoints
                                            where
                                            x.Point.Y <= dH
                                            select x;

                if (li1.ToList().Count > 0)
                {
                    Point3D pAbove = (from x in li1
                                     orderby x.Point.Y descending
                                     select x).First().Point;

                    IEnumerable<PointC3D> li2 = from x in p3d.TracePoints
                                                where
                                                x.Point.Y >= dH
                                                select x;

                    if (li2.ToList().Count > 0)
                    {
                        Point3D pBelow = (from x in li2
                                       orderby x.Point.Y
                                       select x).First().Point;

                        double deltaX = pBelow.X - pAbove.X;
                        double deltaZ = pBelow.Z - pAbove.Z;
                        double deltaY = pBelow.Y - pAbove.Y;

                        double Ax = Math.Atan(deltaY / deltaX) * 180.0 / Math.PI;
                        double Az = Math.Atan(deltaY / deltaZ) * 180.0 / Math.PI;

                        double dQ = dH - pAbove.Y;

                        double dxp = NanTo(dQ / Math.Tan(Ax / 180.0 * Math.PI));
                        double dzp = NanTo(dQ / Math.Tan(Az / 180.0 * Math.PI));

                        double dX = pAbove.X + dxp;
                        double dZ = pAbove.Z + dzp;


                        // Here a NaN coordinate of the trace itself becomes 0.
                        dX = NanTo(dX);
                        dZ = NanTo(dZ);


                        return new PointC3D(new Point3D(-dZ, dH, -dX), Ax, Az);
                    }
                }

            }

            return new PointC3D(new Point3D(0, 0, 0), 0, 0);
        }
        public PointC3D SolveP3d(double depth, double angle)
        {
          // Depth 0 or any negative depth gives null. Callers treat null as "no placement".
          if (depth <= 0d)
                return null;

            return GetCenter(depth);
        }

        /// <summary>
        /// Получить список труб до заданной глубины
        /// </summary>
        /// <param name="dH">Завершающая глубина</param>
        /// <returns></returns>
        public List<Pipe2D> GetPipes(double dH)
        {
            List<Pipe2D> li2d = new List<Pipe2D>();

            foreach(Pipe3D p3d in listP3D)
            {
                // Trace Y are positive depths, and the callers pass the negated marker depth as
                // dH, so a pipe is listed once its deepest trace point lies below the marker. A
                // pipe with no trace points throws in Max.
                if(p3d.TracePoints.Max(t => t.Point.Y) * -1.0 < dH)
                {
                    li2d.Add(new Pipe2D(p3d.DLength.ToString(), p3d.inDiameter, p3d.Thickness, p3d.DefColor));
                }
            }


            return li2d;
        }
    }
}
