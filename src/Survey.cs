using System;

namespace W3DControl
{
    /// <summary>
    /// Holds one inclinometry station. Depth can be set only through a constructor or Read, while
    /// Angle and Azimuth can be overwritten by interpolation. Stations compare by depth.
    /// </summary>
    public class Survey : ISurvey, IComparable<Survey>
    {
        /// <summary>
        /// Фактическая глубина
        /// </summary>
        double depth;
        /// <summary>
        /// Угол к вертикали
        /// </summary>
        double angle;
        /// <summary>
        /// Угол к северу
        /// </summary>
        double azimuth;

        #region Конструкторы
        public Survey() { }
        public Survey(double aDepth)
        {
            depth = aDepth;
        }
        public Survey(double aDepth, double aAngle, double aAzimuth)
        {
            depth = aDepth;
            angle = aAngle;
            azimuth = aAzimuth;
        }
        #endregion Конструкторы
        /// <summary>
        /// Copies all three values, including the depth that otherwise has no setter.
        /// </summary>
        public void Read(ISurvey aSurvey)
        {
            depth = aSurvey.Depth;
            angle = aSurvey.Angle;
            azimuth = aSurvey.Azimuth;
        }
        #region Свойства
        /// <summary>
        /// Измеренная глубина
        /// </summary>
        public double Depth { get { return depth; } }
        /// <summary>
        /// Угол к вертикали в радианах
        /// </summary>
        public double Angle { get { return angle; } set { angle = value; } }
        /// <summary>
        /// Угол к северу в радианах
        /// </summary>
        public double Azimuth { get { return azimuth; } set { azimuth = value; } }
        #endregion Свойства
        /// <summary>
        /// Сравнение замеров по глубине
        /// </summary>
        public int CompareTo(Survey other)
        {
            return depth.CompareTo(other.depth);
        }
    }
}
