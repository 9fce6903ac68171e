/*
 * Checks the inclinometry calculator on small survey lists whose geometry has closed-form answers.
 * It covers arcs between stations, extending or cutting the trace at the bottom depth, angle
 * interpolation, trace segment angles and the top depth of a list.
 */
using System;
using Xunit;

namespace W3DControl.Tests
{
    public class InclinometryTests
    {
        static SurveyList List(params Survey[] stations)
        {
            var list = new SurveyList();
            foreach (Survey station in stations)
                list.Add(station);
            return list;
        }

        static Trace Calc(SurveyList list, double bottom)
        {
            // Every trace starts from TracePoint.Empty with 0, so only the stations and the bottom
            // depth vary.
            return new InclinometryCalculator().CalcInclinometry(list, TracePoint.Empty, 0, bottom);
        }

        [Fact]
        public void QuarterCircleEndsAtEqualOffsetAndDepth()
        {
            // Inclination turns from 0 to π/2 over 100 units, a quarter circle of radius 100/(π/2)
            // = 200/π, so the end lies 200/π ahead and 200/π down.
            Trace north = Calc(List(new Survey(0, 0, 0), new Survey(100, Math.PI / 2, 0)), 100);
            Assert.Equal(2, north.Count);
            Assert.Equal(200 / Math.PI, north[1].North, 9);
            Assert.Equal(200 / Math.PI, north[1].Depth, 9);
            Assert.Equal(0, north[1].East, 9);

            Trace east = Calc(List(new Survey(0, 0, Math.PI / 2), new Survey(100, Math.PI / 2, Math.PI / 2)), 100);
            Assert.Equal(200 / Math.PI, east[1].East, 9);
            Assert.Equal(0, east[1].North, 9);
        }

        [Fact]
        public void BottomBelowLastStationExtendsStraight()
        {
            // The bottom lies 50 below a level last station, so a third point moves 50 further
            // north at unchanged depth.
            Trace trace = Calc(List(new Survey(0, 0, 0), new Survey(100, Math.PI / 2, 0)), 150);
            Assert.Equal(3, trace.Count);
            Assert.Equal(200 / Math.PI + 50, trace[2].North, 9);
            Assert.Equal(200 / Math.PI, trace[2].Depth, 9);
        }

        [Fact]
        public void StationBelowBottomIsCutAtBottom()
        {
            Trace trace = Calc(List(new Survey(0), new Survey(100), new Survey(200)), 150);
            Assert.Equal(3, trace.Count);
            Assert.Equal(150, trace[2].Depth, 9);
        }

        [Fact]
        public void IntermediatePointIsInterpolatedAndKeepsLastAnglesBelow()
        {
            SurveyList list = List(new Survey(100, 0.1, 0.1), new Survey(200, 0.3, 0.3));
            var between = new Survey(150);
            // 150 is halfway between 100 and 200, so both angles land halfway between 0.1 and 0.3.
            InclinometryCalculator.CalcIntermediatePoint(list, between);
            Assert.Equal(0.2, between.Angle, 9);
            Assert.Equal(0.2, between.Azimuth, 9);

            var below = new Survey(250);
            InclinometryCalculator.CalcIntermediatePoint(list, below);
            Assert.Equal(0.3, below.Angle);
            Assert.Equal(0.3, below.Azimuth);
        }

        [Fact]
        public void TraceAngleOfVerticalAndLevelSegments()
        {
            var trace = new Trace { new TracePoint(0, 0, 0), new TracePoint(0, 10, 0), new TracePoint(10, 10, 0) };
            Assert.Equal(0, trace.Angle(0));
            Assert.Equal(Math.PI / 2, trace.Angle(1), 9);
        }

        [Fact]
        public void TopIsShallowestStation()
        {
            // Stations are added out of order, so Top must be the smallest depth, not the first.
            ISurveyList list = List(new Survey(200), new Survey(0), new Survey(100));
            Assert.Equal(0, list.Top);
        }
    }
}
