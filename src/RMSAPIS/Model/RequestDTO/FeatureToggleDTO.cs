namespace CynoTix.RMSAPIS.Model.RequestDTO
{
    /// <summary>
    /// A feature (page) and whether it is enabled.
    /// </summary>
    public class FeatureToggleDTO
    {
        public string page { get; set; }
        public bool allowed { get; set; }
    }
}
