using System;
using CalcLibrary;
using System.Windows.Media.Media3D;


namespace W3DControl
{
    /// <summary>
    /// A default MinMax starts with every bound at zero, not at an empty range.
    /// </summary>
    public struct MinMax
    {
        public double xmin, xmax;
        public double zmin, zmax;
        public double ymin, ymax;
    }

    public struct Orient3D
    {
        public Vector3D Horizont, Vertical;
    }

    /// <summary>
    /// Depth has no setter, so a station's depth stays fixed while Angle and Azimuth can change.
    /// </summary>
    public interface ISurvey
    {
        double Depth { get; }
        double Angle { get; set; }
        double Azimuth { get; set; }
    }

    public interface ISurveyList
    {
        int Count { get; }
        ISurvey Item(int Index);
        double Top {get;}
    }

    public interface ITracePoint
    {
        double East { get; set; }
        double Depth { get; set; }
        double North { get; set; }

        /// <summary>
        /// Accepts any ITracePoint implementation.
        /// </summary>
        void Add(ITracePoint aPoint);
        ITracePoint Clone();
    }


}
