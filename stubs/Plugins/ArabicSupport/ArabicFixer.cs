// Stand-in for Arabic Support for Unity: ArabicFixer would reshape Arabic letters for display; here the text passes through unchanged.
namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            return str;
        }
    }
}
