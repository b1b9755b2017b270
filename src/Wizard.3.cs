/*
 * Fills SelectedDataGridView from CurrFile, working on a reading thread. A single .vcf file is cut
 * into its BEGIN:VCARD blocks, and Aspose.Email turns each block into one contact row. Any other
 * single file is read as an mboxrd mailbox, and its messages become inbox rows; when Email_To is
 * set, only messages whose Delivered-To list holds it are kept. A folder, unless IsDirect_Outlook
 * is set, is scanned for .vcf files, which are handled the same way as a single one. Every grid
 * change goes through the helpers at the end, which move to the UI thread with Invoke, so the
 * reading thread waits for each row. The bar is shown at the start, and both the normal end and
 * the outer catch call EnableUI and UpdateProgress(null, -1).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using Aspose.Email;
using Aspose.Email.Storage.Mbox;

namespace QuadeRio
{
    public partial class Wizard : Form
    {
        // The file or folder the reading thread works on, and what it found there.
        private string CurrFile = string.Empty;
        /// <summary>
        /// Address the mailbox branch filters on. When it is empty, no filter applies and every
        /// message whose handling does not throw gets a row. When it is set, a message is listed
        /// only if its Delivered-To list holds exactly this text.
        /// </summary>
        private string Email_To = string.Empty;
        /// <summary>
        /// Set true as soon as a vCard file is opened and false when a mailbox is opened, so it
        /// records the kind of the last file read.
        /// </summary>
        private bool IsVCFFile = false;
        /// <summary>
        /// When true, a folder in CurrFile is not scanned, and the run only hides the bar and
        /// restores the UI.
        /// </summary>
        private bool IsDirect_Outlook = false;
        /// <summary>
        /// Grows in step with lstIndexesOfFiles, one entry per contact row added, so entries at the
        /// same position describe the same contact: the file it came from and its place in that
        /// file.
        /// </summary>
        private List<string> lstFiles = new List<string>();
        /// <summary>
        /// Holds the 1-based position of the card within its own file. The single-file branch
        /// stores serial, which counts cards of that one file; the folder branch stores counterpo,
        /// which restarts for each file.
        /// </summary>
        private List<int> lstIndexesOfFiles = new List<int>();

        /// <summary>
        /// Signatures used to re-enter ClearDG and UpdateProgress on the UI thread through Invoke.
        /// </summary>
        delegate void ClearDGDelegate();
        delegate void UpdateProgressDelegate(string strFileName, int counter);

        //Interpret MBOX Files to fill DataGridView - Inbox Screen
        private void Interpret_File()
        {
            // The mailbox stream, declared here so that the outer catch closes it as well.
            System.IO.FileStream iStream = null;
            try
            {
                // Stream offset where the previous message's bytes ended. The span from here to
                // the stream's current position is re-read as the raw text of the message just
                // parsed.
                long position = 0;
                // Row number shown in the grid. It counts only rows actually added, and in a
                // folder it runs on across all files.
                int serial = 0;
                string path = string.Empty;
                // Set once the first contact row exists, so row 0 is selected a single time per
                // run.
                bool isFirst = false;

                // A counter of 0 makes the progress bar visible for the whole run.
                UpdateProgress(null, 0);
                // GetAttributes throws when CurrFile does not exist; the outer catch then only
                // closes up and restores the UI.
                FileAttributes attr = File.GetAttributes(CurrFile);
                // Other attribute bits may be set as well, so the Directory bit is tested with a
                // mask.
                if ((attr & FileAttributes.Directory) != FileAttributes.Directory)
                {
                    path = CurrFile;

                    // ToLower makes the extension test case-insensitive, so .VCF matches too.
                    if (path.ToLower().EndsWith(".vcf"))
                    {
                        IsVCFFile = true;
                        // The whole file is decoded at once with Encoding.Default. Cards are then
                        // found by searching the text for their markers, not by parsing lines.
                        byte[] all = System.IO.File.ReadAllBytes(path);
                        string count = System.Text.Encoding.Default.GetString(all);
                        // loopflag never changes, so the loop ends only through the two breaks:
                        // when no BEGIN:VCARD is left, or when a BEGIN:VCARD has no END:VCARD
                        // after it.
                        bool loopflag = true;
                        while (loopflag)
                        {
                            int Beginpoint = count.IndexOf("BEGIN:VCARD");
                            if (Beginpoint == -1)
                                break;
                            // END:VCARD is searched from this card's start, so an end marker that
                            // comes before it cannot match.
                            int Endpoint = count.IndexOf("END:VCARD", Beginpoint);
                            if (Endpoint == -1)
                                break;
                            // The card text runs from BEGIN:VCARD up to just before END:VCARD.
                            string vars = count.Substring(Beginpoint, Endpoint - Beginpoint);
                            // Cutting everything before Endpoint leaves the text starting at this
                            // card's END:VCARD. The next search for BEGIN:VCARD therefore finds
                            // the following card, and each pass moves forward through the file.
                            count = count.Remove(0, Endpoint);


                            //-----------------------Temporary save the content in a file--------------------

                            string _templocation = Path.GetTempPath();
                            // One fixed temp path serves every card, so cards are parsed strictly
                            // one at a time and each write replaces the previous card's copy.
                            _templocation = _templocation + Path.DirectorySeparatorChar + "vcard.cs";

                            // The previous card's copy is deleted before the new text is written.
                            if (File.Exists(_templocation))
                                File.Delete(_templocation);

                            // Written as UTF-8, which the parser reads back, so characters above 127
                            // keep their value.
                            File.WriteAllBytes(_templocation, System.Text.Encoding.UTF8.GetBytes(vars));
                            // FromVCard reads the card from disk, so parsing is attempted only
                            // when the write produced the file.
                            if (File.Exists(_templocation))
                            {
                                ContactsClass item = new ContactsClass();
                                // serial counts parsed cards. It gives the row number and, in this
                                // branch, the card's 1-based index within the file.
                                serial++;
                                // A parse failure here is not caught locally. It leaves the card
                                // loop and reaches the outer catch, which ends the whole run after
                                // the cards already shown.
                                Aspose.Email.Mapi.MapiContact vcard = Aspose.Email.Mapi.MapiContact.FromVCard(_templocation);

                                // Name and company are read without a guard. Every field below
                                // sits in its own try, so a missing part leaves only that field
                                // empty.
                                string displayName = vcard.NameInfo.DisplayName;
                                string companyName = vcard.ProfessionalInfo.CompanyName;
                                string email = string.Empty;
                                string Email1 = string.Empty;
                                string Email2 = string.Empty;
                                string Email3 = string.Empty;

                                // Each address slot is read in its own try, so an absent slot
                                // leaves its variable empty instead of ending the card.
                                try
                                {
                                    Email1 = Convert.ToString(vcard.ElectronicAddresses.Email1.EmailAddress);
                                }
                                catch { }
                                try
                                {
                                    Email2 = Convert.ToString(vcard.ElectronicAddresses.Email2.EmailAddress);
                                }
                                catch { }
                                try
                                {
                                    Email3 = Convert.ToString(vcard.ElectronicAddresses.Email3.EmailAddress);
                                }
                                catch { }

                                // Convert.ToString passes a null string through as null. These
                                // checks make every slot a string, so the branches below only need
                                // to compare with empty.
                                if (Email1 == null)
                                    Email1 = string.Empty;

                                if (Email2 == null)
                                    Email2 = string.Empty;

                                if (Email3 == null)
                                    Email3 = string.Empty;

                                // The eight branches join the non-empty addresses in slot order,
                                // with '-' between them. For example, slot 1 'a@x', slot 2 empty
                                // and slot 3 'c@y' give 'a@x-c@y', and all three empty give an
                                // empty string.
                                if (Email1 != string.Empty && Email2 != string.Empty && Email3 != string.Empty)
                                {
                                    string[] arr = {Convert.ToString(vcard.ElectronicAddresses.Email1.EmailAddress),
                                    "-",Convert.ToString(vcard.ElectronicAddresses.Email2.EmailAddress),"-",
                                    Convert.ToString(vcard.ElectronicAddresses.Email3.EmailAddress)};

                                    email = string.Concat(arr);
                                }
                                else if (Email1 != string.Empty && Email2 != string.Empty && Email3 == string.Empty)
                                {
                                    email = Convert.ToString(vcard.ElectronicAddresses.Email1.EmailAddress) + "-" + Convert.ToString(vcard.ElectronicAddresses.Email2.EmailAddress);
                                }
                                else if (Email1 != string.Empty && Email2 == string.Empty && Email3 != string.Empty)
                                {
                                    email = Convert.ToString(vcard.ElectronicAddresses.Email1.EmailAddress) + "-" + Convert.ToString(vcard.ElectronicAddresses.Email3.EmailAddress);
                                }
                                else if (Email1 == string.Empty && Email2 != string.Empty && Email3 != string.Empty)
                                {
                                    email = Convert.ToString(vcard.ElectronicAddresses.Email2.EmailAddress) + "-" + Convert.ToString(vcard.ElectronicAddresses.Email3.EmailAddress);
                                }
                                else if (Email1 != string.Empty && Email2 == string.Empty && Email3 == string.Empty)
                                {
                                    email = Convert.ToString(vcard.ElectronicAddresses.Email1.EmailAddress);
                                }
                                else if (Email1 == string.Empty && Email2 != string.Empty && Email3 == string.Empty)
                                {
                                    email = Convert.ToString(vcard.ElectronicAddresses.Email2.EmailAddress);
                                }
                                else if (Email1 == string.Empty && Email2 == string.Empty && Email3 != string.Empty)
                                {
                                    email = Convert.ToString(vcard.ElectronicAddresses.Email3.EmailAddress);
                                }
                                else if (Email1 == string.Empty && Email2 == string.Empty && Email3 == string.Empty)
                                {
                                    email = string.Empty;
                                }



                                // Defaults for the optional fields; each one keeps its empty value
                                // when reading it throws.
                                string title = string.Empty;
                                string webpage = string.Empty;
                                string Busaddress = string.Empty;
                                string BusPhoneNo = string.Empty;
                                string Business2_no = string.Empty;
                                string businessPh = string.Empty;
                                string HomePh = string.Empty;
                                string Home2_no = string.Empty;
                                string HomePhone = string.Empty;
                                string BusinessfaxNo = string.Empty;
                                string MobilePhoneNo = string.Empty;
                                string HomeAddress = string.Empty;
                                // Title, business web page and work address come from different
                                // parts of the contact. A missing part throws, and that field
                                // stays empty.
                                try
                                {
                                    title = vcard.ProfessionalInfo.Title;
                                }
                                catch { }
                                try
                                {
                                    webpage = vcard.PersonalInfo.BusinessHomePage;
                                }
                                catch { }
                                try
                                {
                                    Busaddress = vcard.PhysicalAddresses.WorkAddress.Address;
                                }
                                catch { }
                                try
                                {
                                    BusPhoneNo = Convert.ToString(vcard.Telephones.BusinessTelephoneNumber);
                                }
                                catch { }

                                try
                                {
                                    Business2_no = Convert.ToString(vcard.Telephones.Business2TelephoneNumber);
                                }
                                catch { }

                                // The two business numbers are combined like the addresses. Both
                                // present give 'first-second', only one gives that one, and none
                                // leaves the field empty. For example, '555 1000' and '555 2000'
                                // give '555 1000-555 2000'.
                                businessPh = string.Empty;

                                if (BusPhoneNo == null)
                                    BusPhoneNo = string.Empty;

                                if (Business2_no == null)
                                    Business2_no = string.Empty;

                                // The three tests exclude each other, so at most one of them
                                // assigns businessPh.
                                if (BusPhoneNo != string.Empty && Business2_no != string.Empty)
                                    businessPh = Convert.ToString(vcard.Telephones.BusinessTelephoneNumber) + "-" + vcard.Telephones.Business2TelephoneNumber;

                                if (BusPhoneNo == string.Empty && Business2_no != string.Empty)
                                    businessPh = Convert.ToString(vcard.Telephones.Business2TelephoneNumber);

                                if (BusPhoneNo != string.Empty && Business2_no == string.Empty)
                                    businessPh = Convert.ToString(vcard.Telephones.BusinessTelephoneNumber);



                                // The two home numbers are read and combined in the same way as
                                // the business ones.
                                try
                                {
                                    HomePh = vcard.Telephones.HomeTelephoneNumber;
                                }
                                catch { }

                                try
                                {
                                    Home2_no = vcard.Telephones.Home2TelephoneNumber;
                                }
                                catch { }

                                if (HomePh == null)
                                    HomePh = string.Empty;
                                if (Home2_no == null)
                                    Home2_no = string.Empty;

                                HomePhone = string.Empty;

                                // For example, home '111' and second home '222' give '111-222',
                                // only '222' gives '222', and neither leaves HomePhone empty.
                                if (HomePh != string.Empty && Home2_no != string.Empty)
                                {
                                    HomePhone = Convert.ToString(vcard.Telephones.HomeTelephoneNumber) + "-" + Convert.ToString(vcard.Telephones.Home2TelephoneNumber);
                                }
                                else if (HomePh != string.Empty && Home2_no == string.Empty)
                                {
                                    HomePhone = Convert.ToString(vcard.Telephones.HomeTelephoneNumber);
                                }
                                else if (HomePh == string.Empty && Home2_no != string.Empty)
                                {
                                    HomePhone = Convert.ToString(vcard.Telephones.Home2TelephoneNumber);
                                }

                                // Fax, mobile and home address are single values and are used as
                                // read.
                                try
                                {
                                    BusinessfaxNo = vcard.ElectronicAddresses.BusinessFax.FaxNumber;
                                }
                                catch { }

                                try
                                {
                                    MobilePhoneNo = vcard.Telephones.MobileTelephoneNumber;
                                }
                                catch { }

                                try
                                {
                                    HomeAddress = vcard.PhysicalAddresses.HomeAddress.Address;
                                }
                                catch { }



                                // Each field that is null or only whitespace becomes an empty
                                // string, so every value handed to UpdateContactList is non-null;
                                // its Length tests depend on that. Non-blank values keep their
                                // surrounding spaces, except name and company, which are trimmed
                                // when assigned.
                                if (displayName == null || displayName.Trim() == string.Empty)
                                    displayName = "";

                                if (companyName == null || companyName.Trim() == string.Empty)
                                    companyName = "";

                                if (email == null || email.Trim() == string.Empty)
                                    email = "";

                                if (title == null || title.Trim() == string.Empty)
                                    title = "";

                                if (email == null || email.Trim() == string.Empty)
                                    email = "";

                                if (webpage == null || webpage.Trim() == string.Empty)
                                    webpage = "";

                                if (Busaddress == null || Busaddress.Trim() == string.Empty)
                                    Busaddress = "";

                                if (Busaddress == null || Busaddress.Trim() == string.Empty)
                                    Busaddress = "";

                                if (businessPh == null || businessPh.Trim() == string.Empty)
                                    businessPh = "";

                                if (webpage == null || webpage.Trim() == string.Empty)
                                    webpage = "";

                                if (HomePhone == null || HomePhone.Trim() == string.Empty)
                                    HomePhone = "";

                                if (BusinessfaxNo == null || BusinessfaxNo.Trim() == string.Empty)
                                    BusinessfaxNo = "";

                                if (MobilePhoneNo == null || MobilePhoneNo.Trim() == string.Empty)
                                    MobilePhoneNo = "";

                                if (HomeAddress == null || HomeAddress.Trim() == string.Empty)
                                    HomeAddress = "";


                                // SNo carries the running serial as text.
                                item.SNo = serial.ToString();

                                item.FullName = displayName.Trim();
                                item.Company = companyName.Trim();
                                item.Email = email;
                                item.JobTitle = title;
                                item.WebPageAddress = webpage;
                                item.BusinessAddress = Busaddress;
                                item.BusinessPhoneNo = businessPh;
                                item.HomePhoneNo = HomePhone;
                                item.BusinessFaxNo = BusinessfaxNo;
                                item.BusinessFaxNo = BusinessfaxNo;
                                item.MobilePhoneNo = MobilePhoneNo;
                                item.HomeAddress = HomeAddress;
                                // Invoke blocks until the UI thread has added the row, so the next
                                // card is parsed only after this one is in the grid.
                                UpdateContactList(item, serial);
                                // Both lists grow together, once per contact row, which keeps
                                // their positions paired.
                                lstFiles.Add(path);
                                lstIndexesOfFiles.Add(serial);

                                // Only the first card selects a row; later cards leave the
                                // selection alone.
                                if (isFirst == false)
                                {
                                    UpdateUI(0, 0, 0);
                                    isFirst = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Only this branch clears the existing rows before adding its own.
                        ClearDG();
                        IsVCFFile = false;
                        //File Stream
                        iStream =
                            new System.IO.FileStream(CurrFile, System.IO.FileMode.Open,
                        System.IO.FileAccess.Read);

                        // The BinaryReader shares iStream with the mbox reader. It is used only to
                        // re-read the raw bytes of each message after the mbox reader has moved
                        // past them.
                        System.IO.BinaryReader reader = new System.IO.BinaryReader(iStream);

                        //Open MBOX RDR Storage
                        MboxrdStorageReader mboxStorageReader = new MboxrdStorageReader(iStream, false);

                        // The loop runs until ReadNextMessage gives null.
                        MailMessage Message = mboxStorageReader.ReadNextMessage();

                        while (Message != null)
                        {
                            // optStop is checked once per message, so a stop request ends the
                            // reading before the next message, and the rows added so far stay.
                            if (optStop == true)
                            {
                                break;
                            }
                            // Exceptions while handling one message are swallowed here, and the
                            // next message is read below.
                            try
                            {
                                
                                Aspose.Email.Mapi.MapiMessage msg = null;
                                string TempFile = string.Empty;
                                byte[] content = null;
                                // currentpos is where the mbox reader left the stream after
                                // parsing this message.
                                long currentpos = iStream.Position;
                                // Seeking back to the previous end and then reading currentpos -
                                // position bytes brings the stream back to currentpos, so the mbox
                                // reader carries on where it stopped. For example, a previous end
                                // of 1200 and a current position of 5000 give a 3800-byte span,
                                // and position becomes 5000.
                                long vv = iStream.Seek(position, System.IO.SeekOrigin.Begin);
                                // ReadBytes takes an int count, hence the cast of the span length.
                                content = reader.ReadBytes((int)(currentpos - position));
                                position = currentpos;
                                // IsImprovedMBOXFile marks a message that carries the Important
                                // label. isImproper decides whether a row is added; it starts
                                // true, so with no filter address every message is listed.
                                bool IsImprovedMBOXFile = false;
                                bool isImproper = true;

                                if (content != null)
                                {
                                    try
                                    {
                                        // The raw span is decoded as UTF-8 only for the text
                                        // searches below; the row itself is built from the parsed
                                        // Message.
                                        string _content = System.Text.Encoding.UTF8.GetString(content);
                                        // With a filter address set, a message counts as excluded
                                        // until its Delivered-To list shows a match.
                                        if (Email_To.Length > 0)
                                        {
                                            isImproper = false;

                                            // The recipient list is taken from the first
                                            // 'Delivered-To: ' up to the next '(No Delivery Status
                                            // Notification; Thread-Topic)' marker. Without that
                                            // marker the message stays excluded.
                                            if (_content.IndexOf("Delivered-To: ", 0) != -1)
                                            {
                                                int Start = _content.IndexOf("Delivered-To: ", 0);
                                                int End = _content.IndexOf("(No Delivery Status Notification; Thread-Topic)", Start);

                                                if (End != -1)
                                                {
                                                    string Str = _content.Substring(Start, End - Start);
                                                    // A second marker further on bounds a continuation
                                                    // of the list. The continuation is appended only
                                                    // when it contains one of the two escape sequences
                                                    // tested below.
                                                    int _2ndEnd = _content.IndexOf("(No Delivery Status Notification; Thread-Topic)", End + 1);
                                                    string _Str = string.Empty;


                                                    if (_2ndEnd != -1)
                                                    {
                                                        _Str = _content.Substring(End, _2ndEnd - End);

                                                        // These verbatim strings match a literal backslash
                                                        // followed by the letters r, n or t, not line-break
                                                        // characters.
                                                        if (_Str.IndexOf(@"\r\n\t;", 0) >= 0)
                                                        {
                                                            _Str = _Str.Replace(@"\r\n\t;", "");
                                                            _Str = _Str.Replace("(No Delivery Status Notification; Thread-Topic)", "");
                                                            Str = Str + _Str;
                                                        }

                                                        else if (_Str.IndexOf(@"\r\n", 0) >= 0)
                                                        {
                                                            _Str = _Str.Replace(@"\r\n", "");
                                                            _Str = _Str.Replace("(No Delivery Status Notification; Thread-Topic)", "");
                                                            Str = Str + _Str;
                                                        }

                                                    }

                                                    // The prefix, the literal escape sequences and any
                                                    // other backslashes are stripped, leaving the
                                                    // addresses and their comma separators.
                                                    Str = Str.Replace("Delivered-To: ", "");
                                                    Str = Str.Replace(@"\r\n\t", "");
                                                    Str = Str.Replace(@"\r\n", "");
                                                    Str = Str.Replace(@"\", "");
                                                    Str = Str.Trim();

                                                    // Create_Directory removes all spaces, tabs and line
                                                    // breaks, so 'a@x, b@y' becomes 'a@x,b@y' before the
                                                    // split.
                                                    Create_Directory(ref Str);
                                                    // Each pass cuts off the text before the first comma
                                                    // and compares it with Email_To; the loop ends when
                                                    // no comma is left. For example, 'a@x,b@y' compares
                                                    // 'a@x' inside the loop and 'b@y' after it.
                                                    while (true)
                                                    {
                                                        int _end = Str.IndexOf(',', 0);
                                                        if (_end == -1)
                                                            break;

                                                        string Mail = Str.Substring(0, _end);
                                                        Str = Str.Remove(0, _end + 1);

                                                        // The comparison is exact and case-sensitive, so
                                                        // 'A@x' does not match 'a@x'. A match anywhere in
                                                        // the list is enough.
                                                        if (Mail == Email_To)
                                                            isImproper = true;
                                                    }

                                                    // Checks what is left after the last comma, or the
                                                    // whole list if it had no comma.
                                                    if (Str == Email_To)
                                                        isImproper = true;
                                                }
                                            }
                                        }


                                        // Either spelling of the Important label sets the flag.
                                        // Below, the flag marks the row as having attachments even
                                        // when it has none.
                                        if (_content.IndexOf("X-Gmail-Labels: Important", 0) != -1 || _content.IndexOf("X-Gmail-Labels: IMPORTANT", 0) != -1)
                                            IsImprovedMBOXFile = true;
                                        else
                                            IsImprovedMBOXFile = false;
                                    }
                                    catch { }
                                }


                                if (isImproper)
                                {

                                    string attachment = "NO ATT";

                                    // The mail is converted to a MAPI message only to count its
                                    // attachments and read its subject.
                                    msg = Aspose.Email.Mapi.MapiMessage.FromMailMessage(Message);

                                    if (msg.Attachments.Count >= 1 || IsImprovedMBOXFile)
                                        attachment = "YES ATT";
                                    else
                                        attachment = "NO ATT";

                                    // serial rises only for listed messages, so the grid numbers
                                    // stay consecutive even when the filter skips some.
                                    serial++;
                                    string subject = msg.Subject;

                                    if (subject == string.Empty)
                                        subject = "";
                                    InBoxClass newrow = new InBoxClass { Att = attachment, Serial = serial.ToString(), Subject = subject };

                                    // The row is added on the UI thread while the reading thread
                                    // waits.
                                    AddNewDG(newrow, serial);

                                }
                                if (File.Exists(TempFile))
                                    File.Delete(TempFile);
                            }

                            catch { }

                            // The next message is read after the per-message catch, so a message
                            // that fails above is passed over. A failed read is retried once; a
                            // second failure ends the reading through the outer catch.
                            try
                            {

                                Message = mboxStorageReader.ReadNextMessage();
                            }
                            catch
                            {
                                Message = mboxStorageReader.ReadNextMessage();
                            }
                        }
                        // Reached when the loop ends normally or through optStop. If an exception
                        // escapes instead, the outer catch closes the stream.
                        iStream.Close();
                        mboxStorageReader.Dispose();
                    }
                }
                else//In case of the folder structure
                {
                    //Whenever it is a directory and Direct_Outlook is false :)   
                    if (!IsDirect_Outlook)
                    {
                        // Only the folder's own files are listed, not its subfolders. Files
                        // without the .vcf extension are passed over without effect.
                        string[] Files = Directory.GetFiles(CurrFile, "*", SearchOption.TopDirectoryOnly);

                        // optStop is tested once per file, so a stop takes effect only after every
                        // card of the current file is read.
                        for (int lkjh = 0; lkjh < Files.Length; lkjh++)
                        {
                            if (optStop == true)
                            {
                                break;
                            }

                            // Each file has its own catch, so a card that fails to parse ends only
                            // the rest of that file, and the scan goes on with the next file.
                            try
                            {
                                // counterpo restarts at 0 for each file and counts the cards read
                                // from it, while serial keeps counting across all files.
                                int counterpo = 0;
                                // Forward slashes become backslashes, so every stored path uses
                                // the same separator.
                                path = Files[lkjh].Replace('/', '\\');

                                // From here each .vcf file is handled as in the single-file
                                // branch, except that counterpo is recorded in place of serial.
                                if (path.ToLower().EndsWith(".vcf"))
                                {
                                    IsVCFFile = true;
                                    byte[] all = System.IO.File.ReadAllBytes(path);
                                    string count = System.Text.Encoding.Default.GetString(all);
                                    bool loopflag = true;
                                    while (loopflag)
                                    {
                                        int Beginpoint = count.IndexOf("BEGIN:VCARD");
                                        if (Beginpoint == -1)
                                            break;
                                        int Endpoint = count.IndexOf("END:VCARD", Beginpoint);
                                        if (Endpoint == -1)
                                            break;
                                        string vars = count.Substring(Beginpoint, Endpoint - Beginpoint);
                                        count = count.Remove(0, Endpoint);


                                        //-----------------------Temporary save the content in a file--------------------

                                        string _templocation = Path.GetTempPath();

                                        // The same fixed temp path is reused for every card of
                                        // every file in the folder.
                                        _templocation = _templocation + Path.DirectorySeparatorChar + "vcard.cs";

                                        if (File.Exists(_templocation))
                                            File.Delete(_templocation);


                                        File.WriteAllBytes(_templocation, System.Text.Encoding.UTF8.GetBytes(vars));
                                        if (File.Exists(_templocation))
                                        {
                                            ContactsClass item = new ContactsClass();
                                            serial++;
                                            counterpo++;
                                            // A parse failure here goes to the per-file catch,
                                            // which skips this file's remaining cards.
                                            Aspose.Email.Mapi.MapiContact vcard = Aspose.Email.Mapi.MapiContact.FromVCard(_templocation);

                                            string displayName = vcard.NameInfo.DisplayName;
                                            string companyName = vcard.ProfessionalInfo.CompanyName;
                                            string email = string.Empty;
                                            string Email1 = string.Empty;
                                            string Email2 = string.Empty;
                                            string Email3 = string.Empty;

                                            try
                                            {
                                                Email1 = Convert.ToString(vcard.ElectronicAddresses.Email1.EmailAddress);
                                            }
                                            catch { }
                                            try
                                            {
                                                Email2 = Convert.ToString(vcard.ElectronicAddresses.Email2.EmailAddress);
                                            }
                                            catch { }
                                            try
                                            {
                                                Email3 = Convert.ToString(vcard.ElectronicAddresses.Email3.EmailAddress);
                                            }
                                            catch { }

                                            if (Email1 == null)
                                                Email1 = string.Empty;

                                            if (Email2 == null)
                                                Email2 = string.Empty;

                                            if (Email3 == null)
                                                Email3 = string.Empty;

                                            // Addresses are joined in slot order with '-', as in
                                            // the single-file branch.
                                            if (Email1 != string.Empty && Email2 != string.Empty && Email3 != string.Empty)
                                            {
                                                string[] arr = {Convert.ToString(vcard.ElectronicAddresses.Email1.EmailAddress),
                            "-",Convert.ToString(vcard.ElectronicAddresses.Email2.EmailAddress),"-",
                            Convert.ToString(vcard.ElectronicAddresses.Email3.EmailAddress)};


                                                email = string.Concat(arr);
                                            }
                                            else if (Email1 != string.Empty && Email2 != string.Empty && Email3 == string.Empty)
                                            {
                                                email = Convert.ToString(vcard.ElectronicAddresses.Email1.EmailAddress) + "-" + Convert.ToString(vcard.ElectronicAddresses.Email2.EmailAddress);
                                            }
                                            else if (Email1 != string.Empty && Email2 == string.Empty && Email3 != string.Empty)
                                            {
                                                email = Convert.ToString(vcard.ElectronicAddresses.Email1.EmailAddress) + "-" + Convert.ToString(vcard.ElectronicAddresses.Email3.EmailAddress);
                                            }
                                            else if (Email1 == string.Empty && Email2 != string.Empty && Email3 != string.Empty)
                                            {
                                                email = Convert.ToString(vcard.ElectronicAddresses.Email2.EmailAddress) + "-" + Convert.ToString(vcard.ElectronicAddresses.Email3.EmailAddress);
                                            }
                                            else if (Email1 != string.Empty && Email2 == string.Empty && Email3 == string.Empty)
                                            {
                                                email = Convert.ToString(vcard.ElectronicAddresses.Email1.EmailAddress);
                                            }
                                            else if (Email1 == string.Empty && Email2 != string.Empty && Email3 == string.Empty)
                                            {
                                                email = Convert.ToString(vcard.ElectronicAddresses.Email2.EmailAddress);
                                            }
                                            else if (Email1 == string.Empty && Email2 == string.Empty && Email3 != string.Empty)
                                            {
                                                email = Convert.ToString(vcard.ElectronicAddresses.Email3.EmailAddress);
                                            }
                                            else if (Email1 == string.Empty && Email2 == string.Empty && Email3 == string.Empty)
                                            {
                                                email = string.Empty;
                                            }



                                            string title = string.Empty;
                                            string webpage = string.Empty;
                                            string Busaddress = string.Empty;
                                            string BusPhoneNo = string.Empty;
                                            string Business2_no = string.Empty;
                                            string businessPh = string.Empty;
                                            string HomePh = string.Empty;
                                            string Home2_no = string.Empty;
                                            string HomePhone = string.Empty;
                                            string BusinessfaxNo = string.Empty;
                                            string MobilePhoneNo = string.Empty;
                                            string HomeAddress = string.Empty;
                                            try
                                            {
                                                title = vcard.ProfessionalInfo.Title;
                                            }
                                            catch { }
                                            try
                                            {
                                                webpage = vcard.PersonalInfo.BusinessHomePage;
                                            }
                                            catch { }
                                            try
                                            {
                                                Busaddress = vcard.PhysicalAddresses.WorkAddress.Address;
                                            }
                                            catch { }
                                            try
                                            {
                                                BusPhoneNo = Convert.ToString(vcard.Telephones.BusinessTelephoneNumber);
                                            }
                                            catch { }

                                            try
                                            {
                                                Business2_no = Convert.ToString(vcard.Telephones.Business2TelephoneNumber);
                                            }
                                            catch { }

                                            businessPh = string.Empty;

                                            if (BusPhoneNo == null)
                                                BusPhoneNo = string.Empty;

                                            if (Business2_no == null)
                                                Business2_no = string.Empty;

                                            // As above, both business numbers present give
                                            // 'first-second'; otherwise the one present is used.
                                            if (BusPhoneNo != string.Empty && Business2_no != string.Empty)
                                                businessPh = Convert.ToString(vcard.Telephones.BusinessTelephoneNumber) + "-" + vcard.Telephones.Business2TelephoneNumber;

                                            if (BusPhoneNo == string.Empty && Business2_no != string.Empty)
                                                businessPh = Convert.ToString(vcard.Telephones.Business2TelephoneNumber);

                                            if (BusPhoneNo != string.Empty && Business2_no == string.Empty)
                                                businessPh = Convert.ToString(vcard.Telephones.BusinessTelephoneNumber);



                                            try
                                            {
                                                HomePh = vcard.Telephones.HomeTelephoneNumber;
                                            }
                                            catch { }

                                            try
                                            {
                                                Home2_no = vcard.Telephones.Home2TelephoneNumber;
                                            }
                                            catch { }

                                            if (HomePh == null)
                                                HomePh = string.Empty;
                                            if (Home2_no == null)
                                                Home2_no = string.Empty;

                                            HomePhone = string.Empty;

                                            // Home numbers are combined the same way, first before
                                            // second.
                                            if (HomePh != string.Empty && Home2_no != string.Empty)
                                            {
                                                HomePhone = Convert.ToString(vcard.Telephones.HomeTelephoneNumber) + "-" + Convert.ToString(vcard.Telephones.Home2TelephoneNumber);
                                            }
                                            else if (HomePh != string.Empty && Home2_no == string.Empty)
                                            {
                                                HomePhone = Convert.ToString(vcard.Telephones.HomeTelephoneNumber);
                                            }
                                            else if (HomePh == string.Empty && Home2_no != string.Empty)
                                            {
                                                HomePhone = Convert.ToString(vcard.Telephones.Home2TelephoneNumber);
                                            }

                                            try
                                            {
                                                BusinessfaxNo = vcard.ElectronicAddresses.BusinessFax.FaxNumber;
                                            }
                                            catch { }

                                            try
                                            {
                                                MobilePhoneNo = vcard.Telephones.MobileTelephoneNumber;
                                            }
                                            catch { }

                                            try
                                            {
                                                HomeAddress = vcard.PhysicalAddresses.HomeAddress.Address;
                                            }
                                            catch { }



                                            // Blank or null fields become empty strings, which
                                            // UpdateContactList needs for its Length tests.
                                            if (displayName == null || displayName.Trim() == string.Empty)
                                                displayName = "";

                                            if (companyName == null || companyName.Trim() == string.Empty)
                                                companyName = "";

                                            if (email == null || email.Trim() == string.Empty)
                                                email = "";

                                            if (title == null || title.Trim() == string.Empty)
                                                title = "";

                                            if (email == null || email.Trim() == string.Empty)
                                                email = "";

                                            if (webpage == null || webpage.Trim() == string.Empty)
                                                webpage = "";

                                            if (Busaddress == null || Busaddress.Trim() == string.Empty)
                                                Busaddress = "";

                                            if (Busaddress == null || Busaddress.Trim() == string.Empty)
                                                Busaddress = "";

                                            if (businessPh == null || businessPh.Trim() == string.Empty)
                                                businessPh = "";

                                            if (webpage == null || webpage.Trim() == string.Empty)
                                                webpage = "";

                                            if (HomePhone == null || HomePhone.Trim() == string.Empty)
                                                HomePhone = "";

                                            if (BusinessfaxNo == null || BusinessfaxNo.Trim() == string.Empty)
                                                BusinessfaxNo = "";

                                            if (MobilePhoneNo == null || MobilePhoneNo.Trim() == string.Empty)
                                                MobilePhoneNo = "";

                                            if (HomeAddress == null || HomeAddress.Trim() == string.Empty)
                                                HomeAddress = "";




                                            item.SNo = serial.ToString();

                                            item.FullName = displayName.Trim();
                                            item.Company = companyName.Trim();
                                            item.Email = email;
                                            item.JobTitle = title;
                                            item.WebPageAddress = webpage;
                                            item.BusinessAddress = Busaddress;
                                            item.BusinessPhoneNo = businessPh;
                                            item.HomePhoneNo = HomePhone;
                                            item.BusinessFaxNo = BusinessfaxNo;
                                            item.BusinessFaxNo = BusinessfaxNo;
                                            item.MobilePhoneNo = MobilePhoneNo;
                                            item.HomeAddress = HomeAddress;
                                            // Adds the row on the UI thread and waits for it, as
                                            // in the single-file branch.
                                            UpdateContactList(item, serial);
                                            lstFiles.Add(path);
                                            // For example, the third card of the second file gets
                                            // serial 3 plus the card count of the first file, but
                                            // counterpo 3.
                                            lstIndexesOfFiles.Add(counterpo);

                                            // isFirst spans the whole folder, so only the first
                                            // contact shown in the run is selected.
                                            if (isFirst == false)
                                            {
                                                UpdateUI(0, 0, 0);
                                                isFirst = true;
                                            }
                                        }
                                    }

                                }

                            }
                            catch { }
                        }
                    }

                }
                // Normal end, reached after completion or a stop: the UI is restored and the bar
                // is hidden.
                EnableUI();
                UpdateProgress(null, -1);

            }
            catch
            {
                // The same two calls run when an exception escapes the work above, so the UI is
                // re-enabled on failure as well, and an open mailbox is closed.
                if (iStream != null)
                    iStream.Close();
                EnableUI();
                UpdateProgress(null, -1);
            }

        }

        #region Grid and progress, called from the reading thread

        // Adds one message row: its serial, subject and attachment mark.
        private void AddNewDG(InBoxClass obj, int counter)
        {
            // Called from the reading thread, the method re-enters itself on the UI thread through
            // Invoke and returns; the second entry does the work.
            if (this.InvokeRequired)
            {
                this.Invoke(new AddInBoxItemDelegate(AddNewDG), new object[] { obj, counter });
                return;
            }
            // The three inbox columns are created with the first row, found by their Message ID
            // column, so later rows reuse them.
            if (!SelectedDataGridView.Columns.Contains("Message ID"))
            {
                SelectedDataGridView.Columns.Add("Message ID", "Message ID");
                SelectedDataGridView.Columns.Add("Subject", "Subject");
                SelectedDataGridView.Columns.Add("Attachment", "Attachment");
                SelectedDataGridView.Columns["Subject"].Width = 380;
            }
            // Values go in by position, so they land in the first three columns in the order
            // serial, subject, attachment mark.
            SelectedDataGridView.Rows.Add(obj.Serial, obj.Subject, obj.Att);
        }

        /// <summary>
        /// Removes all rows but keeps the columns, so the next AddNewDG finds them in place.
        /// </summary>
        private void ClearDG()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ClearDGDelegate(ClearDG));
                return;
            }
            SelectedDataGridView.Rows.Clear();
        }

        // Adds one contact row to the columns MakeContactDatatable made.
        private void UpdateContactList(ContactsClass obj, int counter)
        {
            // The same Invoke step as AddNewDG, so the grid is only touched on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new AddContactItemDelegate(UpdateContactList), new object[] { obj, counter });
                return;
            }
            // The contact columns are created with the first contact, found by their DisplayName
            // column.
            if (!SelectedDataGridView.Columns.Contains("DisplayName"))
                MakeContactDatatable();
            // An empty row is added and then filled cell by cell by column name, so here the order
            // of the columns does not matter.
            int iRow = SelectedDataGridView.Rows.Add();
            DataGridViewRow row = SelectedDataGridView.Rows[iRow];
            row.Cells["DisplayName"].Value = obj.FullName;
            row.Cells["Email"].Value = obj.Email;
            row.Cells["JobTitle"].Value = obj.JobTitle;
            row.Cells["Company"].Value = obj.Company;
            // Phone shows the mobile number and falls back to the combined home numbers when it is
            // empty. Length needs the non-null strings Interpret_File supplies.
            row.Cells["Phone"].Value = obj.MobilePhoneNo.Length > 0 ? obj.MobilePhoneNo : obj.HomePhoneNo;
            // The combined business numbers, such as '555 1000-555 2000', go into this one cell.
            row.Cells["Work Phone 2"].Value = obj.BusinessPhoneNo;
            row.Cells["Web Page 1"].Value = obj.WebPageAddress;
            // Address shows the home address and falls back to the work address when it is empty.
            row.Cells["Address"].Value = obj.HomeAddress.Length > 0 ? obj.HomeAddress : obj.BusinessAddress;
        }

        // Selects the given row once the first one is in.
        private void UpdateUI(int Index, int No, int iGridRow)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new UpdateGridRowDelegate(UpdateUI), new object[] { Index, No, iGridRow });
                return;
            }
            // The bounds test stops the call from reaching past the last row; with iGridRow 0 it
            // selects the first row once one exists.
            if (SelectedDataGridView.Rows.Count > iGridRow)
                SelectedDataGridView.Rows[iGridRow].Selected = true;
        }

        // 0 shows the running bar, -1 hides it.
        private void UpdateProgress(string strFileName, int counter)
        {
            // Any exception, including one from Invoke, is swallowed, so a progress update cannot
            // end the reading.
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new UpdateProgressDelegate(UpdateProgress), new object[] { strFileName, counter });
                    return;
                }
                // Only counter decides visibility: -1 hides the bar, and any other value shows it.
                pbProgress.Visible = counter != -1;
            }
            catch { }
        }

        // The reading has ended: the stop button goes and the cursor is back.
        internal void EnableUI()
        {
            // HideStopButton runs first, on whichever thread called EnableUI.
            HideStopButton();
            try
            {
                if (this.InvokeRequired)
                {
                    // From the reading thread, the cursor is reset by an anonymous MethodInvoker
                    // run on the UI thread.
                    this.Invoke(new MethodInvoker(delegate { this.Cursor = Cursors.Default; }));
                    return;
                }
                this.Cursor = Cursors.Default;
            }
            catch { }
        }

        // Joins a folded recipient list into "a,b,c".
        private void Create_Directory(ref string Str)
        {
            // Only real whitespace characters are removed; escape sequences written as text were
            // stripped before this call. For example, a comma followed by a line break and a tab
            // before 'b@y' leaves 'a@x,b@y'.
            Str = Str.Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\n", "");
        }

        #endregion
    }
}
