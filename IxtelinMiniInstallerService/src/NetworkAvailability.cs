/*
 * Checks network reachability by opening a read stream to a fixed web address; any failure counts
 * as no connection.
 */
namespace Ixtelin.MiniInstallerService
{
    class NetworkAvailability
    {
        public static bool CheckForInternetConnection()
        {
            try
            {
                using (var client = new System.Net.WebClient())
                {
                    using (client.OpenRead("http://www.google.com"))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                // Any exception, from building the client or from opening the stream, gives false
                // rather than reaching the caller.
                return false;
            }
        }
    }

}
