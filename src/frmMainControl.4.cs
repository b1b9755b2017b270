 /*
  * Builds text for exported items: one comma-separated row of a MAPI contact's fields, and a
  * file-name stem for a mail message. getVCardString reads the contact group by group and passes
  * each text value through CsvText before wrapping it in double quotes. Every group sits in its
  * own try block whose catch writes the same number of empty quoted fields, and fixed empty
  * columns are bare commas, so a missing group does not shift later fields. getMailMessageById
  * strips characters not allowed in file names from the subject and sender, splits the date into
  * parts, and joins them in the order chosen by the FileNameFormat selector.
  */
 using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security;
using Aspose.Email.Mapi;
using Aspose.Email;

namespace QuadeRio
{
    public partial class frmMainControl : System.Windows.Forms.Form
    {
        // The naming pattern selector is FileNameFormat.
        int cc8a57b9fa09ec207932643975967a910 { get { return FileNameFormat; } }

        /// <summary>A contact's text for a quoted field: a double quote in it is doubled.</summary>
        private static string CsvText(string strText)
        {
            // A null value becomes an empty string, so missing contact fields still give an empty
            // quoted field. For example, Say "hi" becomes Say ""hi"", which keeps the quote inside
            // the surrounding quoted field.
            return (strText ?? string.Empty).Replace("\"", "\"\"");
        }

