using Microsoft.AspNetCore.Http;

namespace CynoTix.RMSAPIS.Model.RequestDTO.SupportDTO
{
    /// <summary>
    /// Form body of Support/NewTicket; the image is required by the service.
    /// </summary>
    public class NewTicketModel
    {
        public IFormFile fileImage { get; set; }
        public string Description { get; set; }
        public string Details { get; set; }
        public string Type { get; set; }
    }
}
