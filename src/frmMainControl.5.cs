/*
 * Converts one mail message file into the output format chosen by an integer code and writes the
 * result into a target folder. ReadMaildirFolderStructure loads the message from strTreePath and
 * passes it through a MAPI message and back with TNEF off. It then branches on iSavingType to add
 * the message to a PST folder or to write MSG, MHTML, HTML, EML, mbox, PDF, printed, DOCX or DOC
 * output. Several branches first render the message to an HTML file, put a header block and an
 * attachment list in front of it, and hand that HTML to a converter. Output names come from
 * getFileName_ToSaveInFolder; each is tested by creating and deleting an empty probe file, and
 * falls back to a name built from num. The mbox writer lives in form state across calls, and
 * failures that reach the two outer catches are recorded in lstNotConverted together with the
 * source path.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Linq.Expressions;

using System.Windows.Forms;
using System.Text;
using System.Xml.Linq;

using SautinSoft;

using NReco;
using NReco.PdfGenerator;

using iTextSharp;
using iTextSharp.text.pdf;


using Aspose.Email.Printing;


namespace QuadeRio
{
    public partial class frmMainControl : System.Windows.Forms.Form
    {
        /// <summary>
        /// Read-only view of iSavingSubType that selects a variant inside a branch. Value 7 under
        /// type 3 writes MHTML instead of the HTML-with-header output. Value 3 under type 2 adds
        /// the string returned for 3931 to the EML path after the name probe.
        /// </summary>
        int iSavingTypeToUse { get { return iSavingSubType; } }
        /// <summary>
        /// Wraps the writer field, so the open mbox writer survives between calls. The type 4 setup
        /// at the top of ReadMaildirFolderStructure replaces it, and the type 4 branch writes each
        /// converted message through it.
        /// </summary>
        Aspose.Email.Storage.Mbox.MboxrdStorageWriter mboxWriter { get { return writer; } set { writer = value; } }

        /// <summary>
        /// Passes the message, its number and its source path unchanged to getMailMessageById and
        /// returns that result. Callers use the result as a base name: they put folderPath and a
        /// separator in front and an extension after it, then probe the path before saving.
        /// </summary>
        private string getFileName_ToSaveInFolder(Aspose.Email.MailMessage currentMessage, int intMessageId, string sourceFileName)
        {
            return getMailMessageById(currentMessage, intMessageId, sourceFileName);
        }


        /// <summary>
        /// Keeps only the last path segment of an attachment name, so the saved file goes directly
        /// into the chosen folder and not into a path spelled out inside the name. For example,
        /// "docs\\a.pdf" gives "a.pdf". A null name, an empty leaf such as the one from "docs\\",
        /// ".", and ".." all give "attachment", so the result is never empty.
        /// </summary>
        private static string GetAttachmentFileName(string strFileName)
        {
            string strLeaf = Path.GetFileName(strFileName);
            if(String.IsNullOrEmpty(strLeaf) || strLeaf == "." || strLeaf == "..")
                return "attachment";
            return strLeaf;
        }

        /// <summary>
        /// num is the message's running number; it drives the progress bar and is used for fallback
        /// and de-duplication names. folderPath is the output folder and strTreePath is the message
        /// file to read. folderInfo_Write is read only by the type 0 branch.
        /// </summary>
        public void ReadMaildirFolderStructure ( int num , int iSavingType , Aspose . Email . Storage . Pst . FolderInfo folderInfo_Write , String folderPath , String strTreePath , String strCurrentFolder )
{
// This outer try mainly covers the type 4 writer setup. An exception there is recorded as "path :
// message" in lstNotConverted, and the message is not converted.
try
{
if(iSavingType == 4)
{
String strCollectionFolderName = String.Empty;
// The mbox base name is the text after the last backslash of folderPath. For example,
// "C:\\out\\Inbox" gives "Inbox", while a folderPath with no backslash leaves the name empty.
int nn = folderPath.LastIndexOf('\\');

if(nn != -1)
strCollectionFolderName = folderPath.Substring(nn + 1);

	// The mbox file path is folderPath, the string returned for 63, the base name, and the string
	// returned for 2817.
	String strPstDocPath = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + strCollectionFolderName + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(2817);

	// A new writer is opened only when that file is not yet on disk. If the file exists, the
	// writer already held from an earlier call is kept, so later messages for the same folder are
	// written through it.
	if(File.Exists(strPstDocPath) == false)
	{

		// The earlier writer is disposed before it is replaced, so its file is completed and
		// released before the reference is overwritten.
		if(mboxWriter != null)
		{
			((Aspose.Email.Storage.Mbox.MboxStorageWriter)mboxWriter).Dispose();
			mboxWriter = null;
		}

		// The new writer becomes shared state. The type 4 branch below uses it for this message
		// and for later messages until a different mbox path is needed.
		mboxWriter = new Aspose.Email.Storage.Mbox.MboxrdStorageWriter(strPstDocPath, false);
	}
}

// Inner try. Any exception not swallowed by one of the nested empty catches stops this message and
// records "path : message" in lstNotConverted; the method never rethrows.
try
{
	// The progress bar is updated before the file is read, so it still advances for messages that
	// later fail.
	SetProgressBar(num);

		// The source file is loaded here; a file the loader cannot parse throws, and the inner
		// catch records it.
		Aspose.Email.MailMessage msg = Aspose.Email.MailMessage.Load(strTreePath);

		// The message is turned into a MapiMessage and back, producing outlookConvertedMessage,
		// which most branches save. The MAPI form itself is what type 0 adds to the PST folder.
		Aspose.Email.Mapi.MapiMessage message = Aspose.Email.Mapi.MapiMessage.FromMailMessage(msg);

	Aspose.Email.Mapi.MailConversionOptions conversionOptions = new Aspose.Email.Mapi.MailConversionOptions();

	// TNEF conversion is switched off for the conversion back to MailMessage.
	conversionOptions.ConvertAsTnef = false;

		Aspose.Email.MailMessage outlookConvertedMessage = message.ToMailMessage(conversionOptions);

		if(iSavingType == 0)
		{
						// Type 0 is the only branch that reads folderInfo_Write. A null folder
						// makes this call throw, and the inner catch records that.
						string dw = folderInfo_Write.AddMessage(message);
		}

		else
		{

		String fileDoc = String.Empty, strFileNameOnlyWithoutExt;

		// Type 1 writes a Unicode MSG file, named by the same candidate, collision and probe steps
		// as most other branches.
		if(iSavingType == 1)
		{
		fileDoc = String.Empty;
	strFileNameOnlyWithoutExt = String.Empty;

	// The base name comes from getFileName_ToSaveInFolder; folderPath is put in front of it and
	// the extension returned for 3502 after it.
	fileDoc = getFileName_ToSaveInFolder(outlookConvertedMessage, num, strTreePath);

	strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3502);

	// If the candidate path already exists, the string for 75 and num are inserted before the
	// extension. For example, with num 12 and base name "Report", the path becomes folderPath,
	// "Report", that string, "12", and the extension. This second name is not checked for
	// existence.
	if(File.Exists(strFileNameOnlyWithoutExt) == true)
	{
	strFileNameOnlyWithoutExt = String.Empty;

	strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(75) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3502);
	}

	// Probe: an empty file is created and closed at the candidate path. If creation throws, for
	// example because the derived name is not a valid file name, the catch hides the error.
	try
	{
		File.Create(strFileNameOnlyWithoutExt).Close();
	}
	catch { }

	// If the probe file exists, the name is usable and the probe is deleted before the real save.
	// If it does not exist, the name falls back to folderPath plus num and the extension, for
	// example "12" with the extension.
	if(File.Exists(strFileNameOnlyWithoutExt))
	{
	File.Delete(strFileNameOnlyWithoutExt);
	}
	else
	{
		strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3502);
	}

	// The MSG is saved in Unicode format with PreserveOriginalDates set on the save options.
	Aspose.Email.SaveOptions saveOptions = new Aspose.Email.MsgSaveOptions(Aspose.Email.MailMessageSaveType.OutlookMessageFormatUnicode)
					{
															PreserveOriginalDates = true
												};

	outlookConvertedMessage.Save(strFileNameOnlyWithoutExt, saveOptions);

	}

		else if(iSavingType == 3)
		{
// Subtype 7 under type 3 saves the converted message as MHTML under the extension returned for
// 3511. It uses the same naming and probe steps as type 1.
if(iSavingTypeToUse == 7)
				{

		fileDoc = String.Empty;
	strFileNameOnlyWithoutExt = String.Empty;

	fileDoc = getFileName_ToSaveInFolder(outlookConvertedMessage, num, strTreePath);

	strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3511);

	if(File.Exists(strFileNameOnlyWithoutExt) == true)
	{
	strFileNameOnlyWithoutExt = String.Empty;

	strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(75) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3511);
	}

	try
	{
		File.Create(strFileNameOnlyWithoutExt).Close();
	}
	catch { }

	if(File.Exists(strFileNameOnlyWithoutExt))
	{
	File.Delete(strFileNameOnlyWithoutExt);
	}
	else
	{
		strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3511);
	}

	outlookConvertedMessage.Save(strFileNameOnlyWithoutExt, Aspose.Email.SaveOptions.DefaultMhtml);

				}
				else
				{

				// Other type 3 subtypes first save a temporary Unicode MSG named folderPath, the
				// string for 3520, num and the extension for 3502. This file is reloaded and then
				// deleted once the HTML file has been written.
				string strMsgFile = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3520) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3502);

		outlookConvertedMessage.Save(strMsgFile, Aspose.Email.SaveOptions.DefaultMsgUnicode);

		try
		{
			// HTML is rendered from the reloaded temporary MSG, not from outlookConvertedMessage.
			Aspose.Email.MailMessage outlookMessage = Aspose.Email.MailMessage.Load(strMsgFile);

			String strHtmlMsg;

			String fileDoc1 = String.Empty, strFileNameOnlyWithoutExt1;

	fileDoc1 = String.Empty;
	strFileNameOnlyWithoutExt1 = String.Empty;

	// The output name still comes from outlookConvertedMessage, and it takes the extension
	// returned for 3529.
	fileDoc1 = getFileName_ToSaveInFolder(outlookConvertedMessage, num, strTreePath);

	strFileNameOnlyWithoutExt1 = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc1 + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3529);

	if(File.Exists(strFileNameOnlyWithoutExt1) == true)
	{
	strFileNameOnlyWithoutExt1 = String.Empty;

	strFileNameOnlyWithoutExt1 = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc1 + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(75) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3529);
	}

	try
	{
		File.Create(strFileNameOnlyWithoutExt1).Close();
	}
	catch { }

	if(File.Exists(strFileNameOnlyWithoutExt1))
	{
	File.Delete(strFileNameOnlyWithoutExt1);
	}
	else
	{
		strFileNameOnlyWithoutExt1 = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3529);
	}

	// In this branch strHtmlMsg is the final output file. In types 5 to 8 the same variable names
	// a temporary file that is deleted at the end.
	strHtmlMsg = strFileNameOnlyWithoutExt1;

			outlookMessage.Save(strHtmlMsg, Aspose.Email.SaveOptions.DefaultHtml);

			// The temporary MSG is removed only after the HTML save has succeeded. If an earlier
			// step throws, the empty catch below leaves the MSG on disk.
			if(File.Exists(strMsgFile) == true)
			{
				File.Delete(strMsgFile);
			}

			// The rendered HTML is read back as raw bytes. It is decoded as UTF-8 later so the
			// header block can be placed in front of it.
			byte[] bytToReadHTMLFileToCreateRelatedMessageSource = File.ReadAllBytes(strHtmlMsg);

			// Attachments are listed from a MAPI copy of the reloaded message.
			Aspose.Email.Mapi.MapiMessage msgToGetAttachments = Aspose.Email.Mapi.MapiMessage.FromMailMessage(outlookMessage);

			String strTextToAppendMessageInformation = String.Empty;

			string strAttachmentName = String.Empty;

			// For each attachment, the first non-null name among LongFileName, DisplayName and
			// FileName is used. If all three are null the name stays empty and is left out of the
			// list. Each listed name is followed by the string for 2709, so a non-empty list also
			// ends with that string.
			foreach(Aspose.Email.Mapi.MapiAttachment attachment in msgToGetAttachments.Attachments)
			{
			string strFileName = String.Empty;

			if(attachment.LongFileName != null)
			{
				strFileName = attachment.LongFileName;
			}
			else if(attachment.DisplayName != null)
			{
				strFileName = attachment.DisplayName;
			}
			else if(attachment.FileName != null)
			{
				strFileName = attachment.FileName;
			}

			if(strFileName.Length>0)
				{
					strAttachmentName = strAttachmentName + strFileName + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(2709);
				}
		}

		String strEmailAddrMessage = String.Empty;

			String strEmailAddrContent = String.Empty;
			String strEmailAddrContentNeedNot = String.Empty;

			try
			{
				// If this call throws, the empty string is kept and the header block is still
				// built.
				strEmailAddrMessage = A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3540);
			}
			catch { }

			strEmailAddrContentNeedNot = A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3551);

			// The header block starts with the strings returned for 3551 and 3540 and then the
			// string for 3695. Each field below adds a label string, the value and the string for
			// 3747.
			strEmailAddrContent = strEmailAddrContentNeedNot + strEmailAddrMessage + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3695);

			try
	{
				// The text of a DateTime is never empty, so the length check always passes; the
				// try only guards the read of Date.
				if(outlookMessage.Date.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3726) + outlookMessage.Date.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				// If From is null, ToString throws and the catch drops only this line. Each field
				// has its own try, so one bad field does not stop the others.
				if(outlookMessage.From.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3768) + outlookMessage.From.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.To.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3789) + outlookMessage.To.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				// CC and Bcc are tested by Count rather than by text length, so an empty
				// collection adds no line.
				if(outlookMessage.CC.Count > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3806) + outlookMessage.CC.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.Bcc.Count > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3823) + outlookMessage.Bcc.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.Subject.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3842) + outlookMessage.Subject.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		// The attachments line is added only when at least one attachment had a non-empty name.
		if(strAttachmentName.Length > 0)
		{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3869) + strAttachmentName.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
		}

		// The final text is the header block, the string for 2859, the original HTML decoded as
		// UTF-8, and the string for 3902.
		strTextToAppendMessageInformation = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(2859) + System.Text.Encoding.UTF8.GetString(bytToReadHTMLFileToCreateRelatedMessageSource) + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3902);

			// The HTML file is overwritten in place with the combined text. Any failure in this
			// block is swallowed by the empty catch that follows, so it is not recorded in
			// lstNotConverted.
			File.WriteAllBytes(strHtmlMsg, System.Text.Encoding.UTF8.GetBytes(strTextToAppendMessageInformation));
		}
		catch
		{ }
				}
	}
	else if(iSavingType == 2)
	{
		fileDoc = String.Empty;
	strFileNameOnlyWithoutExt = String.Empty;

	fileDoc = getFileName_ToSaveInFolder(outlookConvertedMessage, num, strTreePath);

	// Type 2 saves EML under the extension returned for 3338, using the same collision and probe
	// steps as type 1.
	strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3338);

	if(File.Exists(strFileNameOnlyWithoutExt) == true)
	{
	strFileNameOnlyWithoutExt = String.Empty;

	strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(75) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3338);
	}

	try
	{
		File.Create(strFileNameOnlyWithoutExt).Close();
	}
	catch { }

	if(File.Exists(strFileNameOnlyWithoutExt))
	{
	File.Delete(strFileNameOnlyWithoutExt);
	}
	else
	{
		strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3338);
	}

	// Subtype 3 adds the string for 3931 after the probe, so the file actually saved is the probed
	// name plus that suffix.
	if(iSavingTypeToUse == 3)
		strFileNameOnlyWithoutExt = strFileNameOnlyWithoutExt + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3931);

	outlookConvertedMessage.Save(strFileNameOnlyWithoutExt, Aspose.Email.SaveOptions.DefaultEml);
	}
	else if(iSavingType == 4)
	{
		((Aspose.Email.Storage.Mbox.MboxStorageWriter)mboxWriter).WriteMessage(outlookConvertedMessage);
	}
	else if(iSavingType == 5)
	{
		// Type 5 builds a PDF. It writes a temporary MSG and a temporary HTML file, both named
		// with the string for 3520 and num, so different message numbers do not share temporary
		// files.
		string strMsgFile = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3520) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3502);

		outlookConvertedMessage.Save(strMsgFile, Aspose.Email.SaveOptions.DefaultMsgUnicode);

		try
		{
			Aspose.Email.MailMessage outlookMessage = Aspose.Email.MailMessage.Load(strMsgFile);

			// This HTML file is temporary; it is deleted near the end of the branch after the PDF
			// work.
			string strHtmlMsg = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3520) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3529);

			outlookMessage.Save(strHtmlMsg, Aspose.Email.SaveOptions.DefaultHtml);

			if(File.Exists(strMsgFile) == true)
			{
				File.Delete(strMsgFile);
			}

			byte[] bytToReadHTMLFileToCreateRelatedMessageSource = File.ReadAllBytes(strHtmlMsg);

			Aspose.Email.Mapi.MapiMessage msgToGetAttachments = Aspose.Email.Mapi.MapiMessage.FromMailMessage(outlookMessage);

			String strTextToAppendMessageInformation = String.Empty;

			string strAttachmentName = String.Empty;

			foreach(Aspose.Email.Mapi.MapiAttachment attachment in msgToGetAttachments.Attachments)
			{
			string strFileName = String.Empty;

			// The name choice here matches type 3: the first non-null of LongFileName, DisplayName
			// and FileName, and names only listed, not saved.
			if(attachment.LongFileName != null)
			{
				strFileName = attachment.LongFileName;
			}
			else if(attachment.DisplayName != null)
			{
				strFileName = attachment.DisplayName;
			}
			else if(attachment.FileName != null)
			{
				strFileName = attachment.FileName;
			}

			if(strFileName.Length>0)
				{
					strAttachmentName = strAttachmentName + strFileName + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(2709);
				}
		}

		String strEmailAddrMessage = String.Empty;

			String strEmailAddrContent = String.Empty;
			String strEmailAddrContentNeedNot = String.Empty;

			try
			{
				strEmailAddrMessage = A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3540);
			}
			catch { }

			strEmailAddrContentNeedNot = A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3551);

			// The header block is built the same way as in type 3 and written into the temporary
			// HTML before the PDF is rendered from it.
			strEmailAddrContent = strEmailAddrContentNeedNot + strEmailAddrMessage + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3695);

			try
	{
				if(outlookMessage.Date.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3726) + outlookMessage.Date.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.From.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3768) + outlookMessage.From.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.To.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3789) + outlookMessage.To.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.CC.Count > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3806) + outlookMessage.CC.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.Bcc.Count > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3823) + outlookMessage.Bcc.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.Subject.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3842) + outlookMessage.Subject.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		if(strAttachmentName.Length > 0)
		{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3869) + strAttachmentName.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
		}

		strTextToAppendMessageInformation = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(2859) + System.Text.Encoding.UTF8.GetString(bytToReadHTMLFileToCreateRelatedMessageSource) + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3902);

			File.WriteAllBytes(strHtmlMsg, System.Text.Encoding.UTF8.GetBytes(strTextToAppendMessageInformation));

		fileDoc = String.Empty;
	strFileNameOnlyWithoutExt = String.Empty;

	// The PDF name comes from the reloaded message and takes the extension returned for 3934, with
	// the same collision and probe steps.
	fileDoc = getFileName_ToSaveInFolder(outlookMessage, num, strTreePath);

	strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3934);

	if(File.Exists(strFileNameOnlyWithoutExt) == true)
	{
	strFileNameOnlyWithoutExt = String.Empty;

	strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(75) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3934);
	}

	try
	{
		File.Create(strFileNameOnlyWithoutExt).Close();
	}
	catch { }

	if(File.Exists(strFileNameOnlyWithoutExt))
	{
	File.Delete(strFileNameOnlyWithoutExt);
	}
	else
	{
		strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3934);
	}

	// strOutPutFolder is the target for the PDF generator. It equals the final name unless the
	// message has attachments. In that case it is a fixed intermediate name under folderPath, so
	// the final name stays free for the copy that has the attachments embedded.
	string strOutPutFolder = strFileNameOnlyWithoutExt;

	if(msgToGetAttachments.Attachments.Count > 0)
	{
	strOutPutFolder = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3943) + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3934);
	}

			// Any generation error is swallowed here; the following existence check decides
			// whether to retry.
			HtmlToPdfConverter htmlToPdf = new HtmlToPdfConverter();

			try
			{
				htmlToPdf.GeneratePdfFromFile(strHtmlMsg, null, strOutPutFolder);
			}
			catch
			{ }

				// Retry through the temporary directory. The HTML is copied there under a fixed
				// name built from the strings for 3943 and 3529, rendered to a fixed PDF name
				// built from 3943 and 3934, copied back if produced, and both temporary files are
				// deleted. If this attempt also throws, the branch's empty catch ends it.
				if(!File.Exists(strOutPutFolder))
					{
					string file1 = Path.GetTempPath();
					string file2 = Path.GetTempPath();

						file2 = file2 + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3943) + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3934);
							file1 = file1 + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3943) + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3529);

							if(File.Exists(strHtmlMsg))
								File.Copy(strHtmlMsg, file1, true);

				htmlToPdf.GeneratePdfFromFile(file1, null, file2);

							if(File.Exists(file2))
								File.Copy(file2, strOutPutFolder, true);

							File.Delete(file1);
							File.Delete(file2);
			}

			// The copy with embedded attachments is written to a separate fixed name under
			// folderPath, built from the strings for 3952 and 3934.
			String strfileOutput = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3952) + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3934);

			// Opening the reader requires the PDF produced above. If it is missing, the
			// constructor throws, and the empty catch at the end of the branch ends the branch
			// with no output.
			PdfReader pdfReader = new PdfReader(strOutPutFolder);
			FileStream fStream = new FileStream(strfileOutput, FileMode.Create);
			try
			{
			// The stamper copies the pages into fStream, and its Writer is used to embed files
			// into that copy.
			PdfStamper pdfStamper = new PdfStamper(pdfReader, fStream);
			PdfWriter pdfWriter = pdfStamper.Writer;

		// Each attachment is named as above, passed through GetAttachmentFileName, and saved into
		// folderPath for embedding. If a file of that name already exists there, num and the
		// string for 75 are put in front; with num 12, "a.pdf" becomes "12", that string, then
		// "a.pdf".
		foreach(Aspose.Email.Mapi.MapiAttachment attachment in msgToGetAttachments.Attachments)
			{
			string strFileNameWithFullPath = String.Empty;

			if(attachment.LongFileName != null)
			{
				strFileNameWithFullPath = attachment.LongFileName;
			}
			else if(attachment.DisplayName != null)
			{
				strFileNameWithFullPath = attachment.DisplayName;
			}
			else if(attachment.FileName != null)
			{
				strFileNameWithFullPath = attachment.FileName;
			}

			// A failure with one attachment skips only that attachment; the others are still
			// embedded.
			try
			{
			if(strFileNameWithFullPath != null)
			{

			strFileNameWithFullPath = GetAttachmentFileName(strFileNameWithFullPath);

			if(File.Exists(folderPath + '\\' + strFileNameWithFullPath))
				strFileNameWithFullPath = num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(75) + strFileNameWithFullPath;

			attachment.Save(folderPath + '\\' + strFileNameWithFullPath);

			string strFileNameToAttach = folderPath + '\\' + strFileNameWithFullPath;

	//Create FileSpecification object
	PdfFileSpecification pdfFileSpec = PdfFileSpecification.FileEmbedded(pdfWriter, strFileNameToAttach, strFileNameToAttach, null);

	//Specify FileSpecification in Attachments Collection
	pdfWriter.AddFileAttachment(strFileNameToAttach, pdfFileSpec);

// The saved attachment is deleted only after it has been embedded, because embedding reads it from
// disk.
if(File.Exists(strFileNameToAttach))
File.Delete(strFileNameToAttach);
			}
			}
			catch { }
		}

	//Flush and close PDF Document
	pdfStamper.Close();
			}
			finally
			{
				// The finally block closes the output stream and the reader even when stamping
				// throws.
				fStream.Close();
				pdfReader.Close();
			}

				// With attachments, the intermediate PDF is deleted, the stamped copy is copied to
				// the final name, which the probe found free, and the stamped file is removed.
				// Without attachments the stamped copy is discarded, because the plain PDF was
				// already generated at the final name.
				if(File.Exists(strfileOutput) == true)
				{
					if(msgToGetAttachments.Attachments.Count > 0)
					{

						if(File.Exists(strOutPutFolder))
							File.Delete(strOutPutFolder);

						File.Copy(strfileOutput, strFileNameOnlyWithoutExt);

							File.Delete(strfileOutput);
					}
					else
					{
						if(File.Exists(strfileOutput))
							File.Delete(strfileOutput);
					}
				}

				// The temporary HTML is deleted last, after both PDF passes have used it.
				if(File.Exists(strHtmlMsg))
					File.Delete(strHtmlMsg);

		}
		catch
		{ }
	}
	else
	{
	// Type 6 prints the message to a file. Like types 7 and 8, it works from a temporary EML
	// (extension from 3338) rather than an MSG.
	if(iSavingType == 6)
			{
		string strMsgFile = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3520) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3338);

		outlookConvertedMessage.Save(strMsgFile, Aspose.Email.SaveOptions.DefaultEml);

		try
		{
			Aspose.Email.MailMessage outlookMessage = Aspose.Email.MailMessage.Load(strMsgFile);

			string strHtmlMsg = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3520) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3529);

			outlookMessage.Save(strHtmlMsg, Aspose.Email.SaveOptions.DefaultHtml);

			if(File.Exists(strMsgFile) == true)
			{
				File.Delete(strMsgFile);
			}

			byte[] bytToReadHTMLFileToCreateRelatedMessageSource = File.ReadAllBytes(strHtmlMsg);

			Aspose.Email.Mapi.MapiMessage msgToGetAttachments = Aspose.Email.Mapi.MapiMessage.FromMailMessage(outlookMessage);

			String strTextToAppendMessageInformation = String.Empty;

			string strAttachmentName = String.Empty;

			foreach(Aspose.Email.Mapi.MapiAttachment attachment in msgToGetAttachments.Attachments)
			{
			string strFileName = String.Empty;

			if(attachment.LongFileName != null)
			{
				strFileName = attachment.LongFileName;
			}
			else if(attachment.DisplayName != null)
			{
				strFileName = attachment.DisplayName;
			}
			else if(attachment.FileName != null)
			{
				strFileName = attachment.FileName;
			}

			// Unlike types 3 and 5, attachments here are cleaned by GetAttachmentFileName and
			// saved to disk. They go into folderPath joined with the string for 3963, a directory
			// that is created on first use.
			strFileName = GetAttachmentFileName(strFileName);

			string strOutFilePath1 = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3963);
			if (!Directory.Exists(strOutFilePath1))
			{
				DirectoryInfo di = Directory.CreateDirectory(strOutFilePath1);
			}

			string strFileNameWithFullPath = strOutFilePath1 + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + strFileName;

			// A clash is resolved by putting num and the string for 75 in front of the name. The
			// renamed name is the one listed in the header, so the header matches the file on
			// disk.
			if(File.Exists(strFileNameWithFullPath))
			{
				string stNewrName1 = num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(75) + strFileName;
				strFileName = stNewrName1;

				strFileNameWithFullPath = strOutFilePath1 + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + strFileName;
			}

			attachment.Save(strFileNameWithFullPath);

				// GetAttachmentFileName never returns an empty string, so every attachment is
				// listed in this branch.
				if(strFileName.Length>0)
				{
					strAttachmentName = strAttachmentName + strFileName + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(2709);
				}
		}

		String strEmailAddrMessage = String.Empty;

			String strEmailAddrContent = String.Empty;
			String strEmailAddrContentNeedNot = String.Empty;

			try
			{
				strEmailAddrMessage = A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3540);
			}
			catch { }

			strEmailAddrContentNeedNot = A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3551);

			strEmailAddrContent = strEmailAddrContentNeedNot + strEmailAddrMessage + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3695);

			try
	{
				if(outlookMessage.Date.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3726) + outlookMessage.Date.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.From.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3768) + outlookMessage.From.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.To.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3789) + outlookMessage.To.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.CC.Count > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3806) + outlookMessage.CC.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.Bcc.Count > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3823) + outlookMessage.Bcc.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.Subject.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3842) + outlookMessage.Subject.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		if(strAttachmentName.Length > 0)
		{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3869) + strAttachmentName.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
		}

		strTextToAppendMessageInformation = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(2859) + System.Text.Encoding.UTF8.GetString(bytToReadHTMLFileToCreateRelatedMessageSource) + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3902);

		// The combined header and HTML becomes the message's HtmlBody, so the printer renders the
		// header block. The file write on the next line also updates the temporary HTML, which is
		// deleted after printing.
		outlookMessage.HtmlBody = strTextToAppendMessageInformation;
			File.WriteAllBytes(strHtmlMsg, System.Text.Encoding.UTF8.GetBytes(strTextToAppendMessageInformation));

				fileDoc = String.Empty;
	strFileNameOnlyWithoutExt = String.Empty;

	// The output name takes the extension returned for 3986, with the same collision and probe
	// steps.
	fileDoc = getFileName_ToSaveInFolder(outlookMessage, num, strTreePath);

	strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3986);

	if(File.Exists(strFileNameOnlyWithoutExt) == true)
	{
	strFileNameOnlyWithoutExt = String.Empty;

	strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(75) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3986);
	}

	try
	{
		File.Create(strFileNameOnlyWithoutExt).Close();
	}
	catch { }

	if(File.Exists(strFileNameOnlyWithoutExt))
	{
	File.Delete(strFileNameOnlyWithoutExt);
	}
	else
	{
		strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3986);
	}

			MailPrinter printer = new MailPrinter();

// FormattingFlags is set to None before printing. The print call passes default(PrintFormat), the
// enum's zero value.
printer.FormattingFlags = MessageFormattingFlags.None;
         printer.Print(outlookMessage, strFileNameOnlyWithoutExt, default(PrintFormat));

	if(File.Exists(strHtmlMsg))
					File.Delete(strHtmlMsg);

		}
		catch
		{ }
	}
	else
	{
		// Type 7 follows the type 6 flow, including saving attachments and setting HtmlBody. It
		// then converts the temporary HTML to DOCX under the extension returned for 3995.
		if(iSavingType == 7)
		{
				string strMsgFile = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3520) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3338);

		outlookConvertedMessage.Save(strMsgFile, Aspose.Email.SaveOptions.DefaultEml);

		try
		{
			Aspose.Email.MailMessage outlookMessage = Aspose.Email.MailMessage.Load(strMsgFile);

			string strHtmlMsg = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3520) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3529);

			outlookMessage.Save(strHtmlMsg, Aspose.Email.SaveOptions.DefaultHtml);

			if(File.Exists(strMsgFile) == true)
			{
				File.Delete(strMsgFile);
			}

			byte[] bytToReadHTMLFileToCreateRelatedMessageSource = File.ReadAllBytes(strHtmlMsg);

			Aspose.Email.Mapi.MapiMessage msgToGetAttachments = Aspose.Email.Mapi.MapiMessage.FromMailMessage(outlookMessage);

			String strTextToAppendMessageInformation = String.Empty;

			string strAttachmentName = String.Empty;

			foreach(Aspose.Email.Mapi.MapiAttachment attachment in msgToGetAttachments.Attachments)
			{
			string strFileName = String.Empty;

			if(attachment.LongFileName != null)
			{
				strFileName = attachment.LongFileName;
			}
			else if(attachment.DisplayName != null)
			{
				strFileName = attachment.DisplayName;
			}
			else if(attachment.FileName != null)
			{
				strFileName = attachment.FileName;
			}

			// The attachment directory is created before the name is cleaned here; the result is
			// the same as in type 6.
			string strOutFilePath1 = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3963);
			if (!Directory.Exists(strOutFilePath1))
				Directory.CreateDirectory(strOutFilePath1);

			strFileName = GetAttachmentFileName(strFileName);

			string strFileNameWithFullPath = strOutFilePath1 + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + strFileName;

			if(File.Exists(strFileNameWithFullPath))
			{
				string stNewrName1 = num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(75) + strFileName;
				strFileName = stNewrName1;

				strFileNameWithFullPath = strOutFilePath1 + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + strFileName;
			}

			attachment.Save(strFileNameWithFullPath);

				if(strFileName.Length > 0)
				{
					strAttachmentName = strAttachmentName + strFileName + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(2709);
				}
		}

		String strEmailAddrMessage = String.Empty;

			String strEmailAddrContent = String.Empty;
			String strEmailAddrContentNeedNot = String.Empty;

			try
			{
				strEmailAddrMessage = A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3540);
			}
			catch { }

			strEmailAddrContentNeedNot = A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3551);

			strEmailAddrContent = strEmailAddrContentNeedNot + strEmailAddrMessage + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3695);

			try
	{
				if(outlookMessage.Date.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3726) + outlookMessage.Date.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.From.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3768) + outlookMessage.From.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.To.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3789) + outlookMessage.To.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.CC.Count > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3806) + outlookMessage.CC.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.Bcc.Count > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3823) + outlookMessage.Bcc.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.Subject.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3842) + outlookMessage.Subject.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		if(strAttachmentName.Length > 0)
		{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3869) + strAttachmentName.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
		}

		strTextToAppendMessageInformation = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(2859) + System.Text.Encoding.UTF8.GetString(bytToReadHTMLFileToCreateRelatedMessageSource) + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3902);

		outlookMessage.HtmlBody = strTextToAppendMessageInformation;
			File.WriteAllBytes(strHtmlMsg, System.Text.Encoding.UTF8.GetBytes(strTextToAppendMessageInformation));

				fileDoc = String.Empty;
	strFileNameOnlyWithoutExt = String.Empty;

	fileDoc = getFileName_ToSaveInFolder(outlookMessage, num, strTreePath);

	strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3995);

	if(File.Exists(strFileNameOnlyWithoutExt) == true)
	{
	strFileNameOnlyWithoutExt = String.Empty;

	strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(75) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3995);
	}

	try
	{
		File.Create(strFileNameOnlyWithoutExt).Close();
	}
	catch { }

	if(File.Exists(strFileNameOnlyWithoutExt))
	{
	File.Delete(strFileNameOnlyWithoutExt);
	}
	else
	{
		strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3995);
	}

		// The converter reads the HTML file from disk, which is why the combined text was written
		// back to strHtmlMsg just above.
		int rez = useOffice.ConvertFile(strHtmlMsg, strFileNameOnlyWithoutExt, SautinSoft.UseOffice.eDirection.HTML_to_DOCX);

	if(File.Exists(strHtmlMsg))
					File.Delete(strHtmlMsg);

		}
		catch
		{ }
	}
	else
	{
		// Type 8 repeats the type 7 flow but converts to the older DOC format under the extension
		// returned for 4004.
		if(iSavingType == 8)
		{
				string strMsgFile = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3520) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3338);

		outlookConvertedMessage.Save(strMsgFile, Aspose.Email.SaveOptions.DefaultEml);

		try
		{
			Aspose.Email.MailMessage outlookMessage = Aspose.Email.MailMessage.Load(strMsgFile);

			string strHtmlMsg = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3520) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3529);

			outlookMessage.Save(strHtmlMsg, Aspose.Email.SaveOptions.DefaultHtml);

			if(File.Exists(strMsgFile) == true)
			{
				File.Delete(strMsgFile);
			}

			byte[] bytToReadHTMLFileToCreateRelatedMessageSource = File.ReadAllBytes(strHtmlMsg);

			Aspose.Email.Mapi.MapiMessage msgToGetAttachments = Aspose.Email.Mapi.MapiMessage.FromMailMessage(outlookMessage);

			String strTextToAppendMessageInformation = String.Empty;

			string strAttachmentName = String.Empty;

			foreach(Aspose.Email.Mapi.MapiAttachment attachment in msgToGetAttachments.Attachments)
			{
			string strFileName = String.Empty;

			if(attachment.LongFileName != null)
			{
				strFileName = attachment.LongFileName;
			}
			else if(attachment.DisplayName != null)
			{
				strFileName = attachment.DisplayName;
			}
			else if(attachment.FileName != null)
			{
				strFileName = attachment.FileName;
			}

			strFileName = GetAttachmentFileName(strFileName);

			string strOutFilePath1 = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3963);
			if (!Directory.Exists(strOutFilePath1))
			{
				DirectoryInfo di = Directory.CreateDirectory(strOutFilePath1);
			}

			string strFileNameWithFullPath = strOutFilePath1 + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + strFileName;

			if(File.Exists(strFileNameWithFullPath))
			{
				string stNewrName1 = num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(75) + strFileName;
				strFileName = stNewrName1;

				strFileNameWithFullPath = strOutFilePath1 + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + strFileName;
			}

			attachment.Save(strFileNameWithFullPath);

				if(strFileName.Length>0)
				{
					strAttachmentName = strAttachmentName + strFileName + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(2709);
				}
		}

		String strEmailAddrMessage = String.Empty;

			String strEmailAddrContent = String.Empty;
			String strEmailAddrContentNeedNot = String.Empty;

			try
			{
				strEmailAddrMessage = A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3540);
			}
			catch { }

			strEmailAddrContentNeedNot = A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3551);

			strEmailAddrContent = strEmailAddrContentNeedNot + strEmailAddrMessage + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3695);

			try
	{
				if(outlookMessage.Date.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3726) + outlookMessage.Date.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.From.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3768) + outlookMessage.From.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.To.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3789) + outlookMessage.To.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.CC.Count > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3806) + outlookMessage.CC.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.Bcc.Count > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3823) + outlookMessage.Bcc.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		try
	{
				if(outlookMessage.Subject.ToString().Length > 0)
				{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3842) + outlookMessage.Subject.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
				}
			}
		catch { }

		if(strAttachmentName.Length > 0)
		{
					strEmailAddrContent = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3869) + strAttachmentName.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3747);
		}

		strTextToAppendMessageInformation = strEmailAddrContent + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(2859) + System.Text.Encoding.UTF8.GetString(bytToReadHTMLFileToCreateRelatedMessageSource) + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3902);

		outlookMessage.HtmlBody = strTextToAppendMessageInformation;
			File.WriteAllBytes(strHtmlMsg, System.Text.Encoding.UTF8.GetBytes(strTextToAppendMessageInformation));

		fileDoc = String.Empty;
	strFileNameOnlyWithoutExt = String.Empty;

	// The name comes from the reloaded message, with the same collision and probe steps as the
	// other branches.
	fileDoc = getFileName_ToSaveInFolder(outlookMessage, num, strTreePath);

	strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(4004);

	if(File.Exists(strFileNameOnlyWithoutExt) == true)
	{
	strFileNameOnlyWithoutExt = String.Empty;

	strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(75) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(4004);
	}

	try
	{
		File.Create(strFileNameOnlyWithoutExt).Close();
	}
	catch { }

	if(File.Exists(strFileNameOnlyWithoutExt))
	{
	File.Delete(strFileNameOnlyWithoutExt);
	}
	else
	{
		strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(4004);
	}

		int rez = useOffice.ConvertFile(strHtmlMsg, strFileNameOnlyWithoutExt, SautinSoft.UseOffice.eDirection.HTML_to_DOC);

	if(File.Exists(strHtmlMsg))
					File.Delete(strHtmlMsg);

		}
		catch
		{ }
	}
	else
	{
			// Type 9 saves plain EML under the extension for 3338, without the HTML step, and then
			// stamps the file with the message's date. Any iSavingType not handled by a branch
			// writes nothing after the load and conversion.
			if(iSavingType == 9)
		{
					fileDoc = String.Empty;
				strFileNameOnlyWithoutExt = String.Empty;

				fileDoc = getFileName_ToSaveInFolder(outlookConvertedMessage, num, strTreePath);

				strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3338);

				if(File.Exists(strFileNameOnlyWithoutExt) == true)
				{
				strFileNameOnlyWithoutExt = String.Empty;

				strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + fileDoc + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(75) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3338);
				}

				try
				{
					File.Create(strFileNameOnlyWithoutExt).Close();
				}
				catch { }

				if(File.Exists(strFileNameOnlyWithoutExt))
				{
				File.Delete(strFileNameOnlyWithoutExt);
				}
				else
				{
					strFileNameOnlyWithoutExt = folderPath + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(63) + num.ToString() + A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(3338);
				}

				// This save takes outlookConvertedMessage directly; no header block or attachment
				// files are produced.
				outlookConvertedMessage.Save(strFileNameOnlyWithoutExt, Aspose.Email.SaveOptions.DefaultEml);

				DateTime givenDateTime = outlookConvertedMessage.Date;
				// The file's last-write time is set to the message Date. A date the file system
				// cannot store, such as DateTime.MinValue, makes this call throw. The inner catch
				// then records the message even though the EML file has already been written.
				File.SetLastWriteTime(strFileNameOnlyWithoutExt, givenDateTime);
		}
	}

	}
	}
	}

	}

}
catch (Exception ex)
{ lstNotConverted.Add(strTreePath + " : " + ex.Message); }
}
catch (Exception ex)
{ lstNotConverted.Add(strTreePath + " : " + ex.Message); }
}

}

}
