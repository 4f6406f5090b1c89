using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using CynoTix.RMSAPIS.CommonLogic;

namespace CynoTix.RMSAPIS.Security
{
    /// <summary>
    /// Refuses, with 401 and "Invalid API key.", every request whose ApiKey header is missing or
    /// does not equal CommonVariables.GlobalKey. Runs as an authorization filter, so before model
    /// binding and the action.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class ApiKeyAttribute : Attribute, IAuthorizationFilter
    {
        /// <summary>
        /// Name of the request header that carries the API key.
        /// </summary>
        public const string HeaderName = "ApiKey";
        public const string InvalidKeyMessage = "Invalid API key.";

        public void OnAuthorization(AuthorizationFilterContext context)
        {
            if (!context.HttpContext.Request.Headers.TryGetValue(HeaderName, out var providedKey)
                || !IsValidKey(providedKey.ToString()))
            {
                context.Result = new ContentResult
                {
                    StatusCode = StatusCodes.Status401Unauthorized,
                    Content = InvalidKeyMessage,
                    ContentType = "text/plain; charset=utf-8"
                };
            }
        }

        private static bool IsValidKey(string providedKey)
        {
            if (string.IsNullOrEmpty(providedKey))
                return false;

            // Fixed-time comparison, so the time taken does not tell how much of the key matched.
            return CryptographicOperations.FixedTimeEquals(
                Encoding.UTF8.GetBytes(providedKey),
                Encoding.UTF8.GetBytes(CommonVariables.GlobalKey));
        }
    }
}
