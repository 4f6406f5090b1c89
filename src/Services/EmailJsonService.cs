/*
 * Builds per-address mail data in two passes over the shared context.
 * GenerateEmailJsonFileWithCustomerDetailsTable groups BP102s rows by email address and stores one
 * JSON string per address in EmailJsonTemp, holding that address's account numbers, a name and a
 * phone. GetDataInExcelFile has to run afterwards: it reads those strings back and turns each
 * address's accounts into HTML statement links. It then saves one EmailJsonData row per address
 * that got links, with the HTML wrapped in JSON. GetAccounts and GetUserNames are separate lookups
 * for a single address.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using CynoTix.DatabaseEntity;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Interfaces;
using static CynoTix.Models.CommonModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CynoTix.Services
{
    public class EmailJsonService : IEmailJsonService
    {
        private readonly ApplicationDbContext _dbContext;

        public EmailJsonService(ApplicationDbContext applicationDb){
            _dbContext = applicationDb;
        }

        /// <summary>
        /// Both staging tables are emptied before rebuilding, so each run starts from scratch. The
        /// billMonth argument is never read. Any exception reaches the caller, since the tables may
        /// be left partly cleared or partly filled and the run has to be repeated.
        /// </summary>
        public void GenerateEmailJsonFileWithCustomerDetailsTable(string billMonth)
        {
            try
            {
                if (_dbContext.EmailJsonDatas.Any())
                {
                    // RemoveRange over the whole set enumerates it, so every row is loaded and
                    // tracked before SaveChanges deletes them.
                    _dbContext.EmailJsonDatas.RemoveRange(_dbContext.EmailJsonDatas);
                    _dbContext.SaveChanges();
                }

                var getEmail = _dbContext.EmailJsonTemp.FirstOrDefault();
                if(getEmail != null)
                {
                    _dbContext.EmailJsonTemp.RemoveRange(_dbContext.EmailJsonTemp);
                    _dbContext.SaveChanges();
                }

                // Rows without an address are dropped, so each group key is one distinct address.
                // Only the key is used below, and the accounts are queried again for each address.
                var emailList = _dbContext.BP102s
                               .Where(x => x.EmailAddress != null)
                               .GroupBy(x => x.EmailAddress).ToList();

                if (emailList != null && emailList.Any())
                {
                    foreach (var email in emailList)
                    {
                        // The list holds a single element, so each stored string is a one-element
                        // JSON array; GetDataInExcelFile deserializes a list to match.
                        var grpEmail = new List<GroupedEmailData>();
                        if (email.Key != null)
                        {
                            // Name is the first non-empty Bdp92001s name over any of the address's
                            // accounts. No ordering is applied, so which name wins when several
                            // match is not fixed. Phone matches CustomerDetail.Email by exact
                            // equality. Both fall back to "NA".
                            grpEmail.Add(new GroupedEmailData { 
                                EmailAddress = email.Key,
                                Accounts = _dbContext.BP102s.AsNoTracking().Where(x => x.EmailAddress != null && x.EmailAddress == email.Key).Select(x =>x.AccountNo).ToList(),
                                 Name = (from bp in _dbContext.BP102s.AsNoTracking()
                                         join bdp in _dbContext.Bdp92001s on bp.AccountNo equals bdp.AccountNo
                                         where bp.EmailAddress == email.Key && bp.Id > 0 && !string.IsNullOrEmpty(bdp.Name)
                                         select bdp.Name).FirstOrDefault() ?? "NA",
                                Phone = _dbContext.CustomerDetail.AsNoTracking().Where(x => x.Email == email.Key).Select(x => x.PhoneNumber).FirstOrDefault() ?? "NA"
                            });
                            var jsonString = JsonConvert.SerializeObject(grpEmail);
                            var emailJson = new EmailJson
                            {
                                EmailJsonData = jsonString
                            };
                            _dbContext.EmailJsonTemp.Add(emailJson);
                            _dbContext.SaveChanges();
                        }
                    }
                }
            }
            catch(Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Exact-match lookup; billMonth is not read. The result is an empty list when nothing
        /// matches or the query throws.
        /// </summary>
        public List<string> GetAccounts(string email, string billMonth)
        {
            var accounts = new List<string>();
            try
            {
                accounts = _dbContext.BP102s.Where(x => x.EmailAddress != null && x.EmailAddress == email)
                           .Select(x => x.AccountNo).ToList();
            }
            catch(Exception)
            {
                return accounts;
            }
            return accounts;
        }

        /// <summary>
        /// Only the first BP102s row for the address is used, so a name stored under another of its
        /// accounts is not found. The method returns "NA" when either row is missing, has a
        /// non-positive Id, or the name is empty.
        /// </summary>
        public string GetUserNames(string email)
        {
            var name = "NA";
            try
            {
                var getDetails = _dbContext.BP102s.Where(x => x.EmailAddress == email).FirstOrDefault();
                if (getDetails==null || getDetails.Id <= 0)
                {
                    return name;
                }

                var getName = _dbContext.Bdp92001s.Where(x => x.AccountNo == getDetails.AccountNo).FirstOrDefault();
                if(getName == null || getName.Id<=0 || string.IsNullOrEmpty(getName.Name))
                {
                    return name;
                }
                else
                {
                    name = getName.Name;
                }
            }
            catch(Exception)
            {
                return name;
            }
            return name;
        }

        public bool GetDataInExcelFile()
        {
            List<GroupedEmailData> emailDataObjects = new List<GroupedEmailData>();
            // Deserialization runs outside the try, so a malformed stored string throws to the
            // caller instead of producing false.
            var strList = _dbContext.EmailJsonTemp.ToList().Select(x => x.EmailJsonData);
            foreach (var str in strList)
            {
                var data = JsonConvert.DeserializeObject<List<GroupedEmailData>>(str);
                if (data != null)
                {
                    emailDataObjects.AddRange(data);
                }
            }

            try
            {
                List<EmailJsonData> entities = new List<EmailJsonData>();
                foreach (var emailDataObject in emailDataObjects)
                {
                    // Addresses with no active, linked account produce blank HTML and get no row
                    // at all.
                    var html = GenerateEmailHtml(emailDataObject.Accounts);
                    if (!string.IsNullOrWhiteSpace(html))
                    {
                        var emailData = new EmailDataObject
                        {
                            statements = new EmailStatement
                            {
                                html = html
                            }
                        };
                        // Produces an indented object of the form {"statements":{"html":"..."}},
                        // which is stored as the row's CustomField1.
                        var jsonString = JsonConvert.SerializeObject(emailData, Newtonsoft.Json.Formatting.Indented);

                        entities.Add(new EmailJsonData
                        {
                            EmailAddress = emailDataObject.EmailAddress,
                            FirstName = emailDataObject.Name??"NA",
                            Mobile = emailDataObject.Phone ?? "NA",
                            Company = "REA",
                            CustomField1 = jsonString,
                            Created = DateTime.UtcNow,
                        });
                    }
                }

                if (entities.Any())
                {
                    _dbContext.EmailJsonDatas.AddRange(entities);
                    var checkSave = _dbContext.SaveChanges();

                    // True only when at least one row was written. No rows to save, or a failed
                    // save, falls through to false.
                    if (checkSave > 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Each account costs two queries. For accounts [A1, A2], where only A1 has a Bdp92001s row
        /// with ActInactiveInd "A" and a TinyLinkss row, the result is one anchor line carrying
        /// A1's first TinyCode, followed by a line break. An empty account list returns an empty
        /// string.
        /// </summary>
        private string GenerateEmailHtml(List<string> accountNumbers)
        {
            var htmlBuilder = new StringBuilder();

            foreach(var acc in accountNumbers)
            {
                var checkactive = _dbContext.Bdp92001s.FirstOrDefault(x => x.AccountNo == acc && x.ActInactiveInd == "A");
                if (checkactive != null) {
                    var link = _dbContext.TinyLinkss.FirstOrDefault(x=>x.AccountNumber == acc);
                    if (link != null)
                    {
                        htmlBuilder.AppendLine($"<a href='https://www.municipal-statements.example/Tiny?a={link.TinyCode}' target='_blank' tracking-mode='dynamic'>Account ID {acc}: View Statement</a><br>");
                    }
                }
            }

            return htmlBuilder.ToString();
        }
    }
}
