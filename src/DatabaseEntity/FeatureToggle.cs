using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    /// <summary>
    /// Switches one portal page or feature on or off, by name.
    /// </summary>
    public class FeatureToggle
    {
        [Key]
        public int Id { get; set; }
        public string FeatureName { get; set; } = string.Empty;
        public bool IsEnabled { get; set; }
    }
}
