/*
 * Session key names checked by the user and admin session filters.
 */
namespace CynoTix.Helper
{
    public class HelperConstant
    {
        public const string SessionKey = "Obtador";
        public const string AdminKey = "ObtadorAdmin";
    }
}
