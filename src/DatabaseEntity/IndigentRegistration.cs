/*
 * Maps one residential registration form to a row. The columns are grouped as the form's sections:
 * applicant answers, personal details, household and services, household members, uploaded
 * document paths, and declaration and signature. Every field except the dates is text.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    /// <summary>
    /// One indigent (residential) registration. The *Document columns and AttachedFile hold paths
    /// to the uploaded files, not the file content.
    /// </summary>
    public class IndigentRegistration
    {
        [Key]
        public int Id { get; set; }

        /// <summary>
        /// FirstName and LastName are separate columns from FirstNameA and SurNameA below. Nothing
        /// here keeps them equal.
        /// </summary>
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// AnswerDate, DOB, CreatedDate and UpdatedDate are non-nullable. An unset value is
        /// DateTime.MinValue, not null.
        /// </summary>
        public DateTime AnswerDate { get; set; }
        public string IdentityNumber { get; set; }
        public string AccountNo { get; set; }
        public string Comments { get; set; }
        public string AccountHolderId { get; set; }
        public string LatestMunicipalAccount { get; set; }
        /// <summary>
        /// ProofOfIncome, Affidavit and StatementOfIncome are distinct columns from the matching
        /// *Document path columns below.
        /// </summary>
        public string ProofOfIncome { get; set; }
        public string Affidavit { get; set; }
        public string StatementOfIncome { get; set; }

        public string Title { get; set; }
        public string FirstNameA { get; set; }
        public string MiddleNameA { get; set; }
        public string SurNameA { get; set; }
        public DateTime DOB { get; set; }
        public string Gender { get; set; }
        public string MaritalStatus { get; set; }
        public string ResidentialAddress { get; set; }
        public string PostalAddress { get; set; }
        public string Cellphone { get; set; }
        public string EmailAddress { get; set; }

        /// <summary>
        /// Counts such as NumberOfPeople, NoOfRooms and NoOfStructures are text. Arithmetic or
        /// range checks need parsing first.
        /// </summary>
        public string NumberOfPeople { get; set; }
        public string AccountNoB { get; set; }
        public string TownName { get; set; }
        public string WardNo { get; set; }
        public string NoOfRooms { get; set; }
        public string StandNo { get; set; }
        public string NoOfStructures { get; set; }
        public string OwnerTenant { get; set; }
        public string RentPart { get; set; }
        public string TypeOfDwelling { get; set; }
        public string Electricity { get; set; }
        /// <summary>
        /// MonthlyElectricalSpend is text, so a value such as "350" must be parsed before any sum.
        /// </summary>
        public string MonthlyElectricalSpend { get; set; }
        public string ElectricityUse { get; set; }
        public string Water { get; set; }
        public string TypeWaterAccess { get; set; }
        public string Sanitation { get; set; }
        public string SanitationType { get; set; }

        /// <summary>
        /// Household members are fixed numbered columns, so at most two people fit in a row.
        /// </summary>
        public string IDNo1 { get; set; }
        public string Person1Name { get; set; }
        public string Person1Employed { get; set; }
        public string Person2Name { get; set; }
        public string Person2Employed { get; set; }
        public string Person2Income { get; set; }

        /// <summary>
        /// Each *Document column holds a path to an uploaded file. Moving or deleting files breaks
        /// these references.
        /// </summary>
        public string AccountHolderIdDocument { get; set; }
        public string MuncipalAccountDocument { get; set; }
        public string ProofOfIncomeDocument { get; set; }
        public string AffidavitDocument { get; set; }
        public string StatementOfIncomeDocument { get; set; }
        public string AttachedFile { get; set; }

        public string Declaration { get; set; }
        public string Signature { get; set; }

        /// <summary>
        /// Neither column has a default, so the saving code must set both.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
    }
}
