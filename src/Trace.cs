/*
 * Holds trajectory points in order and adds in-place scaling of all three coordinates and each
 * segment's inclination from vertical.
 */
using System;
using System.Collections.Generic;

namespace W3DControl
{
	public class Trace : List< ITracePoint >
	{
		public void Scale( double aScaleFactor )
		{
			foreach( ITracePoint trcP in this )
			{
				trcP.Depth = trcP.Depth * aScaleFactor;
				trcP.East = trcP.East * aScaleFactor;
				trcP.North = trcP.North * aScaleFactor;
            }
		}
		public double Angle( int aIndex )
		{
			// The last index has no following point, so it returns 0, the same as an out-of-range
			// index.
			if( aIndex < 0 | aIndex >= this.Count - 1 )
				return 0;
            double v1 = base[ aIndex + 1 ].Depth - base[ aIndex ].Depth;
			double v2 = Math.Sqrt( Math.Pow( base[ aIndex + 1 ].East - base[ aIndex ].East, 2 ) + Math.Pow( base[ aIndex + 1 ].North - base[ aIndex ].North, 2 ) );
			return Math.Atan(v2 / v1);
        }
	}
	
}
