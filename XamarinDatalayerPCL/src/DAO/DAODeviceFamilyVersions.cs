/*
 * Carries one version range of a device family together with the protocol and functional
 * extensions valid for it and a text for each flash code and warning code of that range. The
 * object is a plain data holder: every member is an auto-property, and only the two extension
 * lists are given a starting value.
 */
using XamarinDatalayerPCL.Enums;

namespace XamarinDatalayerPCL.DAO
{
    /// <summary>
    /// Eine Version einer Gerätefamilie (aus FamilieVersionen2 bzw. FamilieVersionen, von DiagnosticDatabase.ConvertToFamilyVersion gefüllt):
    /// Versionsbereich, Protokoll- und Funktionserweiterungen, Blinkcodes (Fc11..Fc66) und Warncodes (Wc11..Wc66).
    /// </summary>
    public class DAODeviceFamilyVersions
    {
        /// <summary>
        /// Key of this version entry and key of the family it belongs to.
        /// </summary>
        public int FamVersion_ID { get; set; }
        public int Familie_ID { get; set; }

        /// <summary>
        /// Range bounds are held in two forms, as double here and as System.Version below, and the
        /// two compare differently: as Version 5.10 is above 5.9, but as double 5.10 equals 5.1 and
        /// is below 5.9.
        /// </summary>
        public double vonVersion { get; set; }
        public double bisVersion { get; set; }
        public Version vonVersion5 { get; set; }
        public Version bisVersion5 { get; set; }

        /// <summary>
        /// Both lists start empty rather than null, so Contains checks work on a fresh object
        /// unless a caller assigns null.
        /// </summary>
        public List<EnumProtocolExtensions> Protokollerweiterungen { get; set; } = new List<EnumProtocolExtensions>();
        public List<EnumFunctionalExtensions> Funktionserweiterungen { get; set; } = new List<EnumFunctionalExtensions>();

        /// <summary>
        /// Flash code texts, each named by two digits from 1 to 6, giving 36 properties Fc11 to
        /// Fc66 with no gaps; a text that is never set stays null.
        /// </summary>
        public string Fc11 { get; set; }
        public string Fc12 { get; set; }
        public string Fc13 { get; set; }
        public string Fc14 { get; set; }
        public string Fc15 { get; set; }
        public string Fc16 { get; set; }
        public string Fc21 { get; set; }
        public string Fc22 { get; set; }
        public string Fc23 { get; set; }
        public string Fc24 { get; set; }
        public string Fc25 { get; set; }
        public string Fc26 { get; set; }
        public string Fc31 { get; set; }
        public string Fc32 { get; set; }
        public string Fc33 { get; set; }
        public string Fc34 { get; set; }
        public string Fc35 { get; set; }
        public string Fc36 { get; set; }
        public string Fc41 { get; set; }
        public string Fc42 { get; set; }
        public string Fc43 { get; set; }
        public string Fc44 { get; set; }
        public string Fc45 { get; set; }
        public string Fc46 { get; set; }
        public string Fc51 { get; set; }
        public string Fc52 { get; set; }
        public string Fc53 { get; set; }
        public string Fc54 { get; set; }
        public string Fc55 { get; set; }
        public string Fc56 { get; set; }
        public string Fc61 { get; set; }
        public string Fc62 { get; set; }
        public string Fc63 { get; set; }
        public string Fc64 { get; set; }
        public string Fc65 { get; set; }
        public string Fc66 { get; set; }

        /// <summary>
        /// Warning code texts in the same 6 by 6 naming scheme as the flash codes, Wc11 to Wc66.
        /// </summary>
        public string Wc11 { get; set; }
        public string Wc12 { get; set; }
        public string Wc13 { get; set; }
        public string Wc14 { get; set; }
        public string Wc15 { get; set; }
        public string Wc16 { get; set; }
        public string Wc21 { get; set; }
        public string Wc22 { get; set; }
        public string Wc23 { get; set; }
        public string Wc24 { get; set; }
        public string Wc25 { get; set; }
        public string Wc26 { get; set; }
        public string Wc31 { get; set; }
        public string Wc32 { get; set; }
        public string Wc33 { get; set; }
        public string Wc34 { get; set; }
        public string Wc35 { get; set; }
        public string Wc36 { get; set; }
        public string Wc41 { get; set; }
        public string Wc42 { get; set; }
        public string Wc43 { get; set; }
        public string Wc44 { get; set; }
        public string Wc45 { get; set; }
        public string Wc46 { get; set; }
        public string Wc51 { get; set; }
        public string Wc52 { get; set; }
        public string Wc53 { get; set; }
        public string Wc54 { get; set; }
        public string Wc55 { get; set; }
        public string Wc56 { get; set; }
        public string Wc61 { get; set; }
        public string Wc62 { get; set; }
        public string Wc63 { get; set; }
        public string Wc64 { get; set; }
        public string Wc65 { get; set; }
        public string Wc66 { get; set; }
    }
}
