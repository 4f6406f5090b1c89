using static CynoTix.Models.APIModels.CommonModel;

namespace CynoTix.RMSAPIS.Model.RequestDTO
{
    /// <summary>
    /// Body of PaymentArrangement/CreatePaymentArrangment. It is the portal's
    /// PaymentArrangementModel (AccountNo, ArragementsAmount, Duration, Notes), so it can be passed
    /// to IStatementService.SavePaymentArrangements as it is.
    /// </summary>
    public class PayArngCreateDto : PaymentArrangementModel
    {
    }
}
