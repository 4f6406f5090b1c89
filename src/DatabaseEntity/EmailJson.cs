using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    /// <summary>
    /// Staging row holding one serialized list of grouped e-mail data.
    /// </summary>
    public class EmailJson
    {
        [Key]
        public int Id { get; set; }
        public string EmailJsonData { get; set; }
    }
}
