/*
 * Builds the site root from the request's scheme and host, with the trailing slash Uri adds; a
 * host Uri cannot parse yields an empty string.
 */
namespace CynoTix.Helper
{
    public class BaseUrl
    {

        public static string GetBaseUrl(HttpRequest Request)
        {
            string baseUrl = string.Empty;
            try
            {
                var uri = new Uri($"{Request.Scheme}://{Request.Host}");
                baseUrl = uri.AbsoluteUri;
            }
            catch(Exception)
            {
                return baseUrl;
            }
            return baseUrl;

        }

    }
}
