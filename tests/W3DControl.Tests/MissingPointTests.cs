/*
 * Checks CalcMissingPoint against a reference trace built from the same stations. A depth between
 * stations, at a station, or below the last station should get angles and a coordinate that fit
 * the arc, the station, or a straight run.
 */
using System;
using Xunit;

namespace W3DControl.Tests
{
    /// <summary>
    /// CalcMissingPoint reports its coordinates through the static Trp, so these tests stay in one
    /// class and do not run side by side.
    /// </summary>
    public class MissingPointTests
    {
        const double Degree = Math.PI / 180;
        readonly SurveyList list = new SurveyList();
        readonly Trace trace;

        /// <summary>
        /// Stations at depths 0, 100, 200 and 300 have inclinations of 0, 30, 60 and 90 degrees and
        /// a fixed azimuth of 0.5.
        /// </summary>
        public MissingPointTests()
        {
            for (int i = 0; i < 4; i++)
                list.Add(new Survey(i * 100, i * 30 * Degree, 0.5));
            trace = new InclinometryCalculator().CalcInclinometry(list, TracePoint.Empty, 0, 300);
        }

        [Fact]
        public void PointBetweenStationsGetsTheArcDirection()
        {
            var missing = new Survey(150);
            InclinometryCalculator.CalcMissingPoint(list, missing, new InclinometryCalculator());
            // Depth 150 lies halfway between the 30 and 60 degree stations, so the angle is
            // checked to within a degree of 45.
            Assert.InRange(missing.Angle, 44 * Degree, 46 * Degree);
            Assert.Equal(0.5, missing.Azimuth, 9);
            TracePoint at = InclinometryCalculator.Trp;
            Assert.InRange(at.Depth, trace[1].Depth, trace[2].Depth);
            Assert.InRange(at.North, trace[1].North, trace[2].North);
        }

        [Fact]
        public void PointAtStationGetsTheStation()
        {
            var missing = new Survey(200);
            InclinometryCalculator.CalcMissingPoint(list, missing, new InclinometryCalculator());
            Assert.Equal(60 * Degree, missing.Angle);
            Assert.Equal(0.5, missing.Azimuth);
            Assert.Equal(trace[2].Depth, InclinometryCalculator.Trp.Depth);
        }

        [Fact]
        public void PointBelowLastStationRunsStraightOn()
        {
            var missing = new Survey(400);
            InclinometryCalculator.CalcMissingPoint(list, missing, new InclinometryCalculator());
            // The last station is level at 90 degrees, so depth stays at trace[3] while 100 units
            // of horizontal run add 100·cos(0.5) to North.
            Assert.Equal(90 * Degree, missing.Angle);
            Assert.Equal(0.5, missing.Azimuth);
            Assert.Equal(trace[3].Depth, InclinometryCalculator.Trp.Depth, 9);
            Assert.Equal(trace[3].North + 100 * Math.Cos(0.5), InclinometryCalculator.Trp.North, 9);
        }
    }
}
