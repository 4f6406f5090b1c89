namespace CynoTix.Enums
{
    public class ApplicationEnums
    {
        /// <summary>
        /// Numeric values act as response codes. Failed uses 201 for a handled failure and must not
        /// be read as HTTP Created.
        /// </summary>
        public enum ResponseEnum
        {
            Success = 200,//valid response
            Failed = 201,//valid response
            Internal_server_error = 500,
            BadRequest = 400//not valid request//
        }

        /// <summary>
        /// The 0 and 1 values may be stored or sent, so keep them fixed.
        /// </summary>
        public enum SerchLogsType
        {
            Download = 0,
            View = 1
        }

        /// <summary>
        /// Session key of the logged-in portal user; ToString() must give "Obtador"
        /// (HelperConstant.SessionKey).
        /// </summary>
        public enum SessionKeys
        {
            Obtador
        }

        /// <summary>
        /// Session key of the logged-in admin or helpdesk user; ToString() must give
        /// "ObtadorAdmin" (HelperConstant.AdminKey).
        /// </summary>
        public enum SessionAdminKeys
        {
            ObtadorAdmin
        }
    }
}
