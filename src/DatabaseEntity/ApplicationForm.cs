/*
 * Holds one submitted application as a flat record: applicant and spouse details, employer and
 * reference contacts, the service property, an acknowledgement flag, stored document references
 * and a status from Enums.ApplicationStatus. Only Surname and FullNames carry [Required], so
 * data-annotation validation rejects them when null or empty. Every other string starts as an
 * empty string, so a new instance holds no null text. CreatedAt and UpdatedAt take local time
 * once, when the object is constructed, and nothing here refreshes UpdatedAt later.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CynoTix.DatabaseEntity
{
    public class ApplicationForm
    {
        [Key]
        public int Id { get; set; }

        /// <summary>
        /// DataType.Date only hints that the date part matters for display and input; the DateTime
        /// still stores a time of day and nothing is validated.
        /// </summary>
        [DataType(DataType.Date)]
        public DateTime Date { get; set; }

        public string UnitOrPropertyNo { get; set; } = string.Empty;

        public string AccountNo { get; set; } = string.Empty;

        public string DepositGuarantee { get; set; } = string.Empty;

        [Required]
        public string Surname { get; set; } = string.Empty;

        [Required]
        public string FullNames { get; set; } = string.Empty;

        public string IDorPassportNo { get; set; } = string.Empty;

        /// <summary>
        /// The PhoneNumber and EmailAddress DataType hints describe the kind of value for
        /// formatting and input; they do not reject malformed numbers or addresses.
        /// </summary>
        [DataType(DataType.PhoneNumber)]
        public string HomeTel { get; set; } = string.Empty;

        [DataType(DataType.PhoneNumber)]
        public string CellNo { get; set; } = string.Empty;

        [DataType(DataType.EmailAddress)]
        public string EmailAddress { get; set; } = string.Empty;

        public string EmployerName { get; set; } = string.Empty;

        [DataType(DataType.PhoneNumber)]
        public string EmployerTelNo { get; set; } = string.Empty;

        public string SpouseName { get; set; } = string.Empty;

        public string SpouseIDNo { get; set; } = string.Empty;

        [DataType(DataType.PhoneNumber)]
        public string SpouseCellNo { get; set; } = string.Empty;

        public string SpouseEmployer { get; set; } = string.Empty;

        [DataType(DataType.PhoneNumber)]
        public string SpouseEmployerTelNo { get; set; } = string.Empty;

        public string OwnerOrTenant { get; set; } = string.Empty;

        public string ServiceAddress { get; set; } = string.Empty;

        public string SuppliedOrConnected { get; set; } = string.Empty;

        public string ErfOrStandNo { get; set; } = string.Empty;

        public string MeterNosWaterElectricity { get; set; } = string.Empty;

        public string ComplexNameFlatNo { get; set; } = string.Empty;

        public string SuburbOrTownship { get; set; } = string.Empty;

        public string PreviousAddress { get; set; } = string.Empty;

        public string ReferenceName { get; set; } = string.Empty;

        [DataType(DataType.PhoneNumber)]
        public string ReferenceTelNo { get; set; } = string.Empty;

        public bool Acknowledgement { get; set; }

        /// <summary>
        /// These keep a path as text, not the file itself; an empty string means none has been set.
        /// </summary>
        public string ApplicantSignaturePath { get; set; } = string.Empty;

        public string LeaseAgreementPath { get; set; } = string.Empty;

        public string IdentityDocument { get; set; } = string.Empty;

        /// <summary>
        /// Status has no initialiser, so a new form starts at the enum's zero value.
        /// </summary>
        public Enums.ApplicationStatus Status { get; set; }

        /// <summary>
        /// DateTime.Now gives local time with Kind Local.
        /// </summary>
        public DateTime CreatedAt { get; set; } = DateTime.Now;

        public DateTime UpdatedAt { get; set; } = DateTime.Now;
    }
}
