// Stand-in for Aspose.Email (paid, not served), namespace Aspose.Email.Mapi: MapiMessage is a view of a
// MailMessage (MimeKit); .msg files are read back through MailMessage.Load (MsgReader). MapiContact reads
// vCards with its own small parser and writes a .msg contact with MsgKit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;

namespace Aspose.Email.Mapi
{
    /// <summary>
    /// Exposes a MailMessage through MAPI-style read-only properties, and turns vCard files into a
    /// contact that can be written as an Outlook contact. MapiMessage keeps the MailMessage and
    /// reads its MimeMessage on each property access, so Attachments returns new MapiAttachment
    /// wrappers on every call. FromVCard unfolds continuation lines and splits each line at its
    /// first colon into parameters and value. It joins and decodes quoted-printable values, then
    /// fills the property sets. Save copies a subset of those fields into a MsgKit contact and uses
    /// ToText as its body.
    /// </summary>
    [Flags] public enum MapiMessageFlags { MSGFLAG_READ = 1, MSGFLAG_NRN_PENDING = 0x200 }
    public enum ContactSaveFormat { VCard, Msg }

    public class MailConversionOptions { public bool ConvertAsTnef { get; set; } }

    public class MapiMessage
    {
        internal MailMessage oMail;
        internal MapiMessageFlags eFlags;

        public static MapiMessage FromMailMessage(MailMessage message) => new MapiMessage { oMail = message };
        public static MapiMessage FromFile(string strPath) => FromMailMessage(MailMessage.Load(strPath));
        /// <summary>
        /// The options argument is ignored, and the result is a MIME round-trip copy; Aspose.Email
        /// applies these settings, such as ConvertAsTnef.
        /// </summary>
        public MailMessage ToMailMessage(MailConversionOptions options) => oMail.Clone();

        public string Subject => oMail.Subject;
        public string Body => oMail.oMime.TextBody ?? oMail.oMime.HtmlBody ?? "";
        public string BodyHtml => oMail.oMime.HtmlBody ?? "";
        public string DisplayTo => string.Join("; ", oMail.oMime.To.Mailboxes.Select(b => string.IsNullOrEmpty(b.Name) ? b.Address : b.Name));
        public string DisplayCc => string.Join("; ", oMail.oMime.Cc.Mailboxes.Select(b => string.IsNullOrEmpty(b.Name) ? b.Address : b.Name));
        public string SenderEmailAddress => oMail.oMime.From.Mailboxes.FirstOrDefault()?.Address ?? "";
        public List<MapiAttachment> Attachments => oMail.oMime.Attachments.Select(e => new MapiAttachment(e)).ToList();
        /// <summary>
        /// The flags are only OR-ed into eFlags, which nothing here reads or writes out; in
        /// Aspose.Email this call sets the message's flags property.
        /// </summary>
        public void SetMessageFlags(MapiMessageFlags eNewFlags) { eFlags |= eNewFlags; }
    }

    public class MapiAttachment
    {
        private readonly MimeEntity oPart;

        internal MapiAttachment(MimeEntity oEntity)
        {
            oPart = oEntity;
            LongFileName = (oEntity as MimePart)?.FileName ?? oEntity.ContentType.Name
                ?? (oEntity is MessagePart oMsgPart ? (oMsgPart.Message?.Subject ?? "message") + ".eml" : "attachment");
            FileName = DisplayName = LongFileName;
        }

        public string FileName { get; set; }
        public string LongFileName { get; set; }
        public string DisplayName { get; set; }

        /// <summary>Writes the decoded content (an attached message as MIME).</summary>
        public void Save(string strPath)
        {
            using (FileStream fs = File.Create(strPath))
            {
                if (oPart is MimePart oMimePart)
                    oMimePart.Content?.DecodeTo(fs);
                else if (oPart is MessagePart oMsgPart)
                    oMsgPart.Message?.WriteTo(fs);
            }
        }
    }