        /// <summary>
        /// The returned row has no line break and ends with a trailing comma after the Notes field.
        /// The column positions are fixed by the order of the appends below, so adding or removing
        /// an append moves every later field.
        /// </summary>
        private string getVCardString(MapiContact cloneContact)
        {
            // The row is built up in this string. It is returned even if the outer catch fires, so
            // a failure there gives a shorter row rather than an exception.
            string strRet = string.Empty;
            try
            {
                // These are chars, so the append lines work only because strRet comes first:
                // string plus char is concatenation. An expression beginning with two chars would
                // add their numeric values instead.
                char strInvertedComma = '"';
                char strComma = ',';

                try
                {
                    // If NameInfo is null, this first line throws before anything is appended, and
                    // the catch then writes all five name fields as empty.
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.NameInfo.DisplayNamePrefix) + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.NameInfo.GivenName) + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.NameInfo.MiddleName) + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.NameInfo.Surname) + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.NameInfo.Generation) + strInvertedComma + strComma;
                }
                catch
                {
                    // Five empty quoted fields, one for each field the try block writes, so the
                    // later columns stay where they are.
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                }

                try
                {
                    // Company, department and title form one group. A null ProfessionalInfo sends
                    // control to the catch, which writes three empty fields.
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.ProfessionalInfo.CompanyName) + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.ProfessionalInfo.DepartmentName) + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.ProfessionalInfo.Title) + strInvertedComma + strComma;
                }
                catch
                {
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                }

                try
                {
                    // The work street has its own try block, so a failure here does not drop the
                    // city, state, postal code and country that follow.
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.PhysicalAddresses.WorkAddress.Street) + strInvertedComma + strComma;
                }
                catch
                {
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                }
                // These two bare commas are fixed empty columns between the work street and the
                // work city.
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                try
                {
                    // A null WorkAddress throws on the first of these lines, and the catch writes
                    // four empty fields in place of city, state, postal code and country.
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.PhysicalAddresses.WorkAddress.City) + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.PhysicalAddresses.WorkAddress.StateOrProvince) + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.PhysicalAddresses.WorkAddress.PostalCode) + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.PhysicalAddresses.WorkAddress.Country) + strInvertedComma + strComma;
                }
                catch
                {
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                }

                try
                {
                    // The home address uses the same layout as the work address: street, two empty
                    // columns, then city, state, postal code and country.
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.PhysicalAddresses.HomeAddress.Street) + strInvertedComma + strComma;
                }
                catch
                {
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                }
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                try
                {
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.PhysicalAddresses.HomeAddress.City) + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.PhysicalAddresses.HomeAddress.StateOrProvince) + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.PhysicalAddresses.HomeAddress.PostalCode) + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.PhysicalAddresses.HomeAddress.Country) + strInvertedComma + strComma;
                }
                catch
                {
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                }

                // Eight fixed empty columns come between the home address and the business fax.
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;

                // Fax and business phone have a try block each, so a contact with no BusinessFax
                // still keeps its business phone number.
                try
                {
                    // A contact with no BusinessFax throws here, and the catch writes one empty
                    // field.
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.ElectronicAddresses.BusinessFax.FaxNumber) + strInvertedComma + strComma;
                }
                catch
                {
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                }
                try
                {
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.Telephones.BusinessTelephoneNumber) + strInvertedComma + strComma;
                }
                catch
                {
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                }

                // Five fixed empty columns come between the business phone and the home phone.
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma; 

                try
                {
                    // The home, mobile and email values each sit in their own try block with a
                    // single empty field as fallback.
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.Telephones.HomeTelephoneNumber) + strInvertedComma + strComma;
                }
                catch
                {
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                }
                strRet = strRet + strComma;
                strRet = strRet + strComma;                         

                try
                {
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.Telephones.MobileTelephoneNumber) + strInvertedComma + strComma;
                }
                catch
                {
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                }
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;

                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;

                // These columns are written the same way for every contact: an empty quoted field
                // and the fixed text "Other" twice, with two empty columns between them.
                strRet = strRet + strInvertedComma + "" + strInvertedComma + strComma;
                strRet = strRet + strInvertedComma + "Other" + strInvertedComma + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strInvertedComma + "Other" + strInvertedComma + strComma;

                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;

                try
                {
                    // Only Email1 is exported. A null Email1 throws here, and the catch writes one
                    // empty field.
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.ElectronicAddresses.Email1.EmailAddress) + strInvertedComma + strComma;
                }
                catch
                {
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                }
                // The fixed text "Other" and an empty quoted field follow the email address for
                // every contact.
                strRet = strRet + strInvertedComma + "Other" + strInvertedComma + strComma;
                strRet = strRet + strInvertedComma + "" + strInvertedComma + strComma;

                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma; 
                strRet = strRet + strComma;

                try
                {
                    // Gender is written using its own ToString text, inside quotes.
                    strRet = strRet + strInvertedComma + cloneContact.PersonalInfo.Gender + strInvertedComma + strComma;
                }
                catch
                {
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                }
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;

                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                strRet = strRet + strComma;
                try
                {
                    // Notes is the last field of the row. The comma appended after it gives the
                    // row its trailing comma.
                    strRet = strRet + strInvertedComma + CsvText(cloneContact.PersonalInfo.Notes) + strInvertedComma + strComma;
                }
                catch
                {
                    strRet = strRet + strInvertedComma + strInvertedComma + strComma;
                } 
            }
            catch
            {

            }
            // The caller receives one row's text. Any line break between rows has to be added by
            // the caller.
            return strRet;
        }

        /// <summary>
        /// Returns a file-name stem with no extension. The subject, sender and date sections each
        /// have their own try block, so a failure in one leaves that part empty while the others
        /// are still used.
        /// </summary>
        private string getMailMessageById(MailMessage currentMessage, int intMessageId, string sourceFileName)
        {
            // Every part starts empty, so a part that cannot be read adds nothing to the name,
            // apart from the separators around it.
            string retName = string.Empty;
            string messageSubject = string.Empty;
            string messageFrom = string.Empty;
            string messageDateDay = string.Empty;
            string messageDateMonth = string.Empty;
            string messageDateYear = string.Empty;
            string messageDateHour = string.Empty;
            string messageDateMinute = string.Empty;
            string messageDateSecond = string.Empty;

            try
            {
                // A null Subject throws here and is caught, so the subject part stays empty. An
                // empty subject is also left empty.
                if (currentMessage.Subject.ToString().Length > 0)
                {
                    messageSubject = currentMessage.Subject.ToString();

                    // These replacements turn characters that Windows does not allow in file
                    // names, control characters (tab, newline, carriage return) among them, into
                    // underscores. For example, the subject "Re: a/b" becomes "Re_ a_b".
                    messageSubject = messageSubject.Replace(':', '_');
                    messageSubject = messageSubject.Replace('*', '_');
                    messageSubject = messageSubject.Replace('?', '_');
                    messageSubject = messageSubject.Replace('>', '_');
                    messageSubject = messageSubject.Replace('<', '_');
                    messageSubject = messageSubject.Replace('|', '_');
                    messageSubject = messageSubject.Replace('"', '_');
                    messageSubject = messageSubject.Replace('\\', '_');
                    messageSubject = messageSubject.Replace('/', '_');
                    messageSubject = messageSubject.Replace('\t', '_');
                    messageSubject = messageSubject.Replace('\n', '_');
                    // This pattern replaces every remaining control character, carriage return
                    // among them, with an underscore.
                    messageSubject = System.Text.RegularExpressions.Regex.Replace(messageSubject, @"\p{Cc}", "_");
                }
            }
            catch
            {
            }
            try
            {
                // The sender gets the same character replacements as the subject. A null From
                // throws and is caught, leaving the sender part empty.
                if (currentMessage.From.ToString().Length > 0)
                {
                    messageFrom = currentMessage.From.ToString();

                    messageFrom = messageFrom.Replace(':', '_');
                    messageFrom = messageFrom.Replace('*', '_');
                    messageFrom = messageFrom.Replace('?', '_');
                    messageFrom = messageFrom.Replace('>', '_');
                    messageFrom = messageFrom.Replace('<', '_');
                    messageFrom = messageFrom.Replace('|', '_');
                    messageFrom = messageFrom.Replace('"', '_');
                    messageFrom = messageFrom.Replace('\\', '_');
                    messageFrom = messageFrom.Replace('/', '_');
                    messageFrom = messageFrom.Replace('\t', '_');
                    messageFrom = messageFrom.Replace('\n', '_');
                    messageFrom = System.Text.RegularExpressions.Regex.Replace(messageFrom, @"\p{Cc}", "_");
                }
            }
            catch
            {
            }
            // setting date
            try
            {
                // The date parts are not zero-padded: day 5 and month 3 give "5" and "3".
                messageDateDay = currentMessage.Date.Day.ToString();
                messageDateMonth = currentMessage.Date.Month.ToString();
                messageDateYear = currentMessage.Date.Year.ToString();

                // Patterns 6 and 7 join the hour and minute with no separator, so they pad both
                // to two digits there: 14:05 becomes "1405" and 1:45 "0145".
                messageDateHour = currentMessage.Date.Hour.ToString();
                // If Date cannot be read, all six parts stay empty, and a pattern such as selector
                // 1 gives the subject followed by three underscores.
                messageDateMinute = currentMessage.Date.Minute.ToString();
                messageDateSecond = currentMessage.Date.Second.ToString();
            }
            catch
            {
            }

            // Each selector value from 0 to 10 picks one pattern, and any other value returns an
            // empty string. For example, with the subject "Report", day 5, month 3 and year 2024,
            // selector 1 gives "Report_5_3_2024". Selector 10 gives only the digits of
            // intMessageId, such as "42".
            if (cc8a57b9fa09ec207932643975967a910 == 0)
            {
                // 1. Original Name
                string tempFileName = string.Empty;
                // No try block surrounds this call, so sourceFileName must not be null when
                // selector 0 is used.
                int wh = sourceFileName.LastIndexOf('\\');
                // A path with no backslash leaves tempFileName empty, so selector 0 then returns
                // an empty name.
                if (wh != -1)
                {
                    tempFileName = sourceFileName.Substring(wh + 1);
                    // Only the text after the last dot is removed: "C:\mail\a.b.eml" gives "a.b".
                    // A name with no dot is kept whole.
                    wh = tempFileName.ToString().LastIndexOf('.');
                    if (wh != -1) tempFileName = tempFileName.ToString().Substring(0, wh);
                }
                retName = tempFileName;
            }
            else if (cc8a57b9fa09ec207932643975967a910 == 1)
            {
                // 2. Subject_Day_Month_Year
                retName = messageSubject + "_" + messageDateDay + "_" + messageDateMonth + "_" + messageDateYear;
            }
            else if (cc8a57b9fa09ec207932643975967a910 == 2)
            {
                // 3. Sender_Subject_Year_Month_Day
                retName = messageFrom + "_" + messageSubject + "_" +
                          messageDateYear + "_" + messageDateMonth + "_" + messageDateDay;
            }
            else if (cc8a57b9fa09ec207932643975967a910 == 3)
            {
                // 4. Sender_Subject_Day_Month_Year
                retName = messageFrom + "_" + messageSubject + "_" +
                          messageDateDay + "_" + messageDateMonth + "_" + messageDateYear;
            }
            else if (cc8a57b9fa09ec207932643975967a910 == 4)
            {
                // 5. Day_Month_Year_Sender_Subject
                retName = messageDateDay + "_" + messageDateMonth + "_" + messageDateYear + "_" +
                          messageFrom + "_" + messageSubject;
            }
            else if (cc8a57b9fa09ec207932643975967a910 == 5)
            {
                // 6. Year_Month_Day_Hour_Minute_Second_Sender_Subject
                retName = messageDateYear + "_" + messageDateMonth + "_" + messageDateDay + "_" +
                          messageDateHour + "_" + messageDateMinute + "_" + messageDateSecond + "_" +
                          messageFrom + "_" + messageSubject;
            }
            else if (cc8a57b9fa09ec207932643975967a910 == 6)
            {
                // 7. Year_Month_Day_HourMinute
                retName = messageDateYear + "_" + messageDateMonth + "_" + messageDateDay + "_" +
                          messageDateHour.PadLeft(2, '0') + messageDateMinute.PadLeft(2, '0');
            }
            else if (cc8a57b9fa09ec207932643975967a910 == 7)
            {
                // 8. Sender_Year_Month_Day_HourMinute
                retName = messageFrom + "_" + messageDateYear + "_" + messageDateMonth + "_" + messageDateDay + "_" +
                          messageDateHour.PadLeft(2, '0') + messageDateMinute.PadLeft(2, '0');
            }
            else if (cc8a57b9fa09ec207932643975967a910 == 8)
            {
                // 9. Month_Day_Year_Subject_Sender
                retName = messageDateMonth + "_" + messageDateDay + "_" + messageDateYear + "_" +
                          messageSubject + "_" + messageFrom;
            }
            else if (cc8a57b9fa09ec207932643975967a910 == 9)
            {
                // 10. Year_Month_Day_Sender_Subject
                retName = messageDateYear + "_" + messageDateMonth + "_" + messageDateDay + "_" +
                          messageFrom + "_" + messageSubject;
            }
            else if (cc8a57b9fa09ec207932643975967a910 == 10) retName = intMessageId.ToString();
            // The stem is returned as built. It may be empty, and this method does not check that
            // the name is unique.
            return retName;
        }
    }
}
