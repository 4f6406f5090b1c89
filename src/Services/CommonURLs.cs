/*
 * Holds shared static settings for calling the meter service and for where application documents
 * are stored.
 */
namespace CynoTix.Services
{
    public static class CommonURLs
    {
        public const string ListenerApiKey = "YOUR_LISTENER_API_KEY";
        public static bool SetEnvironmentLive = false;

        public static string baseUrl = "https://api.metermo.com/";
        /// <summary>
        /// Static initializers run once in declaration order, so changing SetEnvironmentLive later
        /// does not update Username or Password.
        /// </summary>
        public static string Username = SetEnvironmentLive ? "" : "YOUR_METERMO_USERNAME";
        public static string Password = SetEnvironmentLive ? "" : "YOUR_METERMO_PASSWORD";
        public static bool IsPersistent = true;
        public static string grant_type = "password";
        public static string ApplicationsDocsLocation = "C:\\FormApplicationDocs";
    }
}
