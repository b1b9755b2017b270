/*
 * Converts a text file of concatenated vCards into contact output in the format chosen by
 * iSavingType: a PST folder item, MSG, EML, HTML or MHT, MBOX, PDF, XPS, DOC, RTF or CSV rows.
 * ReadFolderStructureCsv first prepares any per-folder output file, either an MBOX writer kept in
 * the shared writer field or a CSV file with a header row. It then cuts each BEGIN:VCARD…END:VCARD
 * block out of the source text, parses it into a MapiContact through a temporary .vcf file, and
 * renders the contact as an HTML card inside a MailMessage. Each branch then writes that message,
 * or the contact itself, usually under a name from GetFileSpecificName with a numbered fallback.
 * The running count in DemoTotalMailExported, the progress bar, the blDemo cap and lstNotConverted
 * are shared form state touched for every card.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Storage.Mbox;
using NReco.PdfGenerator;
using iTextSharp.text.pdf;
using Aspose.Email;

namespace QuadeRio
{
    public partial class frmMainControl : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reads and writes DemoTotalMailExported, so the vCard counter is the same storage that
        /// other code in the form sees under that name. Nothing in this method resets it, so each
        /// call continues from the value the previous call left, and the demo cap inside the card
        /// loop compares against that running total rather than a per-file count.
        /// </summary>
        int iConVCardnum { get { return DemoTotalMailExported; } set { DemoTotalMailExported = value; } }
        /// <summary>
        /// Read-only view of iSavingSubType. Two values matter in this method: 4 changes the EML
        /// output path, and 8 turns the HTML target into a single MHT file per contact. Any other
        /// value leaves those branches on their default path, and the remaining branches ignore it.
        /// </summary>
        int iTargetLanguageIndex { get { return iSavingSubType; } }
        /// <summary>
        /// Alias of the shared writer field. The MBOX branch writes to whatever writer this holds,
        /// so a writer opened during one call is reused by later calls unless it is replaced; this
        /// method replaces it only when it finds the target .Mbox file missing.
        /// </summary>
        MboxrdStorageWriter mbWriter { get { return writer; } set { writer = value; } }
        /// <summary>
        /// Alias of the shared useOffice field, used only by the DOC and RTF branches to turn the
        /// generated HTML file into a Word or RTF document. Nothing here creates it, so it has to
        /// be set up before those saving types are chosen; otherwise the conversion throws into the
        /// branch's empty catch.
        /// </summary>
        SautinSoft.UseOffice officeConverter { get { return useOffice; } set { useOffice = value; } }

        /// <summary>
        /// Thin wrapper that hands the message, the number and the source path unchanged to
        /// getMailMessageById and returns its result. Callers treat the result as a bare file name:
        /// they add a folder and an extension, then fall back to a numbered name when that file
        /// already exists or cannot be created.
        /// </summary>
        private string GetFileSpecificName(MailMessage currentMessage, int intMessageId, string sourceFileName)
        {
            return getMailMessageById(currentMessage, intMessageId, sourceFileName);
        }

        /// <summary>
        /// Processes one source file of vCards. num becomes each contact's SNo and the number used
        /// in fallback and collision file names; iSavingType picks the output branch;
        /// folderInfo_Write is used only by the PST branch; folderPath is the output directory and
        /// also supplies the MBOX or CSV file name; strTreePath is the file that is read and the
        /// path written to the error list.
        /// </summary>
        public void ReadFolderStructureCsv(int num,int iSavingType, FolderInfo folderInfo_Write, string folderPath, string strTreePath, string strCurrentFolder)
        {

            // Everything is wrapped so that no exception escapes to the caller. Failures while
            // reading or converting cards are recorded by the inner handlers, while anything
            // thrown outside them, such as during the MBOX or CSV set-up, is dropped without an
            // entry in lstNotConverted.
            try
            {
                //Saving Types
                string csvPath = String.Empty;

                #region - MBOX
                // MBOX set-up runs once per call, before any card is read, so the per-card MBOX
                // branch can write straight to the open writer without checking for a file.
                if (iSavingType == 4)//MBOX
            {
                string folderName = string.Empty;
                // The output name is the last segment of folderPath. For C:\Out\Inbox the last
                // backslash is at index 6, folderName becomes Inbox and the file is
                // C:\Out\Inbox\\Inbox.Mbox, because the verbatim literal adds two backslashes.
                // With no backslash at all, folderName stays empty and the file is named just
                // .Mbox inside folderPath.
                int iIndex_BS = folderPath.LastIndexOf("\\");
                if (iIndex_BS != -1)
                    folderName = folderPath.Substring((iIndex_BS + 1));
                string convertMessagesToMBOX1 = folderPath + @"\\" + folderName + ".Mbox";
                // A new writer is opened only when the .Mbox file does not exist yet. When it
                // already exists, the current writer is kept as it is and new messages go to
                // whichever file that writer was opened on.
                if (!File.Exists(convertMessagesToMBOX1))
                {
                    // Any previous writer is disposed before the field is overwritten, so its file
                    // is released and its content finished before the next folder's writer takes
                    // its place.
                    if (mbWriter != null)
                    {
                        mbWriter.Dispose();
                        mbWriter = null;
                    }
                    mbWriter = new Aspose.Email.Storage.Mbox.MboxrdStorageWriter(convertMessagesToMBOX1, false);
                }

                }
            #endregion
            #region - CSV

                else if (iSavingType == 9)//CSV
                {
                    // Same folder-name rule as the MBOX set-up: folderPath, two backslashes, the
                    // last segment of folderPath and .Csv. csvPath keeps the result for the
                    // per-card CSV rows.
                    string folderName1 = string.Empty;
                    int iIndex_BS1 = folderPath.LastIndexOf("\\");
                    if (iIndex_BS1 != -1)
                        folderName1 = folderPath.Substring((iIndex_BS1 + 1));
                    string convertMessagesToCSV1 = folderPath + @"\\" + folderName1 + ".Csv";
                    csvPath = convertMessagesToCSV1;

                    // The header is written only when the file is new, so several calls for the
                    // same folder share one header. It has twelve columns and no trailing newline,
                    // which is why each data row later starts by appending a newline; WriteAllText
                    // would replace existing content, but it runs only when there is none.
                    if (!File.Exists(convertMessagesToCSV1))
                    {
                        string strHeading = "SNo" + "," + "FullName" + "," + "Company" + "," + "Email" + "," + "JobTitle" + "," + "WebPageAddress" + "," + "BusinessAddress" + "," + "BusinessPhoneNo" + "," + "HomePhoneNo" + "," + "BusinessFaxNo" + "," + "MobilePhoneNo" + "," + "HomeAddress";
                        File.WriteAllText(csvPath, strHeading);
                    }
                } 
            #endregion
                #region - CSV
                try
                {
                    // The whole source file is loaded at once and decoded with Encoding.Default,
                    // whose code page depends on the platform and runtime. The same encoding turns
                    // each card back into bytes for the temporary .vcf file, so the parser sees
                    // the card encoded the same way it was decoded.
                    byte[] bytesSource = File.ReadAllBytes(strTreePath);
                    string strText = System.Text.Encoding.Default.GetString(bytesSource);

                    bool bl = true;
                    // bl is never set false, so the loop ends only through a break: no further
                    // BEGIN:VCARD, a BEGIN with no END after it, or the demo cap. An exception
                    // outside the per-card handler also ends it, through the catch around the
                    // loop.
                    while (bl)
                    {
                        // Searching from index 0 on every pass works because each pass removes the
                        // text in front of the current END:VCARD, so the next BEGIN:VCARD found
                        // always lies past the card just handled.
                        int iStart = strText.IndexOf("BEGIN:VCARD", 0);

                        if (iStart == -1)
                        {
                            break;
                        }

                        // END:VCARD is looked for only from the start marker onward, so a stray
                        // END in front of the first BEGIN cannot produce a negative length for the
                        // slice below.
                        int iEnd = strText.IndexOf("END:VCARD", iStart);

                        if (iEnd == -1)
                            break;

                        // In demo mode cards are converted only while the shared counter is below
                        // 5. The check comes before the counter is raised, so counts 0 to 4 let a
                        // card through and a count of 5 stops the loop, even if earlier calls used
                        // up the allowance.
                        if (blDemo)
                        {
                            if (iConVCardnum >= 5)
                                break;
                        }

                        // The bar gets the value the counter will hold after the increment, so bar
                        // and counter show the same number. Both move before the card is parsed,
                        // so a card that later fails still counts toward the progress and the demo
                        // cap.
                        SetProgressBar(iConVCardnum+1);
                        iConVCardnum = iConVCardnum + 1;

                        // The slice runs from BEGIN through the last character of END:VCARD. For
                        // the text BEGIN:VCARD, CRLF, FN:A, CRLF, END:VCARD, iStart is 0 and iEnd
                        // is 19, so the length is 19 plus 9, or 28 characters, ending right after
                        // END:VCARD.
                        string strVCard = strText.Substring(iStart, (iEnd - iStart) + "END:VCARD".Length);
                        // Only the text in front of END:VCARD is removed, leaving the marker
                        // itself at the front; the next search looks for BEGIN:VCARD, so that
                        // leftover is skipped and every later card stays intact. Each pass copies
                        // the rest of the string, so the work grows with file size times card
                        // count.
                        strText = strText.Remove(0, iEnd);

                        // A contact that throws is named in the run's log and the loop goes on
                        // with the next one.
                        try
                        {
                        // Path.GetTempPath ends with a directory separator, so this yields a fixed
                        // _VCard.vcf in the temp folder. The file is deleted and rewritten for
                        // every card, so it only ever holds the card being parsed.
                        string saveString_VCard = System.IO.Path.GetTempPath();

                        saveString_VCard = saveString_VCard + "_VCard" + ".vcf";
                        if (File.Exists(saveString_VCard))
                            File.Delete(saveString_VCard);

                        File.WriteAllBytes(saveString_VCard, System.Text.Encoding.Default.GetBytes(strVCard));
                       
                        // Parsing happens only when the temporary file was written. If it is
                        // missing, the card is skipped with nothing logged, although the counter
                        // and progress bar have already advanced.
                        if (File.Exists(saveString_VCard))
                        {

                            ContactsClass contactsClass_obj = new ContactsClass();

                            // FromVCard reads the contact from the temporary file rather than from
                            // the string; a parse error goes to the per-card handler and none of
                            // the outputs below are written for that card.
                            Aspose.Email.Mapi.MapiContact mapiContact = Aspose.Email.Mapi.MapiContact.FromVCard(saveString_VCard);
                            string strDisplayName = mapiContact.NameInfo.DisplayName;
                            string strCompanyName = mapiContact.ProfessionalInfo.CompanyName;
                            string strEmail = String.Empty;
                            string strEmail1 = String.Empty;
                            string strEmail2 = String.Empty;
                            string strEmail3 = String.Empty;
                            // Each address is read in its own try, so a missing address object
                            // leaves only that one string empty instead of losing the whole card.
                            // Convert.ToString on a string returns it unchanged, null included,
                            // which is why the null checks below are still needed.
                            try
                            {
                                strEmail1 = Convert.ToString(mapiContact.ElectronicAddresses.Email1.EmailAddress);
                            }
                            catch
                            {
                            }
                            try
                            {
                                strEmail2 = Convert.ToString(mapiContact.ElectronicAddresses.Email2.EmailAddress);
                            }
                            catch
                            {
                            }
                            try
                            {
                                strEmail3 = Convert.ToString(mapiContact.ElectronicAddresses.Email3.EmailAddress);
                            }
                            catch
                            {
                            }
                            // Nulls are mapped to empty so that the combination rules below can
                            // compare every address against String.Empty alone.
                            if (strEmail1 == null)
                                strEmail1 = String.Empty;
                            if (strEmail2 == null)
                                strEmail2 = String.Empty;
                            if (strEmail3 == null)
                                strEmail3 = String.Empty;
                            if (strEmail1 != String.Empty && strEmail2 != String.Empty && strEmail3 != String.Empty)
                                strEmail = Convert.ToString(mapiContact.ElectronicAddresses.Email1.EmailAddress) + " ;" + Convert.ToString(mapiContact.ElectronicAddresses.Email2.EmailAddress) + " ;" + Convert.ToString(mapiContact.ElectronicAddresses.Email3.EmailAddress);
                            else if (strEmail1 != String.Empty && strEmail2 != String.Empty && strEmail3 == String.Empty)
                                strEmail = Convert.ToString(mapiContact.ElectronicAddresses.Email1.EmailAddress) + " ;" + Convert.ToString(mapiContact.ElectronicAddresses.Email2.EmailAddress);
                            else if (strEmail1 != String.Empty && strEmail2 == String.Empty && strEmail3 != String.Empty)
                                strEmail = Convert.ToString(mapiContact.ElectronicAddresses.Email1.EmailAddress) + " ;" + Convert.ToString(mapiContact.ElectronicAddresses.Email3.EmailAddress);
                            else if (strEmail1 == String.Empty && strEmail2 != String.Empty && strEmail3 != String.Empty)
                                strEmail = Convert.ToString(mapiContact.ElectronicAddresses.Email2.EmailAddress) + " ;" + Convert.ToString(mapiContact.ElectronicAddresses.Email3.EmailAddress);
                            else if (strEmail1 != String.Empty && strEmail2 == String.Empty && strEmail3 == String.Empty)
                                strEmail = Convert.ToString(mapiContact.ElectronicAddresses.Email1.EmailAddress);
                            else if (strEmail1 == String.Empty && strEmail2 != String.Empty && strEmail3 == String.Empty)
                                strEmail = Convert.ToString(mapiContact.ElectronicAddresses.Email2.EmailAddress);
                            else if (strEmail1 == String.Empty && strEmail2 == String.Empty && strEmail3 != String.Empty)
                                strEmail = Convert.ToString(mapiContact.ElectronicAddresses.Email3.EmailAddress);
                            else if (strEmail1 == String.Empty && strEmail2 == String.Empty && strEmail3 == String.Empty)
                                strEmail = String.Empty;
                            // The remaining fields start empty so that a property that throws
                            // still leaves a usable empty value for the record and the HTML card.
                            string strTitle = String.Empty;
                            string strWebAdd = String.Empty;
                            string strBusinessAddress = String.Empty;
                            string strBusinessPhoneNo = String.Empty;
                            string strBusiness2PhoneNo = String.Empty;
                            try
                            {
                                strTitle = mapiContact.ProfessionalInfo.Title;
                            }
                            catch
                            {
                            }
                            try
                            {
                                strWebAdd = mapiContact.PersonalInfo.BusinessHomePage;
                            }
                            catch
                            {
                            }
                            try
                            {
                                strBusinessAddress = mapiContact.PhysicalAddresses.WorkAddress.Address;
                            }
                            catch
                            {
                            }
                            try
                            {
                                // Convert.ToString on a string passes null through unchanged, so
                                // the business numbers still need the null checks that follow
                                // before they are compared with String.Empty.
                                strBusinessPhoneNo = Convert.ToString(mapiContact.Telephones.BusinessTelephoneNumber);
                            }
                            catch
                            {
                            }
                            try
                            {
                                strBusiness2PhoneNo = Convert.ToString(mapiContact.Telephones.Business2TelephoneNumber);
                            }
                            catch
                            {
                            }
                            string strCombined = string.Empty;
                            if (strBusinessPhoneNo == null)
                                strBusinessPhoneNo = String.Empty;
                            if (strBusiness2PhoneNo == null)
                                strBusiness2PhoneNo = String.Empty;
                            // Business numbers are joined like the addresses: both present gives
                            // first ;second, one present gives that one, none leaves strCombined
                            // empty. For 555-0100 and 555-0199 the value becomes 555-0100
                            // ;555-0199.
                            if (strBusinessPhoneNo != String.Empty && strBusiness2PhoneNo != String.Empty)
                                strCombined = Convert.ToString(mapiContact.Telephones.BusinessTelephoneNumber) + " ;" + mapiContact.Telephones.Business2TelephoneNumber;
                            else if (strBusinessPhoneNo == String.Empty && strBusiness2PhoneNo != String.Empty)
                                strCombined = Convert.ToString(mapiContact.Telephones.Business2TelephoneNumber);
                            else if (strBusinessPhoneNo != String.Empty && strBusiness2PhoneNo == String.Empty)
                                strCombined = Convert.ToString(mapiContact.Telephones.BusinessTelephoneNumber);
                            string strHomePhoneNo = String.Empty;
                            string strHome2PhoneNo = String.Empty;
                            try
                            {
                                strHomePhoneNo = mapiContact.Telephones.HomeTelephoneNumber;
                            }
                            catch
                            {
                            }
                            try
                            {
                                strHome2PhoneNo = mapiContact.Telephones.Home2TelephoneNumber;
                            }
                            catch
                            {
                            }
                            // Home numbers get the same null-to-empty mapping as the business
                            // numbers, so the combination below only compares against
                            // String.Empty.
                            if (strHomePhoneNo == null)
                                strHomePhoneNo = String.Empty;
                            if (strHome2PhoneNo == null)
                                strHome2PhoneNo = String.Empty;
                            string strHomeCombined = String.Empty;
                            // Same rule for home numbers: both present gives home ;home2, either
                            // one alone is used as it stands, neither leaves strHomeCombined
                            // empty.
                            if (strHomePhoneNo != String.Empty && strHome2PhoneNo != String.Empty)
                                strHomeCombined = Convert.ToString(mapiContact.Telephones.HomeTelephoneNumber) + " ;" + Convert.ToString(mapiContact.Telephones.Home2TelephoneNumber);
                            else if (strHomePhoneNo != String.Empty && strHome2PhoneNo == String.Empty)
                                strHomeCombined = Convert.ToString(mapiContact.Telephones.HomeTelephoneNumber);
                            else if (strHomePhoneNo == String.Empty && strHome2PhoneNo != String.Empty)
                                strHomeCombined = Convert.ToString(mapiContact.Telephones.Home2TelephoneNumber);
                            string strBusinessFax = String.Empty;
                            string strMobile = String.Empty;
                            string strHomeAddress = String.Empty;
                            // Fax, mobile and home address each get their own try for the same
                            // reason as the other fields: one failing property keeps its empty
                            // default and the rest of the card still converts.
                            try
                            {
                                strBusinessFax = mapiContact.ElectronicAddresses.BusinessFax.FaxNumber;
                            }
                            catch
                            {
                            }
                            try
                            {
                                strMobile = mapiContact.Telephones.MobileTelephoneNumber;
                            }
                            catch
                            {
                            }
                            try
                            {
                                strHomeAddress = mapiContact.PhysicalAddresses.HomeAddress.Address;
                            }
                            catch
                            {
                            }
                            // Each value that is null or only whitespace becomes empty. This keeps
                            // nulls out of the contact record and lets FullName and Company be
                            // trimmed below without a null check; non-blank values of the other
                            // fields keep any surrounding spaces.
                            if (strDisplayName == null || (strDisplayName.Trim() == String.Empty))
                                strDisplayName = "";
                            if (strCompanyName == null || (strCompanyName.Trim() == String.Empty))
                                strCompanyName = "";
                            if (strEmail == null || (strEmail.Trim() == String.Empty))
                                strEmail = "";
                            if (strTitle == null || (strTitle.Trim() == String.Empty))
                                strTitle = "";
                            if (strEmail == null || (strEmail.Trim() == String.Empty))
                                strEmail = "";
                            if (strWebAdd == null || (strWebAdd.Trim() == String.Empty))
                                strWebAdd = "";
                            if (strBusinessAddress == null || (strBusinessAddress.Trim() == String.Empty))
                                strBusinessAddress = "";
                            if (strBusinessAddress == null || (strBusinessAddress.Trim() == String.Empty))
                                strBusinessAddress = "";
                            if (strCombined == null || (strCombined.Trim() == String.Empty))
                                strCombined = "";
                            if (strWebAdd == null || (strWebAdd.Trim() == String.Empty))
                                strWebAdd = "";
                            if (strHomeCombined == null || (strHomeCombined.Trim() == String.Empty))
                                strHomeCombined = "";
                            
                            if (strBusinessFax == null || (strBusinessFax.Trim() == String.Empty))
                                strBusinessFax = "";
                            if (strMobile == null || (strMobile.Trim() == String.Empty))
                                strMobile = "";
                            if (strHomeAddress == null || (strHomeAddress.Trim() == String.Empty))
                                strHomeAddress = "";
                            

                            // SNo is the caller's num, not the card counter, so every card handled
                            // in one call carries the same SNo.
                            contactsClass_obj.SNo = num.ToString();
                            contactsClass_obj.FullName = strDisplayName.Trim();
                            contactsClass_obj.Company = strCompanyName.Trim();
                            

                            // These record fields feed the HTML card built below; the PST and MSG
                            // branches work from mapiContact directly, and the CSV row is built
                            // from mapiContact too.
                            contactsClass_obj.Email = strEmail;
                            contactsClass_obj.JobTitle = strTitle;
                            contactsClass_obj.WebPageAddress = strWebAdd;
                            contactsClass_obj.BusinessAddress = strBusinessAddress;
                            contactsClass_obj.BusinessPhoneNo = strCombined;
                            contactsClass_obj.HomePhoneNo = strHomeCombined;
                            contactsClass_obj.BusinessFaxNo = strBusinessFax;
                            contactsClass_obj.BusinessFaxNo = strBusinessFax;
                            contactsClass_obj.MobilePhoneNo = strMobile;
                            contactsClass_obj.HomeAddress = strHomeAddress;

                            



                            // The contact is saved as a .msg in the temp folder and read back as a
                            // MapiMessage so it can be turned into a MailMessage, the type that
                            // the EML, MBOX, HTML, PDF, XPS, DOC and RTF branches save. The temp
                            // file is deleted first so each card's save starts from a new file.
                            string ccc = System.IO.Path.GetTempPath();
                            ccc = ccc + @"\item" + ".msg";
                            if (File.Exists(ccc))
                                File.Delete(ccc);

                            mapiContact.Save(ccc, Aspose.Email.Mapi.ContactSaveFormat.Msg);
                            Aspose.Email.MailMessage mm = Aspose.Email.MailMessage.Load(ccc);
                            MapiMessage mapi_MapiMessage = Aspose.Email.Mapi.MapiMessage.FromFile(ccc);
                            Aspose.Email.Mapi.MailConversionOptions convetOptions = new MailConversionOptions();
                            // With ConvertAsTnef off the conversion produces a plain MIME message
                            // instead of one carrying a TNEF attachment, so the later EML, HTML
                            // and attachment handling sees ordinary parts.
                            convetOptions.ConvertAsTnef = false;
                            MailMessage mailMessage_obj = mapi_MapiMessage.ToMailMessage(convetOptions);

                            // The body is rebuilt as a small HTML table of the contact's fields,
                            // one row per field, with an image row first when an image can be
                            // saved. This text later replaces whatever body the conversion
                            // produced.
                            StringBuilder sb = new StringBuilder();
                            sb.Append("<html><body>");
                            sb.Append("<table>");

                            #region Image
                            try
                            {
                                // Only the first attachment is saved, because the loop breaks
                                // after one pass. It goes to the temp folder under its own file
                                // name, replacing an older file of that name, and the image tag
                                // points at that local temp path, so the picture shows only where
                                // that file can still be read.
                                if (mapi_MapiMessage.Attachments.Count > 0)
                                {
                                    string saveStringImage = String.Empty;
                                    foreach (MapiAttachment mapiAttachment_obj in mapi_MapiMessage.Attachments)
                                    {

                                        saveStringImage = System.IO.Path.GetTempPath();
                                        saveStringImage = saveStringImage + System.IO.Path.GetFileName(mapiAttachment_obj.LongFileName);
                                        if (File.Exists(saveStringImage))
                                            File.Delete(saveStringImage);

                                        mapiAttachment_obj.Save(saveStringImage);
                                        break;
                                    }
                                    // If the save threw, control has already jumped to the empty
                                    // catch and the card is written without an image row; the
                                    // existence check covers a save that returned without
                                    // producing a file.
                                    if (File.Exists(saveStringImage))
                                    {
                                        sb.Append("<tr>");
                                        sb.Append("<td width=350>");

                                        sb.Append("<p align=left><img src='" + saveStringImage + "' width='100'/></p>");

                                        sb.Append("</td>");

                                        sb.Append("</tr>");
                                    }
                                }
                            }
                            catch
                            {
                            }
                            #endregion

                            #region Display Name
                            // Each field follows the same pattern: open a row and a cell 350 wide,
                            // write a bold label and the value from contactsClass_obj, then close
                            // both. Empty fields still get a row that shows only the label.
                            sb.Append("<tr>");
                            sb.Append("<td width=350>");

                            sb.Append("<b>Name:  </b>" + contactsClass_obj.FullName);

                            sb.Append("</td>");

                            sb.Append("</tr>");
                            #endregion

                            #region Email
                            sb.Append("<tr>");
                            sb.Append("<td width=350>");

                            sb.Append("<b>Email:  </b>" + contactsClass_obj.Email);

                            sb.Append("</td>");

                            sb.Append("</tr>");
                            #endregion

                            #region Company Name
                            sb.Append("<tr>");
                            sb.Append("<td width=350>");

                            sb.Append("<b>Company Name:  </b>" + contactsClass_obj.Company);

                            sb.Append("</td>");

                            sb.Append("</tr>");
                            #endregion

                            #region Job Title
                            sb.Append("<tr>");
                            sb.Append("<td width=350>");

                            sb.Append("<b>Job Title:  </b>" + contactsClass_obj.JobTitle);

                            sb.Append("</td>");

                            sb.Append("</tr>");
                            #endregion

                            #region WebPageAddress
                            sb.Append("<tr>");
                            sb.Append("<td width=350>");

                            sb.Append("<b>WebPageAddress:  </b>" + contactsClass_obj.WebPageAddress);

                            sb.Append("</td>");

                            sb.Append("</tr>");
                            #endregion

                            #region Business Address
                            sb.Append("<tr>");
                            sb.Append("<td width=350>");

                            sb.Append("<b>Business Address:  </b>" + contactsClass_obj.BusinessAddress);

                            sb.Append("</td>");

                            sb.Append("</tr>");
                            #endregion

                            #region Business Phone No
                            sb.Append("<tr>");
                            sb.Append("<td width=350>");

                            sb.Append("<b>Business Phone No:  </b>" + contactsClass_obj.BusinessPhoneNo);

                            sb.Append("</td>");

                            sb.Append("</tr>");
                            #endregion

                            #region Home Phone No
                            sb.Append("<tr>");
                            sb.Append("<td width=350>");

                            sb.Append("<b>Home Phone No:  </b>" + contactsClass_obj.HomePhoneNo);

                            sb.Append("</td>");

                            sb.Append("</tr>");
                            #endregion

                            #region Business Fax No
                            sb.Append("<tr>");
                            sb.Append("<td width=350>");

                            sb.Append("<b>Business Fax No:  </b>" + contactsClass_obj.BusinessFaxNo);

                            sb.Append("</td>");

                            sb.Append("</tr>");
                            #endregion

                            #region Mobile Phone No
                            sb.Append("<tr>");
                            sb.Append("<td width=350>");

                            sb.Append("<b>Mobile Phone No:  </b>" + contactsClass_obj.MobilePhoneNo);

                            sb.Append("</td>");

                            sb.Append("</tr>");
                            #endregion

                            #region Home Address
                            sb.Append("<tr>");
                            sb.Append("<td width=350>");

                            sb.Append("<b>Home Address:  </b>" + contactsClass_obj.HomeAddress);

                            sb.Append("</td>");

                            sb.Append("</tr>");
                            #endregion

                            sb.Append("</table>");

                            try
                            {
                                // Body, recipient and date are each set in their own try, so a
                                // rejected value leaves that property as the conversion set it
                                // while the others still apply.
                                mailMessage_obj.HtmlBody = sb.ToString();
                            }
                            catch
                            {
                            }

                            try
                            {
                                // The recipient is the joined address list, so a contact with
                                // several addresses hands the space-semicolon string to the To
                                // setter; whether that is accepted is up to the library, and a
                                // rejection is swallowed.
                                mailMessage_obj.To = contactsClass_obj.Email;
                            }
                            catch
                            {
                            }
                            ///// DATE                           
                            try
                            {
                                // The message date becomes today at midnight; the header block
                                // built by the PDF, XPS, DOC, RTF and HTML branches prints this
                                // date.
                                mailMessage_obj.Date = DateTime.Today;
                            }
                            catch
                            {
                            }
                            // PST adds the parsed contact itself to the target folder; the HTML
                            // message built above is not used in this branch, and folderInfo_Write
                            // has to be a real folder for it.
                            if (iSavingType == 0)//PST
                            {
                                folderInfo_Write.AddMapiMessageItem(mapiContact);

                            }
                            #region - MSG
                            else if (iSavingType == 1)//MSG
                            {
                                string str_FolderPath = string.Empty;
                                string csv_FolderPath = string.Empty;

                                // File naming shared by most branches: take the specific name, add
                                // the extension, and if that file exists insert a space and num
                                // before the extension. For name Smith and num 3 this gives
                                // Smith.msg, or Smith 3.msg when Smith.msg is already taken.
                                str_FolderPath = GetFileSpecificName(mailMessage_obj, num, strTreePath);
                                csv_FolderPath = folderPath + @"\" + str_FolderPath + ".msg";
                                if (File.Exists(csv_FolderPath))
                                {
                                    csv_FolderPath = string.Empty;
                                    csv_FolderPath = folderPath + @"\" + str_FolderPath + " " + num + ".msg";
                                }

                                // Creating an empty file tests whether the name is usable. A name
                                // the file system rejects makes File.Create throw, the file is
                                // then missing and the path falls back to folderPath plus num, for
                                // example 3.msg. When the probe succeeds it is deleted so the save
                                // writes a new file.
                                try
                                {
                                    File.Create(csv_FolderPath).Close();
                                }
                                catch
                                {
                                }
                                if (File.Exists(csv_FolderPath))
                                    File.Delete(csv_FolderPath);
                                else
                                    csv_FolderPath = folderPath + @"\" + num + ".msg";

                                // The MSG output is the contact item itself, not the HTML message,
                                // so it opens as a contact rather than as a mail.
                                mapiContact.Save(csv_FolderPath, Aspose.Email.Mapi.ContactSaveFormat.Msg);
                            }
                            #endregion
                            #region - EML
                            else if (iSavingType == 2)//EML
                                {
                                   
                                    string str_FolderPath = string.Empty;
                                    string eml_FolderPath = string.Empty;
                                    
                                    // EML uses the same name, name-plus-num and num-only sequence
                                    // as MSG, with the .eml extension.
                                    str_FolderPath = GetFileSpecificName(mailMessage_obj, num, strTreePath);
                                    eml_FolderPath = folderPath + @"\" + str_FolderPath + ".eml";
                                    if (File.Exists(eml_FolderPath))
                                    {
                                        eml_FolderPath = string.Empty;
                                        eml_FolderPath = folderPath + @"\" + str_FolderPath + " " + num + ".eml";
                                    }

                                    try
                                    {
                                        File.Create(eml_FolderPath).Close();
                                    }
                                    catch
                                    {
                                    }
                                    if (File.Exists(eml_FolderPath))
                                        File.Delete(eml_FolderPath);
                                    else
                                        eml_FolderPath = folderPath + @"\" + num + ".eml";

                                    // Sub-type 4 appends a fixed suffix to the whole path, after
                                    // the .eml extension, so the saved file name ends with that
                                    // suffix instead of .eml.
                                    if (iTargetLanguageIndex == 4)
                                        eml_FolderPath += "DalvoVelUTF8";

                                    // The HTML message, not the contact item, is what becomes the
                                    // EML file, so it carries the card body, recipient and date
                                    // set above.
                                    mailMessage_obj.Save(eml_FolderPath, Aspose.Email.SaveOptions.DefaultEml);
                                }
                            #endregion
                            #region - MBOX
                            else if (iSavingType == 4)//MBOX
                            {
                                // Writes the HTML message to the writer prepared before the loop,
                                // so all cards of the call land in the same .Mbox file in reading
                                // order.
                                mbWriter.WriteMessage(mailMessage_obj);
                            }
                            #endregion
                            #region - PDF
                            else if (iSavingType == 5)//PDF
                            {
                                // PDF path: the message is round-tripped through num.msg and saved
                                // again as num.html, both in the output folder, so the HTML comes
                                // from Aspose's own rendering of the message. The .msg is deleted
                                // as soon as the HTML exists.
                                string structFormat = folderPath + @"\\" + num + ".msg";
                                mailMessage_obj.Save(structFormat, SaveOptions.DefaultMsgUnicode);

                                try
                                {
                                    MailMessage temp = MailMessage.Load(structFormat);   //load mail message with attachements
                                    string structFormat1 = folderPath + @"\\" + num + ".html";
                                    temp.Save(structFormat1, SaveOptions.DefaultHtml);    //saving mail message in html format
                                    if (File.Exists(structFormat))
                                        File.Delete(structFormat);
                                 
                                    byte[] bytesSource1 = File.ReadAllBytes(structFormat1);

                                    // Attachment names come from the reloaded message converted
                                    // back to MAPI form; each name is the first non-null of
                                    // LongFileName, DisplayName and FileName, and empty names are
                                    // left out.
                                    MapiMessage mapiMessage = MapiMessage.FromMailMessage(temp);

                                    string structFormatTemp = string.Empty;
                                    #region getheader info

                                    string strRecepientListAttachements = string.Empty;

                                    foreach (MapiAttachment att in mapiMessage.Attachments)
                                    {
                                        string fileName = string.Empty;
                                        if (att.LongFileName != null)
                                            fileName = att.LongFileName;
                                        else if (att.DisplayName != null)
                                            fileName = att.DisplayName;
                                        else if (att.FileName != null)
                                            fileName = att.FileName;

                                        // Names are joined with a colon after each one, so a.jpg
                                        // and b.txt give a.jpg:b.txt: with a trailing colon.
                                        if (fileName.Length > 0)
                                        {
                                            strRecepientListAttachements += fileName;

                                            strRecepientListAttachements += ":";
                                        }
                                    }
                                    string strFrom = string.Empty;

                                    try
                                    {
                                        strFrom = "Task20";
                                    }
                                    catch
                                    {
                                    }
                                    // Header block: each field is added only when its text is
                                    // non-empty, or for Cc and Bcc when the list has entries, and
                                    // each sits in its own try so a throwing property drops only
                                    // its own line.
                                    structFormatTemp = "<p>";

                                    try
                                    {
                                        if (temp.Date.ToString().Length > 0)
                                            structFormatTemp = structFormatTemp + "<b>Date</b>" + ": " + temp.Date.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (temp.From.ToString().Length > 0)
                                            structFormatTemp = structFormatTemp + "<b>From</b>" + ": " + temp.From.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (temp.To.ToString().Length > 0)
                                            structFormatTemp = structFormatTemp + "<b>To</b>" + ": " + temp.To.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (temp.CC.Count > 0)
                                            structFormatTemp = structFormatTemp + "<b>Cc</b>" + ": " + temp.CC.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (temp.Bcc.Count > 0)
                                            structFormatTemp = structFormatTemp + "<b>Bcc</b>" + ": " + temp.Bcc.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (temp.Subject.ToString().Length > 0)
                                            structFormatTemp = structFormatTemp + "<b>Subject</b>" + ": " + temp.Subject.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    if (strRecepientListAttachements.Length > 0)
                                        structFormatTemp = structFormatTemp + "<b>Attachments</b>" + ": " + strRecepientListAttachements.ToString() + "<br />";

                                    #endregion

                                    structFormatTemp = structFormatTemp + "</p><hr></font>";
                                    // The saved HTML is read back as UTF-8 and placed after the
                                    // header block and the rule; closing tags are appended and the
                                    // result is written over num.html as UTF-8, which is the file
                                    // the converter reads.
                                    structFormatTemp = structFormatTemp + System.Text.Encoding.UTF8.GetString(bytesSource1);
                                    structFormatTemp = structFormatTemp + "</body></html>";

                                    File.WriteAllBytes(structFormat1, System.Text.Encoding.UTF8.GetBytes(structFormatTemp.ToString()));
                                    // FOLDER NAME STRING
                                    string str_FolderPath = string.Empty;
                                    string pdf_FolderPath = string.Empty;

                                    // The PDF name follows the same name, name-plus-num, num-only
                                    // rule as MSG, built with two backslashes between folder and
                                    // name.
                                    str_FolderPath = GetFileSpecificName(temp, num, strTreePath);
                                    pdf_FolderPath = folderPath + @"\\" + str_FolderPath + ".pdf";
                                    if (File.Exists(pdf_FolderPath))
                                    {
                                        pdf_FolderPath = string.Empty;
                                        pdf_FolderPath = folderPath + @"\\" + str_FolderPath + " " + num + ".pdf";
                                    }

                                    try
                                    {
                                        File.Create(pdf_FolderPath).Close();
                                    }
                                    catch
                                    {
                                    }
                                    if (File.Exists(pdf_FolderPath))
                                        File.Delete(pdf_FolderPath);
                                    else
                                        pdf_FolderPath = folderPath + @"\\" + num + ".pdf";

                                    string pdf_FolderPathTemp = pdf_FolderPath;

                                    // With attachments, the converter writes to Open.pdf in the
                                    // output folder and the final name is filled later from the
                                    // stamped copy; without attachments it writes straight to the
                                    // final name.
                                    if (mapiMessage.Attachments.Count > 0)
                                        pdf_FolderPathTemp = folderPath + @"\\" + "Open" + ".pdf";
                                    // instantiate the html to pdf converter
                                    NReco.PdfGenerator.HtmlToPdfConverter htmlToPdf = new NReco.PdfGenerator.HtmlToPdfConverter();

                                    // generate pdf from html file and save into output file
                                    try
                                    {
                                        // A failed first conversion is swallowed and detected
                                        // through the missing output file below.
                                        htmlToPdf.GeneratePdfFromFile(structFormat1, null, pdf_FolderPathTemp);
                                    }
                                    catch
                                    {
                                    }
                                    // The retry copies the HTML to Open.html in the temp folder,
                                    // converts it to Open.pdf there, copies the result back and
                                    // removes both temp files. It has no try of its own, so a
                                    // second failure skips the rest of the PDF branch through the
                                    // branch's catch.
                                    if (!File.Exists(pdf_FolderPathTemp))
                                    {
                                        string strTempFrom = System.IO.Path.GetTempPath();
                                        string strTempTo = System.IO.Path.GetTempPath();

                                        strTempTo = strTempTo + "Open" + ".pdf";
                                        strTempFrom = strTempFrom + "Open" + ".html";

                                        if (File.Exists(structFormat1))
                                            File.Copy(structFormat1, strTempFrom, true);

                                        htmlToPdf.GeneratePdfFromFile(strTempFrom, null, strTempTo);

                                        if (File.Exists(strTempTo))
                                            File.Copy(strTempTo, pdf_FolderPathTemp, true);

                                        File.Delete(strTempFrom);
                                        File.Delete(strTempTo);
                                    }

                                    string pdf_FolderPathF = folderPath + @"\\" + @"tempF" + ".pdf";

                                    // The stamper copies the PDF into tempF.pdf in the output
                                    // folder so attachments can be embedded into that copy while
                                    // the source PDF is read.
                                    PdfReader pdfReaderObj = new PdfReader(pdf_FolderPathTemp);
                                    FileStream fileStreamObj = new FileStream(pdf_FolderPathF, FileMode.Create);

                                    PdfStamper pdfStamperObj = new PdfStamper(pdfReaderObj, fileStreamObj);
                                    PdfWriter pdfWriterObj = pdfStamperObj.Writer;
                                    // Each attachment is saved into the output folder under its
                                    // bare file name, embedded using that path as both file and
                                    // display name, and the saved copy is then deleted. Each sits
                                    // in its own try, so an attachment that fails is simply left
                                    // out of the PDF.
                                    foreach (MapiAttachment att in mapiMessage.Attachments)
                                    {
                                        string fileName = string.Empty;
                                        if (att.LongFileName != null)
                                            fileName = att.LongFileName;
                                        else if (att.DisplayName != null)
                                            fileName = att.DisplayName;
                                        else if (att.FileName != null)
                                            fileName = att.FileName;

                                        try
                                        {
                                            if (fileName != null)
                                            {
                                                fileName = System.IO.Path.GetFileName(fileName);
                                                att.Save(folderPath + @"\" + fileName);
                                                string imageFilePath = folderPath + @"\" + fileName;
                                                PdfFileSpecification pdfFileSpecObj = PdfFileSpecification.FileEmbedded(pdfWriterObj, imageFilePath, imageFilePath, null);
                                                pdfWriterObj.AddFileAttachment(imageFilePath, pdfFileSpecObj);
                                                if (File.Exists(imageFilePath))
                                                    File.Delete(imageFilePath);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // Closing the stamper finishes writing tempF.pdf; the file
                                    // checks that follow rely on it being complete.
                                    pdfStamperObj.Close();

                                    // With attachments, Open.pdf is removed and tempF.pdf is
                                    // copied to the final name and then deleted; File.Copy does
                                    // not overwrite, which works because the naming probe left the
                                    // final name free. Without attachments tempF.pdf is discarded
                                    // and the converter's output at the final name is kept.
                                    if (File.Exists(pdf_FolderPathF))
                                    {
                                        if (mapiMessage.Attachments.Count > 0)
                                        {
                                            if (File.Exists(pdf_FolderPathTemp))
                                                File.Delete(pdf_FolderPathTemp);
                                            File.Copy(pdf_FolderPathF, pdf_FolderPath);
                                            File.Delete(pdf_FolderPathF);
                                        }
                                        else
                                            if (File.Exists(pdf_FolderPathF))
                                            File.Delete(pdf_FolderPathF);
                                    }
                                    // The intermediate HTML is removed only after both PDF stages
                                    // are done with it.
                                    if (File.Exists(structFormat1))
                                        File.Delete(structFormat1);
                                }
                                catch
                                {
                                }
                            }
                            #endregion
                            #region - Email Print
                            else if (iSavingType == 6)//EmailPrint
                            {
                                // XPS path: the message goes through num.eml rather than .msg, and
                                // the reloaded copy tm is what gets printed, so tm's body is
                                // replaced with the header-plus-HTML text below.
                                string eml_FolderPath = folderPath + @"\\" + num + ".eml";
                                mailMessage_obj.Save(eml_FolderPath, SaveOptions.DefaultEml);

                                try
                                {
                                    MailMessage tm = MailMessage.Load(eml_FolderPath);   //load mail message with attachements
                                    string html_FolderPath = folderPath + @"\\" + num + ".html";
                                    tm.Save(html_FolderPath, SaveOptions.DefaultHtml);    //saving mail message in html format
                                    if (File.Exists(eml_FolderPath))
                                        File.Delete(eml_FolderPath);

                                    byte[] bytesSource1 = File.ReadAllBytes(html_FolderPath);
                                    MapiMessage mapiMessage1 = MapiMessage.FromMailMessage(tm);

                                    string structFormatTemp1 = string.Empty;
                                    #region getheader info

                                    string strRecepientListAttachements = string.Empty;

                                    foreach (MapiAttachment att in mapiMessage1.Attachments)
                                    {
                                        string fileName = string.Empty;
                                        if (att.LongFileName != null)
                                            fileName = att.LongFileName;
                                        else if (att.DisplayName != null)
                                            fileName = att.DisplayName;
                                        else if (att.FileName != null)
                                            fileName = att.FileName;

                                        // Unlike the PDF branch, attachments are kept: they are
                                        // saved under an Attachments subfolder created on demand.
                                        // A name already present there gets num and a space in
                                        // front, so photo.jpg becomes 3 photo.jpg when num is 3,
                                        // and that numbered name is the one the header lists.
                                        fileName = System.IO.Path.GetFileName(fileName);
                                        string strAttachFolder = folderPath + @"\Attachments";
                                        if (!Directory.Exists(strAttachFolder))
                                            Directory.CreateDirectory(strAttachFolder);
                                        string strAttachPath = strAttachFolder + @"\\" + fileName;
                                        if (File.Exists(strAttachPath))
                                        {
                                            string strNumberedName = num + " " + fileName;
                                            fileName = strNumberedName;
                                            strAttachPath = strAttachFolder + @"\\" + fileName;
                                        }
                                        // This save has no try of its own, so an attachment that
                                        // fails ends the whole XPS branch through its empty catch,
                                        // and no .xps is written for the card.
                                        att.Save(strAttachPath);

                                        if (fileName.Length > 0)
                                        {
                                            strRecepientListAttachements += fileName;

                                            strRecepientListAttachements += ":";
                                        }
                                    }

                                    string strFrom = string.Empty;

                                    try
                                    {
                                        strFrom = "Task20";
                                    }
                                    catch
                                    {
                                    }
                                    structFormatTemp1 = "<p>";

                                    try
                                    {
                                        if (tm.Date.ToString().Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Date</b>" + ": " + tm.Date.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.From.ToString().Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>From</b>" + ": " + tm.From.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.To.ToString().Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>To</b>" + ": " + tm.To.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.CC.Count > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Cc</b>" + ": " + tm.CC.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.Bcc.Count > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Bcc</b>" + ": " + tm.Bcc.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.Subject.ToString().Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Subject</b>" + ": " + tm.Subject.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (strRecepientListAttachements.Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Attachments</b>" + ": " + strRecepientListAttachements.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }

                                    #endregion
                                    structFormatTemp1 = structFormatTemp1 + "</p><hr></font>";
                                    structFormatTemp1 = structFormatTemp1 + System.Text.Encoding.UTF8.GetString(bytesSource1);
                                    structFormatTemp1 = structFormatTemp1 + "</body></html>";

                                    // The combined text becomes tm's HTML body, which is what
                                    // MailPrinter renders; the same text is also written to
                                    // num.html, which is deleted after printing.
                                    tm.HtmlBody = structFormatTemp1;
                                    File.WriteAllBytes(html_FolderPath, System.Text.Encoding.UTF8.GetBytes(structFormatTemp1.ToString()));

                                    // FOLDER NAME STRING
                                    string str_FolderPath = string.Empty;
                                    string print_FolderPath = string.Empty;

                                    str_FolderPath = GetFileSpecificName(tm, num, strTreePath);
                                    // The .xps name follows the same probe-and-fallback rule as
                                    // the other branches.
                                    print_FolderPath = folderPath + @"\\" + str_FolderPath + ".xps";
                                    if (File.Exists(print_FolderPath))
                                    {
                                        print_FolderPath = string.Empty;
                                        print_FolderPath = folderPath + @"\\" + str_FolderPath + " " + num + ".xps";
                                    }

                                    try
                                    {
                                        File.Create(print_FolderPath).Close();
                                    }
                                    catch
                                    {
                                    }
                                    if (File.Exists(print_FolderPath))
                                        File.Delete(print_FolderPath);
                                    else
                                        print_FolderPath = folderPath + @"\\" + num + ".xps";

                                    // No formatting flags are set, and the printer writes the
                                    // message straight to the chosen .xps path.
                                    Aspose.Email.Printing.MailPrinter printer = new Aspose.Email.Printing.MailPrinter();

                                    printer.FormattingFlags = Aspose.Email.Printing.MessageFormattingFlags.None;

                                    printer.Print(tm, print_FolderPath, Aspose.Email.Printing.PrintFormat.Xps);

                                    if (File.Exists(html_FolderPath))
                                        File.Delete(html_FolderPath);
                                }
                                catch
                                {
                                }

                            }
                            #endregion
                            #region - Office Document
                            else if (iSavingType == 7)//DOC
                            {
                                // DOC path prepares the HTML exactly as the XPS branch does,
                                // including saving attachments to the Attachments subfolder, but
                                // here the rewritten num.html on disk is what gets converted.
                                string eml_FolderPath = folderPath + @"\\" + num + ".eml";
                                mailMessage_obj.Save(eml_FolderPath, SaveOptions.DefaultEml);

                                try
                                {
                                    MailMessage tm = MailMessage.Load(eml_FolderPath);   //load mail message with attachements
                                    string html_FolderPath = folderPath + @"\\" + num + ".html";
                                    tm.Save(html_FolderPath, SaveOptions.DefaultHtml);    //saving mail message in html format
                                    if (File.Exists(eml_FolderPath))
                                        File.Delete(eml_FolderPath);

                                    byte[] bytesSource1 = File.ReadAllBytes(html_FolderPath);
                                    MapiMessage mapiMessage1 = MapiMessage.FromMailMessage(tm);

                                    string structFormatTemp1 = string.Empty;
                                    #region getheader info

                                    string strRecepientListAttachements = string.Empty;

                                    foreach (MapiAttachment att in mapiMessage1.Attachments)
                                    {
                                        string fileName = string.Empty;
                                        if (att.LongFileName != null)
                                            fileName = att.LongFileName;
                                        else if (att.DisplayName != null)
                                            fileName = att.DisplayName;
                                        else if (att.FileName != null)
                                            fileName = att.FileName;

                                        // Same attachment rule as the XPS branch: the Attachments
                                        // subfolder is created when missing, and a clashing name
                                        // gets num and a space in front.
                                        fileName = System.IO.Path.GetFileName(fileName);
                                        string strAttachFolder = folderPath + @"\Attachments";
                                        if (!Directory.Exists(strAttachFolder))
                                            Directory.CreateDirectory(strAttachFolder);
                                        string strAttachPath = strAttachFolder + @"\\" + fileName;
                                        if (File.Exists(strAttachPath))
                                        {
                                            string strNumberedName = num + " " + fileName;
                                            fileName = strNumberedName;
                                            strAttachPath = strAttachFolder + @"\\" + fileName;
                                        }
                                        att.Save(strAttachPath);

                                        if (fileName.Length > 0)
                                        {
                                            strRecepientListAttachements += fileName;

                                            strRecepientListAttachements += ":";
                                        }
                                    }

                                    string strFrom = string.Empty;

                                    try
                                    {
                                        strFrom = "Task20";
                                    }
                                    catch
                                    {
                                    }
                                    structFormatTemp1 = "<p>";

                                    try
                                    {
                                        if (tm.Date.ToString().Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Date</b>" + ": " + tm.Date.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.From.ToString().Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>From</b>" + ": " + tm.From.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.To.ToString().Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>To</b>" + ": " + tm.To.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.CC.Count > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Cc</b>" + ": " + tm.CC.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.Bcc.Count > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Bcc</b>" + ": " + tm.Bcc.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.Subject.ToString().Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Subject</b>" + ": " + tm.Subject.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (strRecepientListAttachements.Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Attachments</b>" + ": " + strRecepientListAttachements.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }

                                    #endregion
                                    structFormatTemp1 = structFormatTemp1 + "</p><hr></font>";
                                    structFormatTemp1 = structFormatTemp1 + System.Text.Encoding.UTF8.GetString(bytesSource1);
                                    structFormatTemp1 = structFormatTemp1 + "</body></html>";

                                    tm.HtmlBody = structFormatTemp1;
                                    File.WriteAllBytes(html_FolderPath, System.Text.Encoding.UTF8.GetBytes(structFormatTemp1.ToString()));

                                    // FOLDER NAME STRING
                                    string str_FolderPath = string.Empty;
                                    string doc_FolderPath = string.Empty;

                                    str_FolderPath = GetFileSpecificName(tm, num, strTreePath);
                                    // The .doc name follows the same probe-and-fallback rule as
                                    // the other branches.
                                    doc_FolderPath = folderPath + @"\\" + str_FolderPath + ".doc";
                                    if (File.Exists(doc_FolderPath))
                                    {
                                        doc_FolderPath = string.Empty;
                                        doc_FolderPath = folderPath + @"\\" + str_FolderPath + " " + num + ".doc";
                                    }

                                    try
                                    {
                                        File.Create(doc_FolderPath).Close();
                                    }
                                    catch
                                    {
                                    }
                                    if (File.Exists(doc_FolderPath))
                                        File.Delete(doc_FolderPath);
                                    else
                                        doc_FolderPath = folderPath + @"\\" + num + ".doc";

                                    // officeConverter turns the rewritten HTML file into a .doc at
                                    // the probed path; if the conversion throws, the empty catch
                                    // is reached before the delete, so num.html stays in the
                                    // output folder.
                                    officeConverter.ConvertFile(html_FolderPath, doc_FolderPath, SautinSoft.UseOffice.eDirection.HTML_to_DOC);

                                    if (File.Exists(html_FolderPath))
                                        File.Delete(html_FolderPath);
                                }
                                catch
                                {
                                }

                            }
                            #endregion
                            #region - Rich Text
                            else if (iSavingType == 8)//RTF
                            {
                                // RTF path is identical to the DOC path up to the final
                                // conversion, which uses the HTML-to-RTF direction and the .rtf
                                // extension.
                                string eml_FolderPath = folderPath + @"\\" + num + ".eml";
                                mailMessage_obj.Save(eml_FolderPath, SaveOptions.DefaultEml);

                                try
                                {
                                    MailMessage tm = MailMessage.Load(eml_FolderPath);   //load mail message with attachements
                                    string html_FolderPath = folderPath + @"\\" + num + ".html";
                                    tm.Save(html_FolderPath, SaveOptions.DefaultHtml);    //saving mail message in html format
                                    if (File.Exists(eml_FolderPath))
                                        File.Delete(eml_FolderPath);

                                    byte[] bytesSource1 = File.ReadAllBytes(html_FolderPath);
                                    MapiMessage mapiMessage1 = MapiMessage.FromMailMessage(tm);

                                    string structFormatTemp1 = string.Empty;
                                    #region getheader info

                                    string strRecepientListAttachements = string.Empty;

                                    foreach (MapiAttachment att in mapiMessage1.Attachments)
                                    {
                                        string fileName = string.Empty;
                                        if (att.LongFileName != null)
                                            fileName = att.LongFileName;
                                        else if (att.DisplayName != null)
                                            fileName = att.DisplayName;
                                        else if (att.FileName != null)
                                            fileName = att.FileName;

                                        // Attachments again go to the Attachments subfolder, with
                                        // num and a space in front of a name that already exists
                                        // there.
                                        fileName = System.IO.Path.GetFileName(fileName);
                                        string strAttachFolder = folderPath + @"\Attachments";
                                        if (!Directory.Exists(strAttachFolder))
                                            Directory.CreateDirectory(strAttachFolder);
                                        string strAttachPath = strAttachFolder + @"\\" + fileName;
                                        if (File.Exists(strAttachPath))
                                        {
                                            string strNumberedName = num + " " + fileName;
                                            fileName = strNumberedName;
                                            strAttachPath = strAttachFolder + @"\\" + fileName;
                                        }
                                        att.Save(strAttachPath);

                                        if (fileName.Length > 0)
                                        {
                                            strRecepientListAttachements += fileName;

                                            strRecepientListAttachements += ":";
                                        }
                                    }

                                    string strFrom = string.Empty;

                                    try
                                    {
                                        strFrom = "Task20";
                                    }
                                    catch
                                    {
                                    }
                                    structFormatTemp1 = "<p>";

                                    try
                                    {
                                        if (tm.Date.ToString().Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Date</b>" + ": " + tm.Date.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.From.ToString().Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>From</b>" + ": " + tm.From.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.To.ToString().Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>To</b>" + ": " + tm.To.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.CC.Count > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Cc</b>" + ": " + tm.CC.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.Bcc.Count > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Bcc</b>" + ": " + tm.Bcc.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.Subject.ToString().Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Subject</b>" + ": " + tm.Subject.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (strRecepientListAttachements.Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Attachments</b>" + ": " + strRecepientListAttachements.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }

                                    #endregion
                                    structFormatTemp1 = structFormatTemp1 + "</p><hr></font>";
                                    structFormatTemp1 = structFormatTemp1 + System.Text.Encoding.UTF8.GetString(bytesSource1);
                                    structFormatTemp1 = structFormatTemp1 + "</body></html>";

                                    tm.HtmlBody = structFormatTemp1;
                                    File.WriteAllBytes(html_FolderPath, System.Text.Encoding.UTF8.GetBytes(structFormatTemp1.ToString()));

                                    // FOLDER NAME STRING
                                    string str_FolderPath = string.Empty;
                                    string rtf_FolderPath = string.Empty;

                                    str_FolderPath = GetFileSpecificName(tm, num, strTreePath);
                                    rtf_FolderPath = folderPath + @"\\" + str_FolderPath + ".rtf";
                                    if (File.Exists(rtf_FolderPath))
                                    {
                                        rtf_FolderPath = string.Empty;
                                        rtf_FolderPath = folderPath + @"\\" + str_FolderPath + " " + num + ".rtf";
                                    }

                                    try
                                    {
                                        File.Create(rtf_FolderPath).Close();
                                    }
                                    catch
                                    {
                                    }
                                    if (File.Exists(rtf_FolderPath))
                                        File.Delete(rtf_FolderPath);
                                    else
                                        rtf_FolderPath = folderPath + @"\\" + num + ".rtf";

                                    // As with DOC, a conversion that throws skips the delete,
                                    // leaving num.html behind in the output folder.
                                    officeConverter.ConvertFile(html_FolderPath, rtf_FolderPath, SautinSoft.UseOffice.eDirection.HTML_to_RTF);

                                    if (File.Exists(html_FolderPath))
                                        File.Delete(html_FolderPath);
                                }
                                catch
                                {
                                }

                            }
                            #endregion
                            #region - HTML
                            else if (iSavingType == 3)//HTML
                            {
                                // Sub-type 8 saves the message as one MHT file under the usual
                                // naming rule and moves on to the next card.
                                if (iTargetLanguageIndex == 8)
                                {
                                    string str_FolderPath1 = string.Empty;
                                    string mht_FolderPath1 = string.Empty;

                                    str_FolderPath1 = GetFileSpecificName(mailMessage_obj, num, strTreePath);
                                    mht_FolderPath1 = folderPath + @"\\" + str_FolderPath1 + ".mht";
                                    if (File.Exists(mht_FolderPath1))
                                    {
                                        mht_FolderPath1 = string.Empty;
                                        mht_FolderPath1 = folderPath + @"\\" + str_FolderPath1 + " " + num + ".mht";
                                    }

                                    try
                                    {
                                        File.Create(mht_FolderPath1).Close();
                                    }
                                    catch
                                    {
                                    }
                                    if (File.Exists(mht_FolderPath1))
                                        File.Delete(mht_FolderPath1);
                                    else
                                        mht_FolderPath1 = folderPath + @"\\" + num + ".mht";

                                    mailMessage_obj.Save(mht_FolderPath1, SaveOptions.DefaultMhtml);

                                    // continue returns to the top of the card loop, skipping the
                                    // plain HTML steps below; nothing else in the iteration
                                    // follows the branch.
                                    continue;

                                }

                                // Plain HTML: the message is round-tripped through num.msg, the
                                // output name is chosen, and Aspose's HTML rendering is saved
                                // straight to that name, then read back and rewritten with the
                                // header block in front. Attachments are listed in the header but
                                // not saved.
                                string structFormat = folderPath + @"\\" + num + ".msg";
                                mailMessage_obj.Save(structFormat, SaveOptions.DefaultMsgUnicode);

                                try
                                {
                                    MailMessage tm = MailMessage.Load(structFormat);   //load mail message with attachements

                                    // FOLDER NAME STRING
                                    string str_FolderPath = string.Empty;
                                    string html_FolderPath = string.Empty;

                                    // The name here is taken from mailMessage_obj, whereas the
                                    // PDF, XPS, DOC and RTF branches pass their reloaded copy.
                                    str_FolderPath = GetFileSpecificName(mailMessage_obj, num, strTreePath);
                                    html_FolderPath = folderPath + @"\\" + str_FolderPath + ".html";
                                    if (File.Exists(html_FolderPath))
                                    {
                                        html_FolderPath = string.Empty;
                                        html_FolderPath = folderPath + @"\\" + str_FolderPath + " " + num + ".html";
                                    }

                                    try
                                    {
                                        File.Create(html_FolderPath).Close();
                                    }
                                    catch
                                    {
                                    }
                                    if (File.Exists(html_FolderPath))
                                        File.Delete(html_FolderPath);
                                    else
                                        html_FolderPath = folderPath + @"\\" + num + ".html";

                                    tm.Save(html_FolderPath, SaveOptions.DefaultHtml);    //saving mail message in html format
                                    if (File.Exists(structFormat))
                                        File.Delete(structFormat);

                                    // The HTML is read back from its final location, so the
                                    // rewrite below replaces the file with header, rule, rendered
                                    // HTML and closing tags, encoded as UTF-8.
                                    byte[] bytesSource1 = File.ReadAllBytes(html_FolderPath);

                                    MapiMessage mapiMessage1 = MapiMessage.FromMailMessage(tm);

                                    string structFormatTemp1 = string.Empty;
                                    #region getheader info

                                    string strRecepientListAttachements = string.Empty;
                                    foreach (MapiAttachment att in mapiMessage1.Attachments)
                                    {
                                        string fileName = string.Empty;
                                        if (att.LongFileName != null)
                                            fileName = att.LongFileName;
                                        else if (att.DisplayName != null)
                                            fileName = att.DisplayName;
                                        else if (att.FileName != null)
                                            fileName = att.FileName;

                                        if (fileName.Length > 0)
                                        {
                                            strRecepientListAttachements += fileName;

                                            strRecepientListAttachements += ":";
                                        }
                                    }
                                    string strFrom = string.Empty;

                                    try
                                    {
                                        strFrom = "Task20";
                                    }
                                    catch
                                    {
                                    }
                                    structFormatTemp1 = "<p>";

                                    try
                                    {
                                        if (tm.Date.ToString().Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Date</b>" + ": " + tm.Date.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.From.ToString().Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>From</b>" + ": " + tm.From.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.To.ToString().Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>To</b>" + ": " + tm.To.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.CC.Count > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Cc</b>" + ": " + tm.CC.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.Bcc.Count > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Bcc</b>" + ": " + tm.Bcc.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (tm.Subject.ToString().Length > 0)
                                            structFormatTemp1 = structFormatTemp1 + "<b>Subject</b>" + ": " + tm.Subject.ToString() + "<br />";
                                    }
                                    catch
                                    {
                                    }
                                    if (strRecepientListAttachements.Length > 0)
                                        structFormatTemp1 = structFormatTemp1 + "<b>Attachments</b>" + ": " + strRecepientListAttachements.ToString() + "<br />";

                                    #endregion
                                    structFormatTemp1 = structFormatTemp1 + "</p><hr></font>";
                                    structFormatTemp1 = structFormatTemp1 + System.Text.Encoding.UTF8.GetString(bytesSource1);
                                    structFormatTemp1 = structFormatTemp1 + "</body></html>";

                                    File.WriteAllBytes(html_FolderPath, System.Text.Encoding.UTF8.GetBytes(structFormatTemp1.ToString()));
                                }
                                catch
                                {
                                }
                            }
                            #endregion
                            #region - CSV
                            else if (iSavingType == 9)//CSV
                            {
                                // The CSV row comes from getVCardString, built from the contact
                                // rather than from contactsClass_obj. A newline is appended before
                                // each row because the header and earlier rows end without one, so
                                // the file never ends with a newline.
                                string strCsvRow = string.Empty;
                                strCsvRow = getVCardString(mapiContact);
                                File.AppendAllText(csvPath, Environment.NewLine);
                                File.AppendAllText(csvPath, strCsvRow);
                            }
                            #endregion
                        }
                        }
                        catch (Exception ex)
                        {
                            // The entry gives the source path and the exception message only, so
                            // several failing cards from one file appear as separate entries under
                            // the same path.
                            lstNotConverted.Add(strTreePath + " : " + ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures outside a single card, such as a source file that cannot be read,
                    // end processing of the whole file and are logged in the same form.
                    lstNotConverted.Add(strTreePath + " : " + ex.Message);
                }
                #endregion
            }
            catch
            {
            }
        }
    }
}
