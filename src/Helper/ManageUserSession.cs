using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace CynoTix.Helper
{
    /// <summary>
    /// Keeps objects in the session as JSON strings.
    /// </summary>
    public static class ManageUserSession
    {
        public static void SetObjectAsJson(ISession session, string key, object value)
        {
            session.SetString(key, JsonConvert.SerializeObject(value));
        }

        /// <summary>
        /// Returns default(T) (null for classes) when the key is absent.
        /// </summary>
        public static T GetObjectFromJson<T>(ISession session, string key)
        {
            var value = session.GetString(key);
            return value == null ? default(T) : JsonConvert.DeserializeObject<T>(value);
        }
    }
}
