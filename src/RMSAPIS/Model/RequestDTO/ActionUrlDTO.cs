namespace CynoTix.RMSAPIS.Model.RequestDTO
{
    /// <summary>
    /// A URL the app opens next, such as the EasyPay payment link.
    /// </summary>
    public class ActionUrlDTO
    {
        public string URL { get; set; }
    }
}
