using System.Collections.Generic;
using System.Linq;

namespace W3DControl
{
	/// <summary>
	/// Класс для списка замеров инклинометрии.
	/// </summary>
	public class SurveyList : ISurveyList
	{
		/// <summary>
		/// Public and mutable. Items(i) follows insertion order, and the calculators expect entries
		/// sorted by increasing depth.
		/// </summary>
		public List< Survey > SList = new List< Survey >();
		/// <summary>
		/// Конструктор класса списка замеров инклинометрии.
		/// </summary>
		public SurveyList()
		{
		}

		int ISurveyList.Count { get { return SList.Count; } }
		/// <summary>
		/// Survey compares by depth, so Min() is the shallowest station; an empty list throws.
		/// </summary>
		double ISurveyList.Top { get { return SList.Min().Depth; } }
		/// <summary>
		/// Добавление данных инклинометрии.
		/// </summary>
		/// <param name="srvobj">Данные инклинометрии</param>
		public void Add(Survey srvobj)
		{
			SList.Add(srvobj);
		}
		ISurvey ISurveyList.Item( int index ) { return SList[ index ]; }
		private double _Top;
	}
}
