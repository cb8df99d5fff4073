namespace DGextensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Centred in width with spaces, an odd space going to the right: "RT".PadCenter(5) gives
        /// " RT  ". A longer string is left as it is.
        /// </summary>
        public static string PadCenter(this string text, int width)
        {
            return text.PadLeft(text.Length + (width - text.Length) / 2).PadRight(width);
        }

        /// <summary>
        /// Padded with spaces or cut to exactly width characters.
        /// </summary>
        public static string PadExact(this string text, int width)
        {
            return text.Length > width ? text.Substring(0, width) : text.PadRight(width);
        }
    }
}