    #region Contact property sets (only the members the program reads)
    public class MapiContactNamePropertySet { public string DisplayName, DisplayNamePrefix, GivenName, MiddleName, Surname, Generation; }
    public class MapiContactPersonalInfoPropertySet { public string BusinessHomePage, Gender, Notes; }
    public class MapiContactProfessionalPropertySet { public string CompanyName, DepartmentName, Title; }
    public class MapiContactElectronicAddress { public string EmailAddress, FaxNumber; }
    public class MapiContactElectronicAddressPropertySet
    {
        public MapiContactElectronicAddress Email1 = new MapiContactElectronicAddress(), Email2 = new MapiContactElectronicAddress(),
            Email3 = new MapiContactElectronicAddress(), BusinessFax = new MapiContactElectronicAddress();
    }
    public class MapiContactTelephonePropertySet { public string BusinessTelephoneNumber, Business2TelephoneNumber, HomeTelephoneNumber, Home2TelephoneNumber, MobileTelephoneNumber; }
    public class MapiContactPhysicalAddress { public string Address, Street, City, StateOrProvince, PostalCode, Country; }
    public class MapiContactPhysicalAddressPropertySet { public MapiContactPhysicalAddress WorkAddress = new MapiContactPhysicalAddress(), HomeAddress = new MapiContactPhysicalAddress(); }
    #endregion

    public class MapiContact
    {
        public MapiContactNamePropertySet NameInfo { get; } = new MapiContactNamePropertySet();
        public MapiContactPersonalInfoPropertySet PersonalInfo { get; } = new MapiContactPersonalInfoPropertySet();
        public MapiContactProfessionalPropertySet ProfessionalInfo { get; } = new MapiContactProfessionalPropertySet();
        public MapiContactElectronicAddressPropertySet ElectronicAddresses { get; } = new MapiContactElectronicAddressPropertySet();
        public MapiContactTelephonePropertySet Telephones { get; } = new MapiContactTelephonePropertySet();
        public MapiContactPhysicalAddressPropertySet PhysicalAddresses { get; } = new MapiContactPhysicalAddressPropertySet();
        internal byte[] bPhoto;

