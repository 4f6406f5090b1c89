/*
 * Declares synchronous calls that build e-mail JSON for a bill month and look up the accounts and
 * names for an e-mail address.
 */
using System.Collections.Generic;

namespace CynoTix.Interfaces
{
    public interface IEmailJsonService
    {
        void GenerateEmailJsonFileWithCustomerDetailsTable(string billMonth);
        List<string> GetAccounts(string email, string billMonth);
        string GetUserNames(string email);
        bool GetDataInExcelFile();
    }
}
