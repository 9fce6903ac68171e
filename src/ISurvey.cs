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
    /// Ориентации надписей. YOZ stands in the Y–Z plane facing +X (depth labels of the grid);
    /// ZOX lies flat in the Z–X plane facing up (names of lithology layers).
    /// </summary>
    public class Orient
    {
        public readonly Orient3D YOZ = new Orient3D { Horizont = new Vector3D(0, 0, -1), Vertical = new Vector3D(0, 1, 0) };
        public readonly Orient3D ZOX = new Orient3D { Horizont = new Vector3D(0, 0, -1), Vertical = new Vector3D(-1, 0, 0) };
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
