namespace W3DControl
{
    /// <summary>
    /// Элемент конструкции скважины: интервал по стволу и диаметр.
    /// </summary>
    public class WElement
    {
        /// <summary>
        /// Кровля, измеренная глубина
        /// </summary>
        public double Top { get; set; }
        /// <summary>
        /// Подошва, измеренная глубина
        /// </summary>
        public double Bottom { get; set; }
        /// <summary>
        /// Диаметр, в тех же единицах, что и диаметры труб
        /// </summary>
        public double ID { get; set; }
    }
}
