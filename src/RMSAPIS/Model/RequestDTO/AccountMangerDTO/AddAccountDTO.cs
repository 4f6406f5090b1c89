namespace CynoTix.RMSAPIS.Model.RequestDTO.AccountMangerDTO
{
    /// <summary>
    /// Body of AccountsManager/AddNewAccount: an account to link to the signed-in user.
    /// </summary>
    public class AddAccountDTO
    {
        public string AccountNo { get; set; }
        public string AccountHolderName { get; set; }
    }
}
