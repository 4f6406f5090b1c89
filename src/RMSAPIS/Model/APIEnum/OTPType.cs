namespace CynoTix.RMSAPIS.Model.APIEnum
{
    /// <summary>
    /// Purpose of a requested OTP, passed to ISelfSerivce.SaveOtp as its request type. Registration
    /// is 0, so a request that omits the type registers.
    /// </summary>
    public enum OTPType
    {
        Registration = 0,
        Login = 1
    }
}
