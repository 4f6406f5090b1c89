/*
 * Numeric codes the controllers put in JSON responses, plus a two-value log type.
 */
namespace TelreTix.Enums
{
    public class AppEnums
    {
        public enum ResponseEnum
        {
            Success = 200,
            Failed = 201,
            Internal_server_error = 500,
        }

        public enum SerchLogsType
        {
            Download = 0,
            View = 1,
        }
    }
}