        #region vCard reading
        /// <summary>Reads the first vCard in the file (2.1, 3.0 or 4.0): FN, N, ORG, TITLE, EMAIL, TEL, ADR, URL, NOTE, GENDER, PHOTO.</summary>
        public static MapiContact FromVCard(string strPath)
        {
            MapiContact oContact = new MapiContact();
            string[] lstLines = Regex.Replace(File.ReadAllText(strPath), "\r?\n[ \t]", "").Split('\n');
            int iEmail = 0;
            for (int i = 0; i < lstLines.Length; i++)
            {
                string strLine = lstLines[i].TrimEnd('\r');
                int iColon = strLine.IndexOf(':');
                if (iColon < 1)
                    continue;
                string strParams = strLine.Substring(0, iColon).ToUpperInvariant();
                string strName = strParams.Split(';')[0];
                strName = strName.Substring(strName.IndexOf('.') + 1);
                string strValue = strLine.Substring(iColon + 1);
                if (strParams.Contains("QUOTED-PRINTABLE"))
                {
                    while (strValue.EndsWith("=") && i + 1 < lstLines.Length)
                        strValue = strValue.Substring(0, strValue.Length - 1) + lstLines[++i].TrimEnd('\r');
                    strValue = DecodeQuotedPrintable(strValue, strParams);
                }
                if (strName == "END")
                    break;
                string[] lstParts = Regex.Split(strValue, @"(?<!\\);").Select(Unescape).ToArray();
                Func<int, string> Part = n => n < lstParts.Length && lstParts[n].Length > 0 ? lstParts[n] : null;
                switch (strName)
                {
                    case "FN": oContact.NameInfo.DisplayName = Unescape(strValue); break;
                    case "N":
                        oContact.NameInfo.Surname = Part(0); oContact.NameInfo.GivenName = Part(1); oContact.NameInfo.MiddleName = Part(2);
                        oContact.NameInfo.DisplayNamePrefix = Part(3); oContact.NameInfo.Generation = Part(4);
                        break;
                    case "ORG": oContact.ProfessionalInfo.CompanyName = Part(0); oContact.ProfessionalInfo.DepartmentName = Part(1); break;
                    case "TITLE": oContact.ProfessionalInfo.Title = Unescape(strValue); break;
                    case "URL": oContact.PersonalInfo.BusinessHomePage = oContact.PersonalInfo.BusinessHomePage ?? Unescape(strValue); break;
                    case "NOTE": oContact.PersonalInfo.Notes = Unescape(strValue); break;
                    case "GENDER": case "X-GENDER": oContact.PersonalInfo.Gender = Part(0); break;
                    case "EMAIL":
                        MapiContactElectronicAddress[] lstEmails = { oContact.ElectronicAddresses.Email1, oContact.ElectronicAddresses.Email2, oContact.ElectronicAddresses.Email3 };
                        if (iEmail < 3)
                            lstEmails[iEmail++].EmailAddress = strValue.Trim();
                        break;
                    case "TEL": oContact.AddTelephone(strParams, strValue.Trim()); break;
                    case "ADR":
                        MapiContactPhysicalAddress oAddress = strParams.Contains("WORK") ? oContact.PhysicalAddresses.WorkAddress : oContact.PhysicalAddresses.HomeAddress;
                        oAddress.Street = string.Join(" ", new[] { Part(0), Part(1), Part(2) }.Where(s => s != null));
                        oAddress.City = Part(3); oAddress.StateOrProvince = Part(4); oAddress.PostalCode = Part(5); oAddress.Country = Part(6);
                        string strCityLine = string.Join(" ", new[] { oAddress.City == null ? null : oAddress.City + (oAddress.StateOrProvince == null ? "" : ","), oAddress.StateOrProvince, oAddress.PostalCode }.Where(s => s != null));
                        oAddress.Address = string.Join("\r\n", new[] { oAddress.Street, strCityLine, oAddress.Country }.Where(s => !string.IsNullOrEmpty(s)));
                        break;
                    case "PHOTO":
                        try
                        {
                            if (strValue.StartsWith("data:"))
                                oContact.bPhoto = Convert.FromBase64String(strValue.Substring(strValue.IndexOf(',') + 1));
                            else if (strParams.Contains("ENCODING=B") || strParams.Contains("BASE64"))
                                oContact.bPhoto = Convert.FromBase64String(strValue.Trim());
                        }
                        catch (FormatException) { }
                        break;
                }
            }
            if (string.IsNullOrEmpty(oContact.NameInfo.DisplayName))
                oContact.NameInfo.DisplayName = string.Join(" ", new[] { oContact.NameInfo.DisplayNamePrefix, oContact.NameInfo.GivenName, oContact.NameInfo.MiddleName, oContact.NameInfo.Surname, oContact.NameInfo.Generation }.Where(s => !string.IsNullOrEmpty(s)));
            return oContact;
        }

        /// <summary>FAX goes to the business fax, CELL to mobile, WORK to the two business numbers, anything else to the two home numbers.</summary>
        private void AddTelephone(string strParams, string strNumber)
        {
            if (strParams.Contains("FAX"))
                ElectronicAddresses.BusinessFax.FaxNumber = ElectronicAddresses.BusinessFax.FaxNumber ?? strNumber;
            else if (strParams.Contains("CELL") || strParams.Contains("MOBILE"))
                Telephones.MobileTelephoneNumber = Telephones.MobileTelephoneNumber ?? strNumber;
            else if (strParams.Contains("WORK"))
            {
                if (Telephones.BusinessTelephoneNumber == null) Telephones.BusinessTelephoneNumber = strNumber;
                else if (Telephones.Business2TelephoneNumber == null) Telephones.Business2TelephoneNumber = strNumber;
            }
            else if (Telephones.HomeTelephoneNumber == null) Telephones.HomeTelephoneNumber = strNumber;
            else if (Telephones.Home2TelephoneNumber == null) Telephones.Home2TelephoneNumber = strNumber;
        }

        private static string Unescape(string strValue) =>
            Regex.Replace(strValue, @"\\([nN,;:\\])", m => m.Groups[1].Value == "n" || m.Groups[1].Value == "N" ? "\r\n" : m.Groups[1].Value);

