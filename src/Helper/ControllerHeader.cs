namespace CynoTix.Helper
{
    /// <summary>
    /// Controller and action names used in redirects. Each value must equal the real controller or
    /// action name (controllers without the "Controller" suffix).
    /// </summary>
    public static class ControllerHeader
    {
        // Controllers
        public const string SelfService = "SelfService";
        public const string SelfServiceAdmin = "SelfServiceAdmin";
        public const string Account = "Account";

        // Actions
        public const string Index = "Index";
        public const string Dashboard = "Dashboard";
        public const string Login = "Login";
        public const string LoginRegister = "LoginRegister";
        public const string SupportSystem = "SupportSystem";
        public const string Profile = "Profile";
        public const string MetersForm = "MetersForm";
    }
}
