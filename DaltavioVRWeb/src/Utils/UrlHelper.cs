namespace Daltavio.Utils
{
    public static class UrlHelper
    {
        /// <summary>
        /// Trims surrounding white space; null or empty is returned unchanged.
        /// </summary>
        public static string CleanUrl(string url)
        {
            return string.IsNullOrEmpty(url) ? url : url.Trim();
        }
    }
}
