using System;

namespace CydeVik.CrossPromo
{
    /// <summary>
    /// Where the promotion feed is loaded from.
    /// </summary>
    public static class CrossPromo
    {
        /// <summary>
        /// The feed address from the PROMOTION_FEED_URL environment variable, or null when it is
        /// unset.
        /// </summary>
        public static string GetUrl()
        {
            return Environment.GetEnvironmentVariable("PROMOTION_FEED_URL");
        }
    }
}
