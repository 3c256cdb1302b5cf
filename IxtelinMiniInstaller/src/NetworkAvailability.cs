using System.Configuration;
using System.Net;

namespace Ixtelin.MiniInstaller
{
    class NetworkAvailability
    {
        /// <summary>
        /// Any failure to open the page, including DNS, proxy or timeout errors, counts as offline.
        /// The page is the config's InternetCheckUrl.
        /// </summary>
        public static bool CheckForInternetConnection()
        {
            try
            {
                using (var client = new WebClient())
                {
                    using (client.OpenRead(ConfigurationManager.AppSettings["InternetCheckUrl"] ?? "http://www.google.com"))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
