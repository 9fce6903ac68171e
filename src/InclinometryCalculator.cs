/*
 * Computes well trajectory positions from inclinometry stations and recovers station angles at
 * arbitrary depths. CalcInclinometry walks pairs of stations, takes each interval's displacement
 * from CalcPointInternal and sums the displacements into a Trace. CalcMissingPoint builds that
 * trace and fits a Catmull-Rom curve through neighbouring positions. ReverseCalcInclinometry then
 * turns the interpolated position back into angles. CalcIntermediatePoint instead interpolates
 * angles linearly by depth. The loops read stations as ordered by increasing depth.
 */
using System;
using System.Linq;

namespace W3DControl
{
	/// <summary>
	/// Класс для расчета по интерпретации инклинометрии.
	/// </summary>
	public class InclinometryCalculator
	{
		/// <summary>
		/// Position found by the latest CalcMissingPoint call; being static, it is one slot shared
		/// by all callers and overwritten each time.
		/// </summary>
		public static TracePoint Trp;
		/// <summary>
		/// Расчет промежуточного значения для измеренной глубины.
		/// </summary>
		public static void CalcIntermediatePoint(ISurveyList aProfile, ISurvey aPoint)
		{
			// With no stations First stays null, the loop is skipped and both angles become 0;
			// with one station its angles are copied.
			ISurvey First = (aProfile.Count > 0) ? aProfile.Item(0) : null;
			for (int i = 1; i < aProfile.Count; i++)
			{
				if (aProfile.Item(i).Depth >= aPoint.Depth)
				{
					// Linear interpolation between First and the first station at or below the
					// point, e.g. depths 100 and 200 with angles 0.1 and 0.3 give 0.2 at depth
					// 150.
					aPoint.Angle = Math.Max(0, ((aPoint.Depth - First.Depth) * aProfile.Item(i).Angle + (aProfile.Item(i).Depth - aPoint.Depth) * First.Angle) / (aProfile.Item(i).Depth - First.Depth));
					aPoint.Azimuth = Math.Max(0,((aPoint.Depth - First.Depth) * aProfile.Item(i).Azimuth + (aProfile.Item(i).Depth - aPoint.Depth) * First.Azimuth) / (aProfile.Item(i).Depth - First.Depth));
					return;
    }
				First = aProfile.Item(i);
			}
			// Reached when the point lies below every station, so the deepest station's angles are
			// kept.
			aPoint.Angle = First != null ? First.Angle : 0;
            aPoint.Azimuth = First != null ? First.Azimuth : 0;
        }
		public static void CalcMissingPoint(ISurveyList aSurvey,ISurvey aMissingPoint,InclinometryCalculator aCalculator)
		{
			// With aBottom at the last station's depth the trace holds one point per station,
			// starting at the origin, so FinalTrace[i] is station i's position.
			Trace FinalTrace = aCalculator.CalcInclinometry( aSurvey, TracePoint.Empty,
																		 0,aSurvey.Item(aSurvey.Count - 1).Depth );
			for (int i = 0; i < FinalTrace.Count; i++)
			{
				if (aMissingPoint.Depth == aSurvey.Item(i).Depth)
				{
					aMissingPoint.Angle = aSurvey.Item(i).Angle;
					aMissingPoint.Azimuth = aSurvey.Item(i).Azimuth;
					Trp = (TracePoint)FinalTrace[ i ];
					return;
				}
				// Skips intervals that end above the target depth. On the last index it falls
				// through, so the target lies below the last station, where the trajectory runs
				// straight on with that station's angles.
				if ((aMissingPoint.Depth > aSurvey.Item(i).Depth & i < FinalTrace.Count - 1)
					&& !(aMissingPoint.Depth < aSurvey.Item(i + 1).Depth))
					continue;
				if (i == FinalTrace.Count - 1)
				{
					aMissingPoint.Angle = aSurvey.Item(i).Angle;
					aMissingPoint.Azimuth = aSurvey.Item(i).Azimuth;
					// Recomputes the trace down to the target depth, which adds a straight segment
					// past the last station, and keeps its end point.
					Trp = (TracePoint)aCalculator.CalcInclinometry(aSurvey, TracePoint.Empty, 0, aMissingPoint.Depth).Last();
					return;
				}
				// Fraction of the interval covered, e.g. stations at 100 and 200 and a target at
				// 130 give 0.3.
				double stWeightingFactor = (aMissingPoint.Depth - aSurvey.Item(i).Depth) /
					(aSurvey.Item(i + 1).Depth - aSurvey.Item(i).Depth);
				ITracePoint p2 = FinalTrace[ i ];
				ITracePoint p3 = FinalTrace[ i + 1 ];
				// The first station has no neighbour above, so FinalTrace[0] minus FinalTrace[1]
				// mirrors the second point through the start at the origin.
				var p1 = (i > 0) ? FinalTrace[ i - 1 ] : new TracePoint(FinalTrace[ 0 ].East - FinalTrace[ 1 ].East, FinalTrace[ 0 ].Depth - FinalTrace[ 1 ].Depth, FinalTrace[ 0 ].North - FinalTrace[ 1 ].North );
				// Past the end, the last step is repeated: 2·last − previous.
				var p4 = (i < FinalTrace.Count - 2) ? FinalTrace[ i + 2 ] : new TracePoint(FinalTrace[ FinalTrace.Count - 1 ].East + FinalTrace[ FinalTrace.Count - 1 ].East - FinalTrace[ FinalTrace.Count - 2 ].East, FinalTrace[ FinalTrace.Count - 1 ].Depth + FinalTrace[ FinalTrace.Count - 1 ].Depth - FinalTrace[ FinalTrace.Count - 2 ].Depth, FinalTrace[ FinalTrace.Count - 1 ].North + FinalTrace[ FinalTrace.Count - 1 ].North - FinalTrace[ FinalTrace.Count - 2 ].North );
				var Tr = TracePoint.CatmullRomInterpolation( p1, p2, p3, p4, stWeightingFactor );
				// Angles follow from the arc that leaves station i in its own direction and ends
				// at the interpolated position.
				aCalculator.ReverseCalcInclinometry(p2,Tr, aSurvey.Item(i), aMissingPoint);
				Trp = Tr;
				return;
			}
		}
		/// <summary>
		/// Gives aMissingPoint the direction in which the minimum-curvature step from aBasePoint,
		/// standing at point1, ends at point2. On a circular arc the chord bisects the two end
		/// directions, so the end direction is t1 mirrored about the chord: t2 = 2 (t1 · c) c - t1.
		/// A zero-length chord keeps aBasePoint's angles.
		/// </summary>
		protected virtual void ReverseCalcInclinometry(ITracePoint point1, ITracePoint point2, ISurvey aBasePoint, ISurvey aMissingPoint)
		{
			double cE = point2.East - point1.East, cD = point2.Depth - point1.Depth, cN = point2.North - point1.North;
			double chord = Math.Sqrt(cE * cE + cD * cD + cN * cN);
			if (chord == 0)
			{
				aMissingPoint.Angle = aBasePoint.Angle;
				aMissingPoint.Azimuth = aBasePoint.Azimuth;
				return;
			}
			cE /= chord; cD /= chord; cN /= chord;
			// Unit direction at aBasePoint: east, depth, north.
			double tE = Math.Sin(aBasePoint.Angle) * Math.Sin(aBasePoint.Azimuth);
			double tD = Math.Cos(aBasePoint.Angle);
			double tN = Math.Sin(aBasePoint.Angle) * Math.Cos(aBasePoint.Azimuth);
			double dot2 = 2 * (tE * cE + tD * cD + tN * cN);
			// Clamping keeps rounding error from pushing Acos outside its domain and returning
			// NaN.
			aMissingPoint.Angle = Math.Acos(Math.Max(-1, Math.Min(1, dot2 * cD - tD)));
			double azimuth = Math.Atan2(dot2 * cE - tE, dot2 * cN - tN);
			// Atan2 returns values in (−π, π], so negatives are shifted into [0, 2π), e.g. −π/2
			// becomes 3π/2.
			aMissingPoint.Azimuth = azimuth < 0 ? azimuth + 2 * Math.PI : azimuth;
		}
		public Trace CalcInclinometry( ISurveyList aSurvey, ITracePoint aStart,
                                       double aTop, double aBottom )
        {
			var result = new Trace();
			// CurrPoint is the same object as aStart, so aStart ends at the final position; each
			// Clone stores a separate snapshot.
			result.Add( aStart.Clone() );
			ITracePoint CurrPoint = aStart;
			for( int i = 1; i < aSurvey.Count; i++ )
			{
                var upper = aSurvey.Item( i - 1 );
				ISurvey lower;
				bool Last = false;
				if (aSurvey.Item(i).Depth < aBottom)
					lower = aSurvey.Item(i);
				else
				{
					// A station at or below aBottom is cut to aBottom and ends the walk, e.g.
					// stations 0, 100, 200 with aBottom 150 give points at 0, 100, 150.
					lower = new Survey(aBottom, aSurvey.Item(i).Angle, aSurvey.Item(i).Azimuth);
					Last = true;
				}
				var P = CalcPointInternal(lower.Depth - upper.Depth, upper.Angle, lower.Angle, upper.Azimuth, lower.Azimuth);
				CurrPoint.Add(P);
				result.Add(CurrPoint.Clone());
				if( Last )
                {
					break;
                }
				if( i == aSurvey.Count - 1 && aBottom > lower.Depth )
				{
					// The last station lies above aBottom, so the rest is drilled straight with
					// that station's angles.
					P = CalcPointInternal(aBottom - lower.Depth, lower.Angle, lower.Angle, lower.Azimuth, lower.Azimuth);
					CurrPoint.Add( P );
					result.Add( CurrPoint.Clone() );
				}
			}
			return result;
        }
		protected virtual TracePoint CalcPointInternal( double MD, double I1, double I2, double A1, double A2 )
        {
			var v = CalcLibrary.WellSurvey.Calculator.HorizontalDisplacement(MD, I1, A1, I2, A2);
			var h = CalcLibrary.WellSurvey.Calculator.VerticalDisplacement(MD, I1, A1, I2, A2);
            // The horizontal result's second item becomes East and its first item becomes North.
            return new TracePoint(v.Item2, h, v.Item1);
        }
	}
}