        private static string DecodeQuotedPrintable(string strValue, string strParams)
        {
            Match mCharset = Regex.Match(strParams, "CHARSET=([^;:]+)");
            Encoding oEncoding = Encoding.UTF8;
            try { if (mCharset.Success) oEncoding = Encoding.GetEncoding(mCharset.Groups[1].Value); } catch (ArgumentException) { }
            List<byte> lstBytes = new List<byte>();
            for (int i = 0; i < strValue.Length; i++)
            {
                if (strValue[i] == '=' && i + 2 < strValue.Length && Uri.IsHexDigit(strValue[i + 1]) && Uri.IsHexDigit(strValue[i + 2]))
                {
                    lstBytes.Add(Convert.ToByte(strValue.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                    lstBytes.AddRange(oEncoding.GetBytes(strValue[i].ToString()));
            }
            return oEncoding.GetString(lstBytes.ToArray());
        }
        #endregion

        #region Writing
        /// <summary>The contact as text lines, used as the body of the written .msg.</summary>
        internal string ToText()
        {
            StringBuilder sb = new StringBuilder();
            Action<string, string> Line = (strLabel, strValue) => { if (!string.IsNullOrEmpty(strValue)) sb.Append(strLabel).Append(": ").Append(strValue.Replace("\r\n", ", ")).Append("\r\n"); };
            Line("Full Name", NameInfo.DisplayName);
            Line("Company", ProfessionalInfo.CompanyName);
            Line("Department", ProfessionalInfo.DepartmentName);
            Line("Job Title", ProfessionalInfo.Title);
            Line("E-mail", ElectronicAddresses.Email1.EmailAddress);
            Line("E-mail 2", ElectronicAddresses.Email2.EmailAddress);
            Line("E-mail 3", ElectronicAddresses.Email3.EmailAddress);
            Line("Web Page", PersonalInfo.BusinessHomePage);
            Line("Business", Telephones.BusinessTelephoneNumber);
            Line("Business 2", Telephones.Business2TelephoneNumber);
            Line("Home", Telephones.HomeTelephoneNumber);
            Line("Home 2", Telephones.Home2TelephoneNumber);
            Line("Mobile", Telephones.MobileTelephoneNumber);
            Line("Business Fax", ElectronicAddresses.BusinessFax.FaxNumber);
            Line("Business Address", PhysicalAddresses.WorkAddress.Address);
            Line("Home Address", PhysicalAddresses.HomeAddress.Address);
            Line("Notes", PersonalInfo.Notes);
            return sb.ToString();
        }

        /// <summary>Writes an Outlook contact (.msg, IPM.Contact) with MsgKit; a VCard request is written as a .msg too.</summary>
        public void Save(string strPath, ContactSaveFormat eFormat)
        {
            // eFormat is never read, so both formats produce a .msg, whereas Aspose.Email writes
            // vCard text for ContactSaveFormat.VCard.
            string strName = NameInfo.DisplayName ?? "";
            using (MsgKit.Contact oMsg = new MsgKit.Contact(new MsgKit.Sender(ElectronicAddresses.Email1.EmailAddress ?? "", strName), strName))
            {
                oMsg.GivenName = NameInfo.GivenName;
                oMsg.MiddleName = NameInfo.MiddleName;
                oMsg.SurName = NameInfo.Surname;
                oMsg.Generation = NameInfo.Generation;
                oMsg.Title = ProfessionalInfo.Title;
                oMsg.DepartmentName = ProfessionalInfo.DepartmentName;
                oMsg.MobileTelephoneNumber = Telephones.MobileTelephoneNumber;
                oMsg.OfficeTelephoneNumber = Telephones.BusinessTelephoneNumber;
                oMsg.PrimaryFaxNumber = ElectronicAddresses.BusinessFax.FaxNumber;
                oMsg.PersonalHomePage = PersonalInfo.BusinessHomePage;
                if (!string.IsNullOrEmpty(ElectronicAddresses.Email1.EmailAddress))
                    oMsg.Email1 = new MsgKit.Address(ElectronicAddresses.Email1.EmailAddress, strName);
                if (bPhoto != null)
                    oMsg.ContactPicture = bPhoto;
                oMsg.BodyText = ToText();
                oMsg.Save(strPath);
            }
        }
        #endregion
    }
}
