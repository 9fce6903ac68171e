using System;

namespace CalcLibrary.WellSurvey
{
	/// <summary>
	/// Шаг траектории между двумя замерами по методу минимальной кривизны. Длина шага по стволу,
	/// затем зенитный угол и азимут в начале шага, затем в конце, в радианах.
	/// </summary>
	public static class Calculator
	{
		/// <summary>
		/// Смещение по горизонтали: Item1 - на север, Item2 - на восток.
		/// </summary>
		public static Tuple<double, double> HorizontalDisplacement(double MD, double I1, double A1, double I2, double A2)
		{
			double k = MD / 2 * RatioFactor(I1, A1, I2, A2);
			return new Tuple<double, double>(k * (Math.Sin(I1) * Math.Cos(A1) + Math.Sin(I2) * Math.Cos(A2)),
											 k * (Math.Sin(I1) * Math.Sin(A1) + Math.Sin(I2) * Math.Sin(A2)));
		}
		/// <summary>
		/// Смещение по вертикали.
		/// </summary>
		public static double VerticalDisplacement(double MD, double I1, double A1, double I2, double A2)
		{
			return MD / 2 * RatioFactor(I1, A1, I2, A2) * (Math.Cos(I1) + Math.Cos(I2));
		}
		/// <summary>
		/// RF = (2/β)·tan(β/2) for the dogleg β between the two directions, and 1 for a straight
		/// step. The cosine is clamped so that rounding above 1 gives β = 0, not NaN.
		/// </summary>
		static double RatioFactor(double I1, double A1, double I2, double A2)
		{
			double cosBeta = Math.Cos(I2 - I1) - Math.Sin(I1) * Math.Sin(I2) * (1 - Math.Cos(A2 - A1));
			double beta = Math.Acos(Math.Max(-1, Math.Min(1, cosBeta)));
			return beta == 0 ? 1 : 2 / beta * Math.Tan(beta / 2);
		}
	}
}
