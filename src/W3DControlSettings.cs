/*
 * Keeps the display colours of the 3D view and converts them to an XML string and back. Each
 * colour is an XmlColor holding its ARGB bytes in public fields that XmlSerializer writes. It also
 * converts to and from the GDI+ and WPF colour types. Deserialize never throws to its caller: any
 * error yields a new object with the default colours.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows;
using _3DTools;
using devExpress = DevExpress.XtraEditors;
namespace W3DControl
{
	/// <summary>
	/// Класс настроек
	/// </summary>
	[Serializable()]
	public class W3DControlSettings
	{
		public XmlColor GridColor;
		public XmlColor WindowColor;
		public XmlColor GridLabelColor;
		public XmlColor DepthMarkerColor,OpenHoleColor,DrillStringColor,CasingStringColor;
		public string Serialize()
		{
			MemoryStream ms = new MemoryStream();
			XmlSerializer serializer = new XmlSerializer(typeof(W3DControlSettings));
			serializer.Serialize(ms, this);
			// Rewinds after writing; otherwise the reader would start at the end and return an
			// empty string.
			ms.Position = 0;
			return new StreamReader(ms).ReadToEnd();
		}

		public static W3DControlSettings Deserialize(string settings)
		{
			W3DControlSettings PTransresSettings = null;
			XmlSerializer formatter = new XmlSerializer(typeof(W3DControlSettings));
			try 
			{
				// Inside the try, so a null string, malformed XML or a type mismatch all end in
				// the catch below.
				PTransresSettings = (W3DControlSettings)
					formatter.Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(settings)));
			}
			catch { }
			// Either failure path yields the defaults set by the constructor.
			if (PTransresSettings != null)
				return PTransresSettings;
			else
				return new W3DControlSettings();
		}
		/// <summary>
		/// XmlSerializer calls this parameterless constructor before filling fields, so any colour
		/// absent from the XML keeps its default from here.
		/// </summary>
		public W3DControlSettings()
		{
			GridColor = new XmlColor(XmlColor.Gray);
			WindowColor = new XmlColor(XmlColor.White);
			GridLabelColor = new XmlColor(XmlColor.Black);
			DepthMarkerColor = new XmlColor(XmlColor.DepthMarker);
            OpenHoleColor = new XmlColor(XmlColor.OpenHole);
            DrillStringColor = new XmlColor(XmlColor.DrillString);
            CasingStringColor = new XmlColor(XmlColor.CasingString);
        }
	}
	
	
	/// <summary>
	/// Класс сериализации цвета
	/// </summary>
	[Serializable()]
	public class XmlColor
	{
		/// <summary>
		/// Channel bytes in alpha, red, green, blue order, the order FromArgb takes them.
		/// </summary>
		public byte A, R, G, B;
		public System.Drawing.Color GetColor()
		{
			return System.Drawing.Color.FromArgb(A, R, G, B);
		}
		public System.Windows.Media.Color GetMediaColor() 
		{
			return System.Windows.Media.Color.FromArgb(A, R, G, B);		
		}
		public void SetColor(System.Drawing.Color color)
		{
			A = color.A;
			R = color.R;
			G = color.G;
			B = color.B;
		}
		/// <summary>
		/// XmlSerializer needs this constructor to create the object when reading.
		/// </summary>
		public XmlColor(){}
		public XmlColor(System.Drawing.Color color)
		{
			this.SetColor(color);
		}
		#region Цвета для графического представления
		/// <summary>
		/// Серый.
		/// </summary>
		public static System.Drawing.Color Gray { get { return SdColorFromSwmColor(System.Windows.Media.Colors.Gray); } }
		/// <summary>
		/// Черный.
		/// </summary>
		public static System.Drawing.Color Black { get { return SdColorFromSwmColor(System.Windows.Media.Colors.Black); } }
		/// <summary>
		/// Белый.
		/// </summary>
		public static System.Drawing.Color White { get { return SdColorFromSwmColor(System.Windows.Media.Colors.White); } }
		/// <summary>
		/// Скважина.
		/// </summary>
		public static System.Drawing.Color OpenHole { get { return System.Drawing.Color.FromArgb(255, 255, 182, 108); } }
		/// <summary>
		/// Бурильная колонна.
		/// </summary>
		public static System.Drawing.Color DrillString { get { return System.Drawing.Color.FromArgb(255, 145, 200, 255); } }
		/// <summary>
		/// Обсадная колонна.
		/// </summary>
		public static System.Drawing.Color CasingString { get { return System.Drawing.Color.FromArgb(255, 255, 0, 0); } }
		/// <summary>
		/// Цвет глубинометра.
		/// </summary>
		public static System.Drawing.Color DepthMarker { get { return SdColorFromSwmColor(System.Windows.Media.Colors.Red); } }

        /// <summary>
        /// Copies the four channels one to one, so converting in either direction keeps the colour
        /// unchanged.
        /// </summary>
        public static System.Drawing.Color SdColorFromSwmColor(System.Windows.Media.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
        public static System.Windows.Media.Color SwmColorFromSdColor(System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
        #endregion
    }
}
