/*
 * Base for API controllers that turns the bearer token's claims into the caller's user id, account
 * number and permission type. Each property re-reads its claim on every access, so values follow
 * the current request's User, and the private fields only keep the last read. Missing claims come
 * back as "0", so userId becomes 0 and AccountNumber "0".
 */
using Microsoft.AspNetCore.Mvc;
using CynoTix.RMSAPIS.CommonLogic;
using CynoTix.RMSAPIS.Model.APIEnum;
using CynoTix.RMSAPIS.Security;


namespace CynoTix.RMSAPIS.Controllers.AIPLeCommerceBE.Helper
{
    [Route("api/[controller]")]
    [ApiController]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class BaseController : ControllerBase
    {
        #region Private Members

        private string _UserId = null;
        private string? _AccountNumber = null;
        private PermissionType _userType = PermissionType.Customer;

        #endregion
        #region Protected Members
        protected PermissionType userType
        {
            get
            {
                try
                {
                    // A missing claim gives "0", which casts to PermissionType value 0; a
                    // non-numeric claim makes Convert.ToInt32 throw, and the catch falls back to
                    // Customer.
                    _userType = (PermissionType)Convert.ToInt32(User.GetLoggedInUserClaimOrZero(ClaimType.UserType));
                }
                catch
                {
                    _userType = PermissionType.Customer;
                }

                return _userType;
            }
        }

        protected String AccountNumber
        {
            get
            {
                try
                {
                    _AccountNumber = User.GetLoggedInUserClaimOrZero(ClaimType.AccountNumber);
                }
                catch { }
                return _AccountNumber;
            }
        }
        protected int userId
        {
            get
            {
                if (User != null)
                {
                    try
                    {
                        _UserId = User.GetLoggedInUserClaimOrZero(ClaimType.UserId);
                    }
                    catch { }
                }
                // TryParse leaves 0 when _UserId is null or not a number, e.g. "abc" gives 0.
                int.TryParse(_UserId, out int usrId);
                return usrId;
            }
        }
        #endregion
    }
}
