using System;

namespace W3DControl
{
    /// <summary>
    /// A value type: copying it or boxing it as ITracePoint makes an independent copy, so setting a
    /// property on one copy does not change the others.
    /// </summary>
    public struct TracePoint : ITracePoint
    {
        /// <summary>
        /// Смещение в горизонтальной плоскости системы координат:Z-вниз, Y-вправо
        /// </summary>
        private double fEast;
        /// <summary>
        /// Глубина в системе координат:Z-вниз, Y-вправо
        /// </summary>
        private double fDepth;
        /// <summary>
        /// Смещение в горизонтальной плоскости системы координат:Z-вниз, Y-вправо
        /// </summary>
        private double fNorth;

        /// <param name="aEast">Смещение в горизонтальной плоскости системы координат:Z-вниз, Y-вправо</param>
        /// <param name="aDepth">Глубина в системе координат:Z-вниз, Y-вправо</param>
        /// <param name="aNorth">Смещение в горизонтальной плоскости системы координат:Z-вниз, Y-вправо</param>
        public TracePoint(double aEast, double aDepth, double aNorth)
        {
            fEast = aEast;
            fDepth = aDepth;
            fNorth = aNorth;
        }
        /// <summary>
        /// Пустая точка траектории без координат.
        /// </summary>
        public static TracePoint Empty
        {
            get
            {
                return new TracePoint(0, 0, 0);
            }
        }
        /// <summary>
        /// Uniform Catmull-Rom segment from p2 to p3. A factor of 0 returns p2 and 1 returns p3;
        /// for p1..p4 = 0, 0, 10, 10 and factor 0.5 the result is 5.
        /// </summary>
        private static double CatmullRomEquation
            (double p1, double p2, double p3, double p4, double weightingFactor)
        {
            return 0.5 * (2 * p2
                          +
                          (-p1 + p3) * weightingFactor
                      +
                      (2 * p1 - 5 * p2 + 4 * p3 - p4) * weightingFactor * weightingFactor
                      +
                      (-p1 + 3 * p2 - 3 * p3 + p4) * weightingFactor * weightingFactor * weightingFactor);

        }
        /// <summary>
        /// Each axis is interpolated independently with the same factor. The curve passes through
        /// pos2 and pos3, and pos1 and pos4 only shape its tangents.
        /// </summary>
        public static TracePoint CatmullRomInterpolation(ITracePoint pos1, ITracePoint pos2, ITracePoint pos3, ITracePoint pos4, double weightingFactor)
        {
            TracePoint pos = Empty;
            pos.East = CatmullRomEquation(pos1.East, pos2.East, pos3.East, pos4.East, weightingFactor);
            pos.North = CatmullRomEquation(pos1.North, pos2.North, pos3.North, pos4.North, weightingFactor);
            pos.Depth = CatmullRomEquation(pos1.Depth, pos2.Depth, pos3.Depth, pos4.Depth, weightingFactor);
            return pos;
        }
        /// <summary>
        /// Строковое представление координаты.
        /// </summary>
        public override string ToString()
        {
            return String.Format("D:{0:F2} E:{1:F2} N:{2:F2}", fDepth, fEast, fNorth);
        }
        /// <summary>
        /// Смещение в горизонтальной плоскости системы координат:Z-вниз, Y-вправо.
        /// </summary>
        public double East
        {
            get { return fEast; }
            set { fEast = value; }
        }
        /// <summary>
        /// Глубина в системе координат:Z-вниз, Y-вправо.
        /// </summary>
        public double Depth
        {
            get { return fDepth; }
            set { fDepth = value; }
        }
        /// <summary>
        /// Смещение в горизонтальной плоскости системы координат:Z-вниз, Y-вправо.
        /// </summary>
        public double North
        {
            get { return fNorth; }
            set { fNorth = value; }
        }
        /// <summary>
        /// Добавить координаты другой точки.
        /// </summary>
        public void Add(ITracePoint aPoint)
        {
            // Mutates this instance. Through an ITracePoint that boxes this struct, the boxed copy
            // changes, not the original variable.
            East += aPoint.East;
            Depth += aPoint.Depth;
            North += aPoint.North;
        }
        /// <summary>
        /// Сумма двух точек.
        /// </summary>
        public static TracePoint operator +(TracePoint aPoint, TracePoint bPoint)
        {
            return new TracePoint(bPoint.East + aPoint.East, bPoint.Depth + aPoint.Depth, bPoint.North + aPoint.North);
        }
        /// <summary>
        /// Точка траектории
        /// </summary>
        public ITracePoint Clone()
        {
            // Returns a boxed copy, so later changes to this point do not reach the copy.
            return new TracePoint(East, Depth, North);
        }
    }
}
