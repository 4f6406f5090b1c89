namespace CynoTix.RMSAPIS.Model.ResponseDTO
{
    /// <summary>
    /// The user's payment arrangements and the approved account numbers they can make one for.
    /// Both lists start empty.
    /// </summary>
    public class PaymentArrangementsDTO
    {
        public List<PaymentArrangements> PaymentArrangements { get; set; } = new List<PaymentArrangements>();
        public List<string> AccountNumbers { get; set; } = new List<string>();
    }
}
