using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using _3DTools;

namespace W3DControl
{
	/// <summary>
	/// Класс габарита 3D-сцены
	/// </summary>
	public class SizeScene
	{
		/// <summary>
		/// Минимальная координата по оси X
		/// </summary>
		public double xm;
		/// <summary>
		/// Максимальная координата по оси X
		/// </summary>
		public double xM;
		/// <summary>
		/// Минимальная координата по оси Z
		/// </summary>
		public double zm;
		/// <summary>
		/// Максимальная координата по оси Z
		/// </summary>
		public double zM;
		/// <summary>
		/// Минимальная координата по оси Y
		/// </summary>
		public double ym;
		/// <summary>
		/// Максимальная координата по оси Y
		/// </summary>
		public double yM;
		/// <summary>
		/// Глубина бурения и ось бурения
		/// </summary>
		public double Y;
		/// <summary>
		/// Ширина по оси Х
		/// </summary>
		public double dxm { get { return abs(xm) + abs(xM); } }
		/// <summary>
		/// Центр по оси Х
		/// </summary>
		public double cxm { get { return xm + dxm / 2; } }
		/// <summary>
		/// Центр по оси Y
		/// </summary>
		public double cym { get { return Y / 2; } }
		/// <summary>
		/// Центр по оси Z
		/// </summary>
		public double czm { get { return zm + dzm / 2; } }
		/// <summary>
		/// Ширина по оси Y
		/// </summary>
		public double dym { get { return abs(Y); } }
		/// <summary>
		/// Ширина по оси Z
		/// </summary>
		public double dzm { get { return abs(zm) + abs(zM); } }
		/// <summary>
		/// Максимальная ширина по всем осям
		/// </summary>
		public double MaxXYZ { get { return (new double[]{ dxm,dym,dzm }).Max();  } }
		/// <summary>
		/// Диагональ
		/// </summary>
		public double Diagonale { get { return Math.Sqrt( dxm * dxm + dym * dym + dzm * dzm ); } }
		/// <summary>
		/// Spans are computed as |min| + |max|, which equals max - min only when the range
		/// straddles zero. For example, min 2 and max 5 give 7, not 3.
		/// </summary>
		private double abs( double value )
		{
			return Math.Abs( value );
		}
		private double NanTo( double value )
		{
			return double.IsNaN( value ) ? 0 : value;
		}

		/// <summary>
		/// Конструктор класса габарита
		/// </summary>
		/// <param name="v3dc">Коллекция 3D-объектов сцены</param>
		public SizeScene( IEnumerable< Visual3D > v3dc )
		{
			// Matched by exact type name, so subclasses of ModelVisual3D or ScreenSpaceLines3D are
			// not measured.
			var ModelVisuals = v3dc.Where( t => t.GetType().Name == "ModelVisual3D" );
			if( ModelVisuals.Count() > 0 )
			{
				var lMMs = new List< MinMax >();
				ModelVisuals.Cast< ModelVisual3D >().ToList().ForEach( t => lMMs.Add( GetMinMax( t ) ) );
				// Visuals without mesh content contribute a default MinMax to these aggregates.
				// NaN results are turned into 0.
				xm = NanTo(lMMs.Min( t => t.xmin ));
				xM = NanTo(lMMs.Max( t => t.xmax ));
				zm = NanTo(lMMs.Min( t => t.zmin ));
				zM = NanTo(lMMs.Max( t => t.zmax ));
				// Only the minimum Y is taken. The Y extent is then |Y|, on the assumption that
				// the scene hangs downward from 0.
				Y = NanTo(lMMs.Min( t => t.ymin ));
			}
			var ScreenSpaceLines3Ds = v3dc.Where( t => t.GetType().Name == "ScreenSpaceLines3D" );
			foreach( Visual3D v3d in ScreenSpaceLines3Ds )
			{
				Point3DCollection p3dc = ( v3d as ScreenSpaceLines3D ).Points;
				if( p3dc.Count == 0 )
					continue;
				double x = p3dc.Min( t => t.X );
				xm = x < xm ? x : xm;
				x = p3dc.Max( t => t.X );
				xM = x > xM ? x : xM;
				x = p3dc.Min( t => t.Z );
				zm = x < zm ? x : zm;
				x = p3dc.Max( t => t.Z );
				zM = x > zM ? x : zM;
				x = p3dc.Min( t => t.Y );
				// ym and yM start at 0, so the bounds always include 0. Y takes the line minimum
				// only where it lies below the meshes.
				ym = x < ym ? x : ym;
				x = p3dc.Max( t => t.Y );
				yM = x > yM ? x : yM;
				Y = ym < Y ? ym : Y;
			}
		}
		/// <summary>
		/// Конвертирование координат точки из системы координат объекта в сцену
		/// </summary>
		/// <param name="OriginalPoint">Точка в прежней системе координат</param>
		/// <param name="trsf">Аффинное преобразование системны координат</param>
		/// <returns>Точка в новой системе координат</returns>
		private Point3D GetWithTransform( Point3D OriginalPoint, Transform3D trsf )
		{
			return trsf.Transform( OriginalPoint );
		}
		/// <summary>
		/// Определение минимальных и максимальных координат 3D-объекта
		/// </summary>
		/// <param name="mv3d">3D-объект</param>
		/// <returns>Структура минимальных и максимальных координат 3D-объекта</returns>
		private MinMax GetMinMax( ModelVisual3D mv3d )
		{
			MinMax lsmm = new MinMax();
			if( !( mv3d.Content is GeometryModel3D ) )
                return lsmm;
            // Assumes the geometry is a MeshGeometry3D. Any other Geometry3D yields null here.
            if( ( (mv3d.Content as GeometryModel3D).Geometry as MeshGeometry3D ).Positions.Count == 0 )
				return lsmm;
			var meshGeometry3D = ((mv3d.Content as GeometryModel3D).Geometry as MeshGeometry3D);
			var p3dc_Output = TransformPoints( meshGeometry3D.Positions, mv3d );

            lsmm.xmin = p3dc_Output.Min( t => t.X );
            lsmm.xmax = p3dc_Output.Max( t => t.X );
            lsmm.zmin = p3dc_Output.Min( t => t.Z );
            lsmm.zmax = p3dc_Output.Max( t => t.Z );
            lsmm.ymin = p3dc_Output.Min( t => t.Y );
            lsmm.ymax = p3dc_Output.Max( t => t.Y );
            return lsmm;
		}
		/// <summary>
		/// Конвертирование координат точки из системы координат объекта в сцену
		/// </summary>
		/// <param name="mv3d">Трехмерный объект</param>
		private Point3DCollection TransformPoints( Point3DCollection p3dc, ModelVisual3D mv3d )
		{
			// Applies only the visual's own Transform; transforms of parent visuals and of the
			// model itself are not included.
			var p3dc_ = new List< Point3D >( p3dc.Count );
			for( int i = 0; i < p3dc.Count; i++ )
				p3dc_.Add( GetWithTransform( p3dc[ i ], mv3d.Transform ) );
			return new Point3DCollection( p3dc_ );
		}
	}
}
