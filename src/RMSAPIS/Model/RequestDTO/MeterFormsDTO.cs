using Microsoft.AspNetCore.Http;

namespace CynoTix.RMSAPIS.Model.RequestDTO
{
    /// <summary>
    /// Form body of WaterMeters/CreateMeterForm: a meter reading with its photo. The names follow
    /// the portal's MeterFormDTO; the user comes from the token.
    /// </summary>
    public class MeterFormsDTO
    {
        public string AccountNumber { get; set; }
        public string Meter { get; set; }
        public string MeterType { get; set; }
        public string Readings { get; set; }
        public IFormFile MeterImage { get; set; }
    }
}
