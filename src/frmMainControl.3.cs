using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Printing;

namespace QuadeRio
{
    public partial class frmMainControl : Form
    {
        #region Members :: Readers
        // The number each job hands to the readers picks what is written.
        enum INT_SAVING
        {
            /// <summary>
            /// The values are compared with the iSavingType argument after a cast to int, so each
            /// number here must match what the caller passes. 0 writes into the PST folder tree
            /// handed in by the caller instead of into files under folderPath.
            /// </summary>
            INT_SAVING_PST = 0,
            INT_SAVING_MSG = 1,
            INT_SAVING_EML = 2,
            INT_SAVING_HTML = 3,
            INT_SAVING_MBOX = 4,
            /// <summary>
            /// Renders the message as HTML, converts that page to PDF and, when the message has
            /// attachments, embeds each attachment file inside the PDF.
            /// </summary>
            INT_SAVING_PDF_WITH_ATTACH = 5,
            /// <summary>
            /// Produces one XPS file per message through MailPrinter; the attachments are written
            /// beside it into an Extract_ATT folder.
            /// </summary>
            INT_SAVING_PRINTER = 6,
            /// <summary>
            /// Word and RTF build the same header-plus-HTML page as the XPS job and hand that file
            /// to oTools for conversion.
            /// </summary>
            INT_SAVING_WORD = 7,
            INT_SAVING_RTF = 8,
            /// <summary>
            /// Writes an EML named like the EML job, then stamps the file's last-write time with
            /// the message date.
            /// </summary>
            INT_SAVING_STATEMENT = 9
        }

        // The sub-type of an output (MHT beside HTML, EMLX beside EML); the other readers call it
        // iSavingTypeToUse and iTargetLanguageIndex.
        int iSavingSubType = 0;

        /// <summary>
        /// Backed by the form's writer field, so the MBOX writer made by the first MBOX call is
        /// reused by later calls while the field is not null, and every mailbox read in that run is
        /// written to the same MBOX file.
        /// </summary>
        MboxrdStorageWriter PstWriter { get { return writer; } set { writer = value; } }
        /// <summary>
        /// Wraps the useOffice field; only the Word and RTF branches call it, each time to convert
        /// an HTML file that already sits on disk.
        /// </summary>
        SautinSoft.UseOffice oTools { get { return useOffice; } set { useOffice = value; } }
        /// <summary>
        /// Wraps blStop; the reading loop tests it before each message, so setting it ends the run
        /// after the message in progress and leaves everything already written in place.
        /// </summary>
        bool blnProcess_StopOperation { get { return blStop; } set { blStop = value; } }

        /// <summary>
        /// Every named output below (MSG, MHT, HTML, EML, PDF, XPS, DOCX, RTF and the statement
        /// EML) takes its base name from here; each caller adds its own extension and resolves name
        /// clashes itself.
        /// </summary>
        private string Email_FileName(MailMessage mailMessage, int mailNumber)
        {
            return GetFileNameFromMail(mailMessage, mailNumber);
        }

        /// <summary>
        /// Turns the octal escapes of an x-mozilla-keys value (\040 for a space) back into text
        /// and drops the closing brace; \134, the backslash, is left for the caller.
        /// </summary>
        private void DecoderData(ref string strData)
        {
            // The brace is removed before decoding, so an escaped brace such as \175 decoded below
            // survives as a real } in the folder name.
            strData = strData.Replace("}", "");
            // The pattern matches a run of back-to-back escapes, each a backslash and three octal
            // digits whose first digit is 0 to 3 so the value fits a byte; the lookahead skips
            // \134 so escaped backslashes stay encoded until the caller splits the names. Decoding
            // a whole run at once lets multi-byte UTF-8 characters be rebuilt: \303\251 becomes
            // bytes 195 and 169, which decode together to é.
            strData = System.Text.RegularExpressions.Regex.Replace(strData, @"(\\(?!134)[0-3][0-7]{2})+", delegate (System.Text.RegularExpressions.Match match)
            {
                // Each escape is exactly four characters long, so a matched run of 8 characters
                // yields two bytes.
                byte[] arrBytes = new byte[match.Length / 4];
                for (int i = 0; i < arrBytes.Length; i++)
                    arrBytes[i] = Convert.ToByte(match.Value.Substring(i * 4 + 1, 3), 8);
                // Byte runs that are not valid UTF-8 come back from Encoding.UTF8 as replacement
                // characters rather than throwing.
                return System.Text.Encoding.UTF8.GetString(arrBytes);
            });
        }
        #endregion

        /// <summary>
        /// iSavingType picks the output; folderInfo_Write and folderPath are the PST folder and
        /// disk folder to write under; strTreePath is the source mailbox path, compared with
        /// ListSelectedPath and used to find attachment folders; strCurrentFolder is overwritten
        /// inside. Each message's raw text is taken as the span fileStream has moved across since
        /// the previous message, so the method relies on fileStream advancing as objMStorageReader
        /// reads, with brStream reading that same stream.
        /// </summary>
        public void ReadFolderStructure(int iSavingType, MboxrdStorageReader objMStorageReader, FolderInfo folderInfo_Write, string folderPath, string strTreePath, string strCurrentFolder,FileStream fileStream, BinaryReader brStream)
        {
            // Errors inside one message are swallowed by the inner handlers; only exceptions
            // raised outside them, such as a second failed read, reach the handler at the end.
            try
            {
                // Every folder name of a message restarts from these saved values, because the
                // folder walk below moves folderInfo_Write and folderPath down the tree.
                FolderInfo folderInfo_CurrentLocation = folderInfo_Write;
                string folderPath_CurrentLocation = folderPath;

                MapiMessage objMessage_w = null;
                // The first message is read before the MBOX writer is made, so a mailbox with no
                // messages (null here) skips the loop but still gets the writer created.
                MailMessage objMessage_r = objMStorageReader.ReadNextMessage();
                if (iSavingType == (int)INT_SAVING.INT_SAVING_MBOX)
                {
                    // The file name is Extract_EmailsTo_PST_ plus the current time as
                    // yyyy_MM_dd_HH_mm_ss and .MBOX, placed in the folderPath given to this first
                    // call; later calls with other folders still write into that same file.
                    if(PstWriter == null)
                    {
                        string strFilesName = string.Empty;
                        DateTime tmDateTime = DateTime.Now;
                        string strTime = tmDateTime.ToString("yyyy_MM_dd_HH_mm_ss");
                        strFilesName = "Extract_EmailsTo_PST_" + strTime + ".MBOX";
                        string strFullPath = folderPath + "\\" + strFilesName;
                        PstWriter = new MboxrdStorageWriter(strFullPath,false);
                    }
                }

                // Starts as the temp folder itself; File.Exists is false for a folder, so the
                // per-message cleanup deletes nothing here until a JFIF edit has stored a real
                // file name.
                string strTmpEmlFilePath = System.IO.Path.GetTempPath();
                // Counts written messages only; it numbers temp and fallback file names and feeds
                // the progress bar and the demo limit.
                int iEmailCount = 0;
                // Marks where the previous message's raw bytes ended in fileStream; 0 is the start
                // of the file.
                Int64 llLastFilePostion = 0;
                // Holds the folder names taken from the current message's x-mozilla-keys header,
                // or the single RECEIVED_EMAILS entry when the header is missing.
                List<string> lstTreePath = new List<string>();

                while (objMessage_r != null)
                {
                    try
                    {
                        // Tested before the message is processed, so a stop leaves the message
                        // just read unwritten and ends the loop without reading further.
                        if (blnProcess_StopOperation == true)
                        {
                            break;
                        }

                        if (blDemo == true)
                        {
                            // With blDemo set, the loop ends once 25 messages have been written;
                            // messages skipped by the folder test do not count toward the limit.
                            if(iEmailCount >= 25)
                            {
                                break;
                            }
                        }

                        // blIsImportant comes from an Important keyword in the header,
                        // blIsNeedToMove records that the folder names came from the header, and
                        // blNewFolderToBeCreated decides whether the message is written at all.
                        bool blIsImportant = false;
                        bool blIsNeedToMove = false;
                        // Starts true, so a message whose header yields no folder name to test is
                        // written to the starting location.
                        bool blNewFolderToBeCreated = true;
                        objMessage_w = null;
                        string strSingleEmailOpFilePath = string.Empty;

                        byte[] cBuffer = null;
                        // Reading exactly the distance between the old mark and the current
                        // position leaves the stream back where the reader left it. Example: marks
                        // 0 and 1500 read 1500 bytes; if the next message ends at 4200, the next
                        // pass reads 2700.
                        Int64 blLastPosition = fileStream.Position;
                        fileStream.Seek(llLastFilePostion, SeekOrigin.Begin);
                        cBuffer = brStream.ReadBytes((int)(blLastPosition - llLastFilePostion));
                        llLastFilePostion = blLastPosition;

                        string strXMailMessageResult = string.Empty;
                        try
                        {
                            // Decoded as UTF-8 so the header tests and the text rewrite below can
                            // work on a string; bytes that are not valid UTF-8 turn into
                            // replacement characters in this text.
                            strXMailMessageResult = System.Text.Encoding.UTF8.GetString(cBuffer);

                            // Cleared for every message so folder names never carry over from the
                            // message before.
                            if (lstTreePath != null)
                                lstTreePath.Clear();

                            string strTmpData = string.Empty;

                            // The search is case-sensitive, so only the lowercase header name is
                            // recognised; without it the message is treated as untagged and
                            // written to the starting folder.
                            if (strXMailMessageResult.IndexOf("x-mozilla-keys", 0) != -1)
                            {
                                blIsNeedToMove = true;

                                int iFirstLine = strXMailMessageResult.IndexOf("x-mozilla-keys", 0);
                                // The header value runs to the next newline; when there is none,
                                // no folder name is added, the list stays empty and the message is
                                // not written.
                                int iSecondLine = strXMailMessageResult.IndexOf("\n", iFirstLine);
                                if (iSecondLine != -1)
                                {
                                    strTmpData = strXMailMessageResult.Substring(iFirstLine, iSecondLine - iFirstLine);

                                    // The line after the header is treated as a continuation when
                                    // it contains " :"; that marker and the newline are stripped
                                    // and its text is glued onto the value.
                                    int iThirdLine = strXMailMessageResult.IndexOf("\n", iSecondLine + 1);
                                    string strAnyData = string.Empty;

                                    if (iThirdLine != -1)
                                    {
                                        strAnyData = strXMailMessageResult.Substring(iSecondLine, iThirdLine - iSecondLine);

                                        if (strAnyData.IndexOf(" :", 0) >= 0)
                                        {
                                            strAnyData = strAnyData.Replace(" :", "");
                                            strAnyData = strAnyData.Replace("\n", "");
                                            strTmpData += strAnyData;
                                        }
                                        else if (strAnyData.IndexOf(" :\t", 0) >= 0)
                                        {
                                            strAnyData = strAnyData.Replace(" :\t", "");
                                            strAnyData = strAnyData.Replace("\n", "");
                                            strTmpData += strAnyData;
                                        }


                                    }

                                    // Spaces are removed before DecoderData runs, so literal
                                    // spaces vanish while escaped \040 spaces survive as real
                                    // spaces in the folder names.
                                    strTmpData = strTmpData.Replace("x-mozilla-keys", "");
                                    strTmpData = strTmpData.Replace(" ", "");

                                    // An Important keyword anywhere in the value marks the
                                    // message; it is then cut out so it never becomes part of a
                                    // folder name, and the PST branch later sets a flag from it.
                                    if (strTmpData.IndexOf("Important", 0) != -1)
                                        blIsImportant = true;

                                    strTmpData = strTmpData.Replace("Important", "");
                                    strTmpData = strTmpData.Replace("{", "");
                                    // Trim removes leading and trailing whitespace, including a
                                    // carriage return left at the end of the header line.
                                    strTmpData = strTmpData.Trim();

                                    // Escapes other than \134 are decoded before splitting, so an
                                    // escaped comma \054 turns into a real comma and splits names
                                    // below; \134 is only turned into a backslash after each name
                                    // is cut out.
                                    DecoderData(ref strTmpData);

                                    // Each piece before a comma is one folder name, and whatever
                                    // follows the last comma is added after the loop. Example:
                                    // "Inbox\134Work,Archive" yields "Inbox\Work" and "Archive"; a
                                    // value with no comma yields one entry.
                                    while (true)
                                    {
                                        int fchar = strTmpData.IndexOf(',', 0);
                                        if (fchar == -1)
                                        {
                                            break;
                                        }

                                        string strSubTmpData = strTmpData.Substring(0, fchar);
                                        // Remove drops the name and its comma, so the next pass
                                        // starts at the following name.
                                        strTmpData = strTmpData.Remove(0, fchar + 1);
                                        // Escaped backslashes become real ones only after
                                        // splitting; the folder walk below treats them as level
                                        // separators.
                                        strSubTmpData = strSubTmpData.Replace("\\134", @"\");
                                        lstTreePath.Add(strSubTmpData);
                                    }

                                    strTmpData = strTmpData.Replace("\\134", @"\");
                                    // The tail is always added, so a trailing comma yields an
                                    // empty name, which skips the selection test below and keeps
                                    // the write decision of the entry before it (true for the
                                    // first).
                                    lstTreePath.Add(strTmpData);
                                }

                            }
                            else
                            {
                                blIsNeedToMove = false;
                                // An untagged message still gets one entry so the loop below runs
                                // once; the entry's text is never used, because tTPath is emptied
                                // when blIsNeedToMove is false.
                                lstTreePath.Add("RECEIVED_EMAILS");
                            }
                        }
                        catch
                        {

                        }

                        // Runs once per folder name: a message tagged with two names that both
                        // match is written twice, once into each folder, and each write raises the
                        // count.
                        for (int i = 0; i < lstTreePath.Count; i++)
                        {
                            // Reset to the starting folder so each name's path is built from the
                            // same base rather than from the previous entry's folder.
                            folderInfo_Write = folderInfo_CurrentLocation;
                            folderPath = folderPath_CurrentLocation;

                            string tTPath = lstTreePath[i];
                            if (!blIsNeedToMove)
                                tTPath = string.Empty;
                            if (cBuffer != null)
                            {
                                try
                                {
                                    // A non-empty name has to match a selected path before the
                                    // message is written; the empty case skips this test and keeps
                                    // the current decision.
                                    if (tTPath.Length > 0)
                                    {
                                        blNewFolderToBeCreated = false;
                                        bool blIsInList = false;
                                        // Each selection containing strTreePath (ignoring case) is
                                        // tried in turn; its remainder after strTreePath is the
                                        // folder picked under this mailbox. Example: strTreePath
                                        // C:\Mail\Local with selection C:\Mail\Local\Inbox leaves
                                        // Inbox, so only messages tagged Inbox are written for
                                        // that selection.
                                        for (int j = 0; j < ListSelectedPath.Count; j++)
                                        {
                                            blIsInList = ListSelectedPath[j].ToLower().Contains(strTreePath.ToLower());

                                            if (blIsInList)
                                            {
                                                strCurrentFolder = ListSelectedPath[j];
                                                strCurrentFolder = strCurrentFolder.Replace(strTreePath, "");
                                                if (strCurrentFolder.Length > 0)
                                                {
                                                    // Drops the backslash left at the front by the
                                                    // Replace, so the remainder reads Inbox rather than
                                                    // \Inbox.
                                                    string strT = strCurrentFolder.Substring(0, 1);
                                                    if (strT == "\\")
                                                        strCurrentFolder = strCurrentFolder.Remove(0, 1);
                                                }
                                                string strTTPath = strCurrentFolder;
                                                // A selection equal to strTreePath leaves nothing,
                                                // meaning the whole mailbox was picked; the
                                                // message's own name is then used, so every tagged
                                                // folder matches.
                                                if (strTTPath.Length == 0)
                                                {
                                                    strTTPath = tTPath;
                                                    strCurrentFolder = tTPath;
                                                }
                                                // Only an exact, case-sensitive match with the tag
                                                // writes the message; otherwise the next selection
                                                // is tried, and if none matches the message is
                                                // skipped for this name.
                                                if (strTTPath == tTPath)
                                                {
                                                    blNewFolderToBeCreated = true;
                                                    // Slashes are turned into backslashes so either
                                                    // separator splits levels; "Work/Clients" becomes
                                                    // Work and then Clients beneath it.
                                                    string strTmpFolder = strCurrentFolder.Replace("/", "\\");
                                                    int iNext = 1;
                                                    // For PST output each level is looked up with
                                                    // GetSubFolder and created with AddSubFolder when
                                                    // missing, and folderInfo_Write moves down, so the
                                                    // message lands in the deepest folder. Existing
                                                    // folders are reused, so messages tagged with the
                                                    // same name share one folder.
                                                    if (iSavingType == (int)INT_SAVING.INT_SAVING_PST)
                                                    {
                                                        while (iNext != -1)
                                                        {
                                                            iNext = strTmpFolder.IndexOf('\\');
                                                            if (iNext != -1)
                                                            {
                                                                string strData = strTmpFolder.Substring(0, iNext);
                                                                FolderInfo folderInfo_1 = folderInfo_Write.GetSubFolder(strData);
                                                                if (folderInfo_1 == null)
                                                                    folderInfo_Write = folderInfo_Write.AddSubFolder(strData);
                                                                else
                                                                    folderInfo_Write = folderInfo_1;
                                                                // Drops the level just handled and its backslash;
                                                                // the last level has no backslash after it and is
                                                                // handled in the else branch, which ends the walk.
                                                                strTmpFolder = strTmpFolder.Remove(0, iNext + 1);
                                                            }
                                                            else
                                                            {
                                                                FolderInfo folderInfo_2 = folderInfo_Write.GetSubFolder(strTmpFolder);
                                                                if (folderInfo_2 == null)
                                                                    folderInfo_Write = folderInfo_Write.AddSubFolder(strTmpFolder);
                                                                else
                                                                    folderInfo_Write = folderInfo_2;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {

                                                        // For file outputs the same levels become
                                                        // directories under folderPath, created when
                                                        // missing; folderPath ends at the deepest one, where
                                                        // the branches below save their files.
                                                        while (iNext != -1)
                                                        {
                                                            iNext = strTmpFolder.IndexOf('\\');
                                                            if (iNext != -1)
                                                            {
                                                                string strTmp = strTmpFolder.Substring(0, iNext);
                                                                if (!Directory.Exists(folderPath + '\\' + strTmp))
                                                                {
                                                                    folderPath = folderPath + '\\' + strTmp;
                                                                    Directory.CreateDirectory(folderPath);
                                                                }
                                                                else
                                                                    folderPath = folderPath + '\\' + strTmp;
                                                                strTmpFolder = strTmpFolder.Remove(0, iNext + 1);
                                                            }
                                                            else
                                                            {
                                                                string strTmp = strTmpFolder;
                                                                if (!Directory.Exists(folderPath + '\\' + strTmp))
                                                                {
                                                                    folderPath = folderPath + '\\' + strTmp;
                                                                    DirectoryInfo dif3 = Directory.CreateDirectory(folderPath);
                                                                    break;
                                                                }
                                                                else
                                                                    folderPath = folderPath + '\\' + strTmp;
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    // Stops at the first selection that matched, so a
                                                    // second matching selection does not build the path
                                                    // again.
                                                    break;
                                                }
                                            }

                                        }
                                    }

                                    // The raw rewrite runs only for a message cleared for writing
                                    // whose text shows an embedded message or an attachment
                                    // reference; otherwise the reader's parsed message is used
                                    // unchanged.
                                    if (blNewFolderToBeCreated)
                                    {
                                        if (strXMailMessageResult.IndexOf("Content-Type: message/rfc822", 0) != -1 |
                                                strXMailMessageResult.IndexOf("NAME=\"message.eml", 0) != -1 |
                                                strXMailMessageResult.IndexOf("X-KLM-AttachmentNames:", 0) != -1)
                                        {
                                            // The four replacements are case-insensitive regular
                                            // expressions; this one turns each "Content-Type:
                                            // message/rfc822" text into X-text/unknown, so that
                                            // part no longer carries the message/rfc822 type when
                                            // the text is reloaded.
                                            strXMailMessageResult = System.Text.RegularExpressions.Regex.Replace(
                                                 strXMailMessageResult,
                                                 @"Content-Type: message/rfc822",
                                                 @"X-text/unknown",
                                                 System.Text.RegularExpressions.RegexOptions.IgnoreCase);


                                            // The unhandler_body and unhandled-1 attribute texts
                                            // are replaced with the same X-text/unknown marker.
                                            strXMailMessageResult = System.Text.RegularExpressions.Regex.Replace(
                                                 strXMailMessageResult,
                                                 @"unhandler_body=""1""",
                                                 @"X-text/unknown",
                                                 System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                                            strXMailMessageResult = System.Text.RegularExpressions.Regex.Replace(
                                                 strXMailMessageResult,
                                                 @"unhandled-1=""directory",
                                                 @"X-text/unknown",
                                                 System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                                            // Only the start of the forwarded message.eml name is
                                            // removed; anything after it up to the closing quote
                                            // stays in the text.
                                            strXMailMessageResult = System.Text.RegularExpressions.Regex.Replace(
                                                 strXMailMessageResult,
                                                 @"NAME=""forwarded message.eml",
                                                 "",
                                                 System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                                            strSingleEmailOpFilePath = System.IO.Path.GetTempPath();

                                            // The rewritten text is stored as Extract_<n>.EML in
                                            // the temp folder, where n is the count of messages
                                            // written before this one, so the first message uses
                                            // Extract_0.EML.
                                            strSingleEmailOpFilePath = strSingleEmailOpFilePath + "Extract_" + iEmailCount.ToString() + ".EML";

                                            // Paths of outside files to attach to the reloaded
                                            // message; a path may be queued even when no file was
                                            // found, because existence is tested again at attach
                                            // time.
                                            List<string> lstAdditionalEmails = new List<string>();

                                            // Each NAME="message.eml..." value is read between its
                                            // quotes, and the part after its last backslash is the
                                            // bare file name. Every occurrence handled is cut out
                                            // of the text and the search restarts from the
                                            // beginning, so the loop ends once none are left.
                                            if (strXMailMessageResult.IndexOf("NAME=\"message.eml", 0) != -1)
                                            {
                                                int n = 0;
                                                while (true)
                                                {
                                                    int idx = strXMailMessageResult.IndexOf("NAME=\"message.eml", n);
                                                    if (idx == -1)
                                                    {
                                                        break;
                                                    }

                                                    string strSrcPath = string.Empty;
                                                    string strFileName = string.Empty;
                                                    // idx points at NAME, so the first quote after it
                                                    // opens the value and the next quote closes it; a
                                                    // missing quote ends the search and leaves that
                                                    // occurrence for the blanket removal below.
                                                    int iLeftQuots = strXMailMessageResult.IndexOf('"', idx);
                                                    int iRightQuots = strXMailMessageResult.IndexOf('"', iLeftQuots + 1);

                                                    if (iLeftQuots == -1 || iRightQuots == -1)
                                                        break;

                                                    // Substring and then Remove keep only the characters
                                                    // between the two quotes.
                                                    strSrcPath = strXMailMessageResult.Substring(0, iRightQuots);
                                                    strSrcPath = strSrcPath.Remove(0, iLeftQuots + 1);

                                                    int iLastindex = strSrcPath.LastIndexOf('\\');

                                                    strFileName = strSrcPath;
                                                    // A value with no backslash is used whole as the
                                                    // file name.
                                                    if(iLastindex!=-1)
                                                    strFileName = strFileName.Remove(0, iLastindex + 1);

                                                    // When the value is not an existing path, an ATTCH
                                                    // folder near the mailbox is tried with the same
                                                    // file name.
                                                    if (!System.IO.File.Exists(strSrcPath))
                                                    {

                                                        string strMboxPath = strTreePath;

                                                        string strSMboxPath = strTreePath;

                                                        // GetAttributes throws when strTreePath does not
                                                        // exist; the handler around this block then abandons
                                                        // the rewrite, and the message is written as the
                                                        // reader parsed it.
                                                        FileAttributes tmpAttributes = File.GetAttributes(strSMboxPath);
                                                        if ((tmpAttributes & FileAttributes.Directory) == FileAttributes.Directory)
                                                        {
                                                            // For a folder source the ATTCH folder sits under
                                                            // strSourceDirectory plus the first folder below it.
                                                            // Example: strSourceDirectory C:\Src and strTreePath
                                                            // C:\Src\Profile\Mail\Local cut at index 14, giving
                                                            // C:\Src\Profile\ATTCH\ and the name. Math.Min keeps
                                                            // the start index inside the string, and with no
                                                            // further backslash the whole strTreePath is used.
                                                            int io = strMboxPath.IndexOf('\\', Math.Min(strSourceDirectory.Length + 1, strMboxPath.Length));

                                                            if (io == -1)
                                                                io = strMboxPath.Length;

                                                            if (io != -1)
                                                            {
                                                                strMboxPath = strMboxPath.Substring(0, io);
                                                                string strXPath = strMboxPath + "\\ATTCH\\";
                                                                strXPath += strFileName;

                                                                // The path is replaced only when the file is found;
                                                                // otherwise the unfound value is still queued and
                                                                // later skipped.
                                                                if (File.Exists(strXPath))
                                                                    strSrcPath = strXPath;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // For a mailbox file, ATTCH beside the file's folder
                                                            // is tried first; failing that, the folder path is
                                                            // cut before its first occurrence of mbox, and ATTCH
                                                            // followed by the file name is appended to what
                                                            // remains.
                                                            int iLoop = strMboxPath.LastIndexOf('\\');

                                                            if (iLoop != -1)
                                                            {
                                                                strMboxPath = strMboxPath.Substring(0, iLoop);
                                                                string strXPath = strMboxPath + "\\ATTCH\\";
                                                                strXPath += strFileName;
                                                                if (File.Exists(strXPath))
                                                                    strSrcPath = strXPath;
                                                                else
                                                                {
                                                                    iLoop = strMboxPath.IndexOf("mbox");
                                                                    if (iLoop != -1)
                                                                    {
                                                                        strMboxPath = strMboxPath.Substring(0, iLoop);
                                                                        string strXPath2 = strMboxPath + "ATTCH";
                                                                        strXPath2 += strFileName;
                                                                        if (File.Exists(strXPath2))
                                                                            strSrcPath = strXPath2;
                                                                    }

                                                                }
                                                            }
                                                        }

                                                    }

                                                    lstAdditionalEmails.Add(strSrcPath);

                                                    // Removes from NAME through the closing quote.
                                                    // Example: NAME="message.eml" at index 100 with its
                                                    // closing quote at 117 removes 117 - 100 + 1 = 18
                                                    // characters.
                                                    strXMailMessageResult = strXMailMessageResult.Remove(idx, (iRightQuots - idx)+1);
                                                    n = 0;
                                                }
                                             }

                                            // Clears any remaining NAME="message.eml starts in any
                                            // letter case, including those the quote check above
                                            // could not pair.
                                            strXMailMessageResult = System.Text.RegularExpressions.Regex.Replace(
                                                 strXMailMessageResult,
                                                 @"NAME=""message.eml",
                                                 "",
                                                 System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                                            // X-KLM-AttachmentNames headers are read the same way,
                                            // but the name runs from the second character after
                                            // the header's colon up to the next colon, and the
                                            // file is looked for in XATTCHHMENTS folders. Example:
                                            // "X-KLM-AttachmentNames: report.pdf:" yields
                                            // report.pdf. Only files that exist are queued here.
                                            if (strXMailMessageResult.IndexOf("X-KLM-AttachmentNames:", 0) != -1)
                                            {
                                                int n = 0;
                                                while (true)
                                                {
                                                    int idx = strXMailMessageResult.IndexOf("X-KLM-AttachmentNames:", n);
                                                    if (idx == -1)
                                                    {
                                                        break;
                                                    }

                                                    string strSrcPath = string.Empty;
                                                    string strFileName = string.Empty;
                                                    int iLeftQuots = idx + "X-KLM-AttachmentNames:".Length;
                                                    int iRightQuots = strXMailMessageResult.IndexOf(':', iLeftQuots + 1);

                                                    if (iLeftQuots == -1 || iRightQuots == -1)
                                                        break;

                                                    strSrcPath = strXMailMessageResult.Substring(0, iRightQuots);
                                                    strSrcPath = strSrcPath.Remove(0, iLeftQuots + 1);


                                                    string strMboxPath = strTreePath;

                                                    string strSMboxPath = strTreePath;

                                                    // Same lookup as for ATTCH: under
                                                    // strSourceDirectory's first subfolder for a folder
                                                    // source, or beside the mailbox file and then before
                                                    // its first mbox for a file source, with
                                                    // XATTCHHMENTS as the folder name.
                                                    FileAttributes tmpAttributes = File.GetAttributes(strSMboxPath);
                                                    if ((tmpAttributes & FileAttributes.Directory) == FileAttributes.Directory)
                                                    {
                                                        int io = strMboxPath.IndexOf('\\', Math.Min(strSourceDirectory.Length + 1, strMboxPath.Length));

                                                        if (io == -1)
                                                            io = strMboxPath.Length;

                                                        if (io != -1)
                                                        {
                                                            strMboxPath = strMboxPath.Substring(0, io);
                                                            string strXPath = strMboxPath + "\\XATTCHHMENTS\\";
                                                            strXPath += strSrcPath;

                                                            if (File.Exists(strXPath))
                                                            {
                                                                strSrcPath = strXPath;
                                                                lstAdditionalEmails.Add(strSrcPath);
                                                            }
                                                        }

                                                    }
                                                    else
                                                    {
                                                        int iLoop = strMboxPath.LastIndexOf('\\');

                                                        if (iLoop != -1)
                                                        {
                                                            strMboxPath = strMboxPath.Substring(0, iLoop);
                                                            string strXPath = strMboxPath + "\\XATTCHHMENTS\\";
                                                            strXPath += strSrcPath;
                                                            if (File.Exists(strXPath))
                                                            {
                                                                strSrcPath = strXPath;
                                                                lstAdditionalEmails.Add(strSrcPath);
                                                            }
                                                            else
                                                            {
                                                                iLoop = strMboxPath.IndexOf("mbox");
                                                                if (iLoop != -1)
                                                                {
                                                                    strMboxPath = strMboxPath.Substring(0, iLoop);
                                                                    string strXPath2 = strMboxPath + "XATTCHHMENTS";
                                                                    strXPath2 += strSrcPath;
                                                                    if (File.Exists(strXPath2))
                                                                    {
                                                                        strSrcPath = strXPath2;
                                                                        lstAdditionalEmails.Add(strSrcPath);
                                                                    }
                                                                }

                                                            }
                                                        }
                                                    }

                                                    // Cuts from the header name through the closing
                                                    // colon and 36 more characters, then restarts the
                                                    // search from the beginning; the handled header is
                                                    // gone from the text, so each pass finds a remaining
                                                    // one.
                                                    strXMailMessageResult = strXMailMessageResult.Remove(idx, (iRightQuots - idx) + 1 + 36);
                                                    n = 0;
                                                }
                                            }


                                            if (strXMailMessageResult.Length > 0)
                                            {
                                                try
                                                {
                                                    // The cleaned text is written as UTF-8 and reloaded,
                                                    // replacing the reader's message; if the load
                                                    // throws, the handler keeps the message as the
                                                    // reader parsed it.
                                                    System.IO.File.WriteAllBytes(strSingleEmailOpFilePath, System.Text.Encoding.UTF8.GetBytes(strXMailMessageResult));
                                                    objMessage_r = MailMessage.Load(strSingleEmailOpFilePath);
                                                    for(int zi=0;zi<lstAdditionalEmails.Count;zi++)
                                                    {
                                                        if(File.Exists(lstAdditionalEmails[zi]))
                                                        {
                                                            // Each queued file that still exists becomes an
                                                            // Attachment built from its path and is added to the
                                                            // reloaded message.
                                                            Attachment objAttachment = new Attachment(lstAdditionalEmails[zi]);
                                                            objMessage_r.Attachments.Add(objAttachment);
                                                        }
                                                    }

                                                }
                                                catch
                                                {

                                                }
                                            }


                                        }


                                    }
                                }
                                catch
                                {

                                }
                            }

                            if (blNewFolderToBeCreated)
                            {
                                // The count is raised before any output, so the first written
                                // message is number 1 in file names and in the progress bar.
                                iEmailCount++;
                                SetProgressBar(iEmailCount);
                                // Round-trips through MapiMessage and back to MailMessage with
                                // TNEF conversion off; objMailMessage is what most branches save,
                                // while the PST branch adds objMessage_w.
                                objMessage_w = MapiMessage.FromMailMessage(objMessage_r);

                                MailConversionOptions opt = new MailConversionOptions();
                                opt.ConvertAsTnef = false;

                                MailMessage objMailMessage = objMessage_w.ToMailMessage(opt);
                                string tmpStr = objMessage_w.Body ?? string.Empty;
                                // Only the first five characters of the plain body are examined,
                                // after trimming; a null body counts as empty.
                                tmpStr = tmpStr.Substring(0, Math.Min(5, tmpStr.Length)).Trim();

                                // When JFIF appears there, the message is saved to <n>.EML in the
                                // temp folder, every "JFIF=" in the saved text becomes "JFIF_",
                                // and both message objects are rebuilt from the edited file; any
                                // failure keeps the unedited objects.
                                if (tmpStr.Contains("JFIF"))
                                {
                                    try
                                    {

                                        strTmpEmlFilePath = System.IO.Path.GetTempPath();
                                        // Named <n>.EML without the Extract_ prefix, so it never
                                        // shares a name with the raw-rewrite file
                                        // Extract_<n-1>.EML of the same message.
                                        strTmpEmlFilePath = strTmpEmlFilePath + iEmailCount.ToString() + ".EML";

                                        if (File.Exists(strTmpEmlFilePath))
                                            File.Delete(strTmpEmlFilePath);
                                        objMailMessage.Save(strTmpEmlFilePath,SaveOptions.DefaultEml);

                                        if (File.Exists(strTmpEmlFilePath))
                                        {

                                            byte[] bytes = File.ReadAllBytes(strTmpEmlFilePath);
                                            string str = System.Text.Encoding.UTF8.GetString(bytes);
                                            str = str.Replace("JFIF=", "JFIF_");
                                            File.WriteAllBytes(strTmpEmlFilePath, System.Text.Encoding.UTF8.GetBytes(str));

                                            // Both objMailMessage and objMessage_w are rebuilt
                                            // from the edited file, so every branch below, PST
                                            // included, sees the edited message.
                                            objMailMessage = MailMessage.Load(strTmpEmlFilePath);
                                            objMessage_w = MapiMessage.FromMailMessage(objMailMessage);
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }

                                if (iSavingType == (int)INT_SAVING.INT_SAVING_PST)
                                {
                                    // Messages marked Important in the header get
                                    // MSGFLAG_NRN_PENDING set before being added to the PST folder
                                    // chosen above; no file is written in folderPath for this job.
                                    if (blIsImportant)
                                        objMessage_w.SetMessageFlags(MapiMessageFlags.MSGFLAG_NRN_PENDING);
                                    string entry_id = folderInfo_Write.AddMessage(objMessage_w);
                                }
                                else if (iSavingType == (int)INT_SAVING.INT_SAVING_MSG)
                                {
                                    string strFileName = string.Empty;
                                    string strNextPath = string.Empty;
                                    // Names resolve in three steps: the base name plus extension;
                                    // if that exists, base_n; then a file is created at the chosen
                                    // name as a probe. If the probe file exists afterwards it is
                                    // deleted and the name kept; if creation failed, the file is
                                    // named just n. Example: "Meeting" with n = 7 tries
                                    // Meeting.MSG, then Meeting_7.MSG, then 7.MSG.
                                    strFileName = Email_FileName(objMailMessage, iEmailCount);
                                    strNextPath = folderPath + "\\" + strFileName + ".MSG";

                                    if (File.Exists(strNextPath))
                                    {
                                        strNextPath = string.Empty;
                                        strNextPath = folderPath + "\\" + strFileName + "_" + iEmailCount.ToString() + ".MSG";
                                    }

                                    try
                                    {
                                        using (FileStream fsCheck = File.Create(strNextPath))
                                        {
                                            File.Create(strNextPath).Close();
                                        }
                                    }
                                    catch
                                    {

                                    }

                                    if (File.Exists(strNextPath))
                                        File.Delete(strNextPath);
                                    else
                                        strNextPath = folderPath + "\\" + iEmailCount.ToString() + ".MSG";

                                    // Unicode MSG with PreserveOriginalDates keeps the message's
                                    // own dates in the saved file.
                                    MsgSaveOptions msgSaveOptions = new MsgSaveOptions(MailMessageSaveType.OutlookMessageFormatUnicode);
                                    msgSaveOptions.PreserveOriginalDates = true;
                                    objMailMessage.Save(strNextPath, msgSaveOptions);
                                }
                                else if (iSavingType == (int)INT_SAVING.INT_SAVING_HTML)
                                {
                                    // Sub-type 7 saves an MHT under the resolved name; any other
                                    // sub-type builds the HTML page in the else branch.
                                    if (iSavingSubType == 7)
                                    {
                                        string strFileName = string.Empty;
                                        string strNextPath = string.Empty;
                                        strFileName = Email_FileName(objMailMessage, iEmailCount);
                                        strNextPath = folderPath + "\\" + strFileName + ".MHT";

                                        if (File.Exists(strNextPath))
                                        {
                                            strNextPath = string.Empty;
                                            strNextPath = folderPath + "\\" + strFileName + "_" + iEmailCount.ToString() + ".MHT";
                                        }

                                        try
                                        {
                                            using (FileStream fsCheck = File.Create(strNextPath))
                                            {
                                                File.Create(strNextPath).Close();
                                            }
                                        }
                                        catch
                                        {

                                        }

                                        if (File.Exists(strNextPath))
                                            File.Delete(strNextPath);
                                        else
                                            strNextPath = folderPath + "\\" + iEmailCount.ToString() + ".MHT";

                                        objMailMessage.Save(strNextPath, SaveOptions.DefaultMhtml);
                                    }
                                    else
                                    {
                                        // The message is first saved to Extract_<n>.MSG in the
                                        // output folder and reloaded, so the HTML comes from the
                                        // reloaded copy; this save sits outside the try, so a
                                        // failure here drops the message through the per-message
                                        // handler.
                                        string strNextPath = folderPath + "\\Extract_" + iEmailCount.ToString() + ".MSG";
                                        objMailMessage.Save(strNextPath, SaveOptions.DefaultMsgUnicode);
                                        try
                                        {
                                            MailMessage newMessage = MailMessage.Load(strNextPath);

                                            string strFileName = string.Empty;
                                            string strHtmlPath = string.Empty;
                                            strFileName = Email_FileName(objMailMessage, iEmailCount);
                                            // Resolved with the same three steps as the MSG name,
                                            // using .HTML.
                                            strHtmlPath = folderPath + "\\" + strFileName + ".HTML";

                                            if (File.Exists(strHtmlPath))
                                            {
                                                strHtmlPath = string.Empty;
                                                strHtmlPath = folderPath + "\\" + strFileName + "_" + iEmailCount.ToString() + ".HTML";
                                            }

                                            try
                                            {
                                                using (FileStream fsCheck = File.Create(strHtmlPath))
                                                {
                                                    File.Create(strHtmlPath).Close();
                                                }
                                            }
                                            catch
                                            {

                                            }

                                            if (File.Exists(strHtmlPath))
                                                File.Delete(strHtmlPath);
                                            else
                                                strHtmlPath = folderPath + "\\" + iEmailCount.ToString() + ".HTML";

                                            string strFilePath = strHtmlPath;
                                            // Save writes the message as HTML; the header block
                                            // built below is then placed in front of this file's
                                            // contents.
                                            newMessage.Save(strFilePath, SaveOptions.DefaultHtml);

                                            // The temporary MSG copy is removed as soon as the
                                            // HTML file exists.
                                            if (File.Exists(strNextPath))
                                                File.Delete(strNextPath);

                                            byte[] bytes = File.ReadAllBytes(strFilePath);
                                            // Converted to MapiMessage to list the attachment
                                            // names for the header.
                                            MapiMessage passportB = MapiMessage.FromMailMessage(newMessage);

                                            string str = string.Empty;
                                            try
                                            {
                                                DateTime dt = newMessage.Date;
                                                string sDate = dt.ToString();
                                            }
                                            catch
                                            {

                                            }

                                            string strCC = string.Empty;
                                            try
                                            {
                                                if (newMessage.CC.Count > 0)
                                                {
                                                    string sCCList = newMessage.CC.ToString();
                                                }
                                            }
                                            catch
                                            {

                                            }

                                            string attachStr = string.Empty;
                                            // Each name prefers LongFileName, then DisplayName,
                                            // then FileName; names are joined with ", " and the
                                            // list keeps a trailing separator, for example "a.pdf,
                                            // b.txt, ".
                                            foreach (var item in passportB.Attachments)
                                            {
                                                string fileNameTmp = string.Empty;
                                                if (item.LongFileName != null)
                                                    fileNameTmp = item.LongFileName;
                                                else if (item.DisplayName != null)
                                                    fileNameTmp = item.DisplayName;
                                                else if (item.FileName != null)
                                                    fileNameTmp = item.FileName;

                                                if (fileNameTmp.Length > 0)
                                                {
                                                    attachStr += fileNameTmp;
                                                    attachStr += ", ";
                                                }

                                            }

                                            string strHeader = string.Empty;
                                            string strIntro = string.Empty;
                                            try
                                            {
                                                strIntro = "MESSAGE";
                                            }
                                            catch
                                            {

                                            }
                                            // The header opens with a large MESSAGE banner, then
                                            // DATE, FROM, TO, CC, BCC, SUBJECT and ATTACHMENTS
                                            // rows, each added only when non-empty.
                                            strHeader = "<FONT SIZE=+2>" + strIntro + "</FONT><FONT SIZE=+2" + "> ============================================</FONT>" + "<BR>";
                                            try
                                            {
                                                DateTime dt = newMessage.Date;
                                                if (dt.ToString().Length > 0)
                                                {
                                                    strHeader = strHeader + "<B>" + "DATE" + "</B>  " + dt.ToString() + "<BR>";
                                                }
                                            }
                                            catch
                                            {

                                            }
                                            try
                                            {
                                                // Each row sits in its own try, so a null From
                                                // throws here and the handler drops just this row
                                                // while the rest of the header is still built.
                                                if (newMessage.From.ToString().Length > 0)
                                                    strHeader = strHeader + "<B>" + "FROM" + "</B>  " + newMessage.From.ToString() + "<BR>";
                                            }
                                            catch
                                            {

                                            }
                                            try
                                            {
                                                if (newMessage.To.ToString().Length > 0)
                                                    strHeader = strHeader + "<B>" + "TO" + "</B>  " + newMessage.To.ToString() + "<BR>";
                                            }
                                            catch
                                            {

                                            }
                                            try
                                            {
                                                // The CC and BCC rows depend on Count, so an empty
                                                // list adds no row; the row text is the collection's
                                                // ToString.
                                                if (newMessage.CC.Count > 0)
                                                    strHeader = strHeader + "<B>" + "CC" + "</B>  " + newMessage.CC.ToString() + "<BR>";
                                            }
                                            catch
                                            {

                                            }
                                            try
                                            {
                                                if (newMessage.Bcc.Count > 0)
                                                    strHeader = strHeader + "<B>" + "BCC" + "</B>  " + newMessage.Bcc.ToString() + "<BR>";
                                            }
                                            catch
                                            {

                                            }
                                            try
                                            {
                                                // A null Subject throws on ToString and only the
                                                // SUBJECT row is lost.
                                                if (newMessage.Subject.ToString().Length > 0)
                                                    strHeader = strHeader + "<B>" + "SUBJECT" + "</B>  " + newMessage.Subject.ToString() + "<BR>";
                                            }
                                            catch
                                            {

                                            }

                                            // The ATTACHMENTS row uses the names collected above
                                            // as they are, including the trailing separator.
                                            if (attachStr.Length > 0)
                                                strHeader = strHeader + "<B>" + "ATTACHMENTS" + "</B>  " + attachStr.ToString() + "<BR>";

                                            // The header, a newline, the saved HTML decoded as
                                            // UTF-8 and a closing <BR> overwrite the file, so the
                                            // header comes before the saved HTML.
                                            strHeader += "\n";
                                            strHeader += System.Text.Encoding.UTF8.GetString(bytes);
                                            strHeader += "<BR>";
                                            File.WriteAllBytes(strFilePath, System.Text.Encoding.UTF8.GetBytes(strHeader));
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                                else if (iSavingType == (int)INT_SAVING.INT_SAVING_EML)
                                {
                                    string strFileName = string.Empty;
                                    string strNextPath = string.Empty;
                                    strFileName = Email_FileName(objMailMessage, iEmailCount);
                                    // Resolved with the same three steps as the MSG name, using
                                    // .EML.
                                    strNextPath = folderPath + "\\" + strFileName + ".EML";

                                    if (File.Exists(strNextPath))
                                    {
                                        strNextPath = string.Empty;
                                        strNextPath = folderPath + "\\" + strFileName + "_" + iEmailCount.ToString() + ".EML";
                                    }

                                    try
                                    {
                                        using (FileStream fsCheck = File.Create(strNextPath))
                                        {
                                            File.Create(strNextPath).Close();
                                        }
                                    }
                                    catch
                                    {

                                    }

                                    if (File.Exists(strNextPath))
                                        File.Delete(strNextPath);
                                    else
                                        strNextPath = folderPath + "\\" + iEmailCount.ToString() + ".EML";

                                    // Sub-type 3 appends an x, giving names such as Meeting.EMLx;
                                    // this happens after the probe, so the clash test was made on
                                    // the .EML name.
                                    if (iSavingSubType == 3)
                                        strNextPath += "x";

                                    objMailMessage.Save(strNextPath, SaveOptions.DefaultEml);
                                }
                                else if (iSavingType == (int)INT_SAVING.INT_SAVING_MBOX)
                                {
                                    // Appended to the shared MBOX writer; the folder-name test
                                    // still decides whether a message gets here, but all written
                                    // messages land in the one file.
                                    PstWriter.WriteMessage(objMailMessage);
                                }
                                else if (iSavingType == (int)INT_SAVING.INT_SAVING_PDF_WITH_ATTACH)
                                {
                                    // Saves and reloads an MSG copy as the HTML job does, then
                                    // renders it to Extract_<n>.HTML, a fixed working name that is
                                    // not resolved against clashes.
                                    string strNextPath = folderPath + "\\Extract_" + iEmailCount.ToString() + ".MSG";
                                    objMailMessage.Save(strNextPath, SaveOptions.DefaultMsgUnicode);
                                    try
                                    {
                                        MailMessage newMessage = MailMessage.Load(strNextPath);

                                        string strFilePath = folderPath + "\\Extract_" + iEmailCount.ToString() + ".HTML";
                                        newMessage.Save(strFilePath, SaveOptions.DefaultHtml);

                                        if (File.Exists(strNextPath))
                                            File.Delete(strNextPath);

                                        byte[] bytes = File.ReadAllBytes(strFilePath);
                                        MapiMessage passportB = MapiMessage.FromMailMessage(newMessage);

                                        string str = string.Empty;
                                        try
                                        {
                                            DateTime dt = newMessage.Date;
                                            string sDate = dt.ToString();
                                        }
                                        catch
                                        {

                                        }

                                        string strCC = string.Empty;
                                        try
                                        {
                                            if (newMessage.CC.Count > 0)
                                            {
                                                string sCCList = newMessage.CC.ToString();
                                            }
                                        }
                                        catch
                                        {

                                        }

                                        string attachStr = string.Empty;
                                        // Collects the attachment names for the header row the
                                        // same way as the HTML job.
                                        foreach (var item in passportB.Attachments)
                                        {
                                            string fileNameTmp = string.Empty;
                                            if (item.LongFileName != null)
                                                fileNameTmp = item.LongFileName;
                                            else if (item.DisplayName != null)
                                                fileNameTmp = item.DisplayName;
                                            else if (item.FileName != null)
                                                fileNameTmp = item.FileName;

                                            if (fileNameTmp.Length > 0)
                                            {
                                                attachStr += fileNameTmp;
                                                attachStr += ", ";
                                            }

                                        }

                                        string strHeader = string.Empty;
                                        string strIntro = string.Empty;
                                        string strSubject = string.Empty;
                                        try
                                        {
                                            strIntro = "MESSAGE";
                                        }
                                        catch
                                        {

                                        }
                                        // Builds the same header rows as the HTML job before the
                                        // page is converted to PDF.
                                        strHeader = "<FONT SIZE=+2>" + strIntro + "</FONT><FONT SIZE=+2" + "> ============================================</FONT>" + "<BR>";
                                        try
                                        {
                                            DateTime dt = newMessage.Date;
                                            if (dt.ToString().Length > 0)
                                            {
                                                strHeader = strHeader + "<B>" + "DATE" + "</B>  " + dt.ToString() + "<BR>";
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.From.ToString().Length > 0)
                                                strHeader = strHeader + "<B>" + "FROM" + "</B>  " + newMessage.From.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.To.ToString().Length > 0)
                                                strHeader = strHeader + "<B>" + "TO" + "</B>  " + newMessage.To.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.CC.Count > 0)
                                                strHeader = strHeader + "<B>" + "CC" + "</B>  " + newMessage.CC.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.Bcc.Count > 0)
                                                strHeader = strHeader + "<B>" + "BCC" + "</B>  " + newMessage.Bcc.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.Subject.ToString().Length > 0)
                                            {
                                                strHeader = strHeader + "<B>" + "SUBJECT" + "</B>  " + newMessage.Subject.ToString() + "<BR>";
                                                strSubject = newMessage.Subject.ToString();
                                                string st1 = strSubject.Trim();
                                                strSubject = strSubject.Replace(':', '_');
                                                strSubject = strSubject.Replace('*', '_');
                                                strSubject = strSubject.Replace('?', '_');
                                                strSubject = strSubject.Replace('>', '_');
                                                strSubject = strSubject.Replace('<', '_');
                                                strSubject = strSubject.Replace('|', '_');
                                                strSubject = strSubject.Replace('"', '_');
                                                strSubject = strSubject.Replace('\\', '_');
                                                strSubject = strSubject.Replace('/', '_');
                                                strSubject = strSubject.Replace('\t', '_');
                                                strSubject = strSubject.Replace('\n', '_');
                                            }

                                        }
                                        catch
                                        {

                                        }

                                        if (attachStr.Length > 0)
                                            strHeader = strHeader + "<B>" + "ATTACHMENTS" + "</B>  " + attachStr.ToString() + "<BR>";

                                        strHeader += "\n";
                                        // The page written here is the input for the PDF
                                        // conversion below, so the header becomes part of the PDF.
                                        strHeader += System.Text.Encoding.UTF8.GetString(bytes);
                                        strHeader += "<BR>";
                                        File.WriteAllBytes(strFilePath, System.Text.Encoding.UTF8.GetBytes(strHeader));

                                        string strFileName = string.Empty;
                                        string strNextPath_PDF = string.Empty;
                                        // The PDF is named from the reloaded copy and resolved
                                        // with the same three steps as the MSG name, using .PDF.
                                        strFileName = Email_FileName(newMessage, iEmailCount);
                                        strNextPath_PDF = folderPath + "\\" + strFileName + ".PDF";

                                        if (File.Exists(strNextPath_PDF))
                                        {
                                            strNextPath_PDF = string.Empty;
                                            strNextPath_PDF = folderPath + "\\" + strFileName + "_" + iEmailCount.ToString() + ".PDF";
                                        }

                                        try
                                        {
                                            using (FileStream fsCheck = File.Create(strNextPath_PDF))
                                            {
                                                File.Create(strNextPath_PDF).Close();
                                            }
                                        }
                                        catch
                                        {

                                        }

                                        if (File.Exists(strNextPath_PDF))
                                            File.Delete(strNextPath_PDF);
                                        else
                                            strNextPath_PDF = folderPath + "\\" + iEmailCount.ToString() + ".PDF";

                                        string strPdfFilePath = strNextPath_PDF;
                                        // With attachments, the page is first rendered to
                                        // Outlook_To_Extractor_Tmp.PDF in the output folder and
                                        // the final name is filled after stamping; without, it is
                                        // rendered straight to the final name.
                                        if (passportB.Attachments.Count > 0)
                                            strPdfFilePath = folderPath + "\\" + "Outlook_To_Extractor_Tmp" + ".PDF";

                                        NReco.PdfGenerator.HtmlToPdfConverter htmlToPdfConverter = new NReco.PdfGenerator.HtmlToPdfConverter();
                                        try
                                        {
                                            // Conversion errors are swallowed here; the existence
                                            // check below decides whether to try again.
                                            htmlToPdfConverter.GeneratePdfFromFile(strFilePath, null, strPdfFilePath);
                                        }
                                        catch
                                        {

                                        }


                                        // When no PDF appeared, the HTML is copied to
                                        // Outlook_To_Extractor_Tmp.HTML in the temp folder,
                                        // converted there and the result copied to the expected
                                        // path; both temp files are deleted afterwards. This
                                        // second attempt has no handler of its own, so its failure
                                        // ends the PDF branch through the branch's handler.
                                        if (!File.Exists(strPdfFilePath))
                                        {
                                            string strInputFileTmp = System.IO.Path.GetTempPath();
                                            string strOutputFileTmp = System.IO.Path.GetTempPath();
                                            strOutputFileTmp = strOutputFileTmp + "Outlook_To_Extractor_Tmp.PDF";
                                            strInputFileTmp = strInputFileTmp + "Outlook_To_Extractor_Tmp.HTML";

                                            if (File.Exists(strFilePath))
                                                System.IO.File.Copy(strFilePath, strInputFileTmp, true);

                                            //Creates and saves PDF from HTML, i.e., converts HTML to PDF.
                                            //Loads HTML from specified file path.
                                            htmlToPdfConverter.GeneratePdfFromFile(strInputFileTmp, null, strOutputFileTmp);
                                            if (File.Exists(strOutputFileTmp))
                                                System.IO.File.Copy(strOutputFileTmp, strPdfFilePath, true);
                                            System.IO.File.Delete(strInputFileTmp);
                                            System.IO.File.Delete(strOutputFileTmp);
                                        }


                                        // PdfStamper copies the rendered PDF into
                                        // EMAIL_AND_ATTACHMENTS.PDF in the output folder and each
                                        // attachment is added to it as an embedded file; the
                                        // finally closes the output stream and reader even when
                                        // stamping fails.
                                        string strFinalFilePath = folderPath + "\\" + "EMAIL_AND_ATTACHMENTS" + ".PDF";
                                        iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(strPdfFilePath);
                                        System.IO.FileStream fs = new System.IO.FileStream(strFinalFilePath, System.IO.FileMode.Create);
                                        try
                                        {
                                        iTextSharp.text.pdf.PdfStamper stamper = new iTextSharp.text.pdf.PdfStamper(reader, fs);
                                        iTextSharp.text.pdf.PdfWriter wr = stamper.Writer;
                                        foreach (var item in passportB.Attachments)
                                        {

                                            string fileNameTmp = string.Empty;
                                            if (item.LongFileName != null)
                                                fileNameTmp = item.LongFileName;
                                            else if (item.DisplayName != null)
                                                fileNameTmp = item.DisplayName;
                                            else if (item.FileName != null)
                                                fileNameTmp = item.FileName;

                                            try
                                            {
                                                if (fileNameTmp != null)
                                                {
                                                    // Each attachment is saved under a cleaned name in
                                                    // the output folder, prefixed with n and an
                                                    // underscore when that name is taken, embedded from
                                                    // that file, and the file is then deleted; a failing
                                                    // attachment is skipped and the others are still
                                                    // embedded.
                                                    fileNameTmp = AttachmentFileName(fileNameTmp);
                                                    if (File.Exists(folderPath + "\\" + fileNameTmp))
                                                        fileNameTmp = iEmailCount.ToString() + "_" + fileNameTmp;
                                                    item.Save(folderPath + "\\" + fileNameTmp);

                                                    var path = folderPath + "\\" + fileNameTmp;
                                                    // With no byte array passed, the file is read from
                                                    // path; the same full path serves as the display
                                                    // name and as the description of the embedded file.
                                                    var efs = iTextSharp.text.pdf.PdfFileSpecification.FileEmbedded(wr, path, path, null);
                                                    wr.AddFileAttachment(path, efs);

                                                    if (File.Exists(path))
                                                        File.Delete(path);
                                                }



                                            }
                                            catch
                                            {

                                            }
                                        }

                                        // Closing the stamper writes out the stamped PDF and must
                                        // come before the stream is closed in the finally.
                                        stamper.Close();
                                        }
                                        finally
                                        {
                                            fs.Close();
                                            reader.Close();
                                        }

                                        if (File.Exists(strFinalFilePath))
                                        {
                                            // With attachments, the stamped file becomes the final
                                            // PDF under the resolved name and the intermediate
                                            // render is removed; without, the stamped copy is
                                            // discarded because the plain render already sits at
                                            // the final name.
                                            if (passportB.Attachments.Count > 0)
                                            {
                                                if (File.Exists(strPdfFilePath))
                                                    File.Delete(strPdfFilePath);

                                                File.Copy(strFinalFilePath, strNextPath_PDF);
                                                File.Delete(strFinalFilePath);

                                            }
                                            else
                                            {
                                                if (File.Exists(strFinalFilePath))
                                                    File.Delete(strFinalFilePath);
                                            }
                                        }

                                        // The working HTML page is removed once the PDF steps are
                                        // done.
                                        if (File.Exists(strFilePath))
                                            File.Delete(strFilePath);
                                    }
                                    catch
                                    {

                                    }
                                }
                                else if (iSavingType == (int)INT_SAVING.INT_SAVING_PRINTER)
                                {
                                    // XPS output starts from an EML copy saved to Extract_<n>.EML
                                    // rather than an MSG copy; it is reloaded, rendered to
                                    // Extract_<n>.HTML, and the EML copy is deleted.
                                    string strPath = folderPath + "\\Extract_" + iEmailCount.ToString() + ".EML";
                                    objMailMessage.Save(strPath, SaveOptions.DefaultEml);
                                    try
                                    {
                                        MailMessage newMessage = MailMessage.Load(strPath);
                                        string strFilePath = folderPath + "\\Extract_" + iEmailCount.ToString() + ".HTML";
                                        newMessage.Save(strFilePath, SaveOptions.DefaultHtml);

                                        if (File.Exists(strPath))
                                            File.Delete(strPath);

                                        byte[] bytes = File.ReadAllBytes(strFilePath);
                                        MapiMessage passportB = MapiMessage.FromMailMessage(newMessage);

                                        string str = string.Empty;
                                        try
                                        {
                                            DateTime dt = newMessage.Date;
                                            string sDate = dt.ToString();
                                        }
                                        catch
                                        {

                                        }

                                        string strCC = string.Empty;
                                        try
                                        {
                                            if (newMessage.CC.Count > 0)
                                            {
                                                string sCCList = newMessage.CC.ToString();
                                            }
                                        }
                                        catch
                                        {

                                        }

                                        string attachStr = string.Empty;
                                        foreach (var item in passportB.Attachments)
                                        {
                                            string fileNameTmp = string.Empty;
                                            if (item.LongFileName != null)
                                                fileNameTmp = item.LongFileName;
                                            else if (item.DisplayName != null)
                                                fileNameTmp = item.DisplayName;
                                            else if (item.FileName != null)
                                                fileNameTmp = item.FileName;
                                            // Unlike the HTML and PDF jobs, attachments here are
                                            // written to an Extract_ATT subfolder of the current
                                            // folder under cleaned names, with n and an underscore
                                            // in front when a name is taken, and the header lists
                                            // these saved names. Example: report.pdf already saved
                                            // for message 3 becomes 5_report.pdf for message 5.
                                            fileNameTmp = AttachmentFileName(fileNameTmp);

                                            string strOutPath = folderPath + "\\Extract_ATT";
                                            // The folder is created on demand, so a message
                                            // without attachments creates no Extract_ATT folder.
                                            if (!Directory.Exists(strOutPath))
                                                Directory.CreateDirectory(strOutPath);

                                            string strFPath = strOutPath + "\\" + fileNameTmp;

                                            if (File.Exists(strFPath))
                                            {
                                                string strTmpNextStr = iEmailCount.ToString() + "_" + fileNameTmp;
                                                fileNameTmp = strTmpNextStr;
                                                strFPath = strOutPath + "\\" + fileNameTmp;

                                            }


                                            item.Save(strFPath);
                                            if (fileNameTmp.Length > 0)
                                            {
                                                attachStr += fileNameTmp;
                                                attachStr += ", ";
                                            }

                                        }

                                        string strHeader = string.Empty;
                                        string strSubject = string.Empty;
                                        string strIntro = string.Empty;
                                        try
                                        {
                                            strIntro = "MESSAGE";
                                        }
                                        catch
                                        {

                                        }
                                        // Builds the same header rows as the HTML job; the
                                        // attachments row here shows the names as saved in
                                        // Extract_ATT.
                                        strHeader = "<FONT SIZE=+2>" + strIntro + "</FONT><FONT SIZE=+2" + "> ============================================</FONT>" + "<BR>";
                                        try
                                        {
                                            DateTime dt = newMessage.Date;
                                            if (dt.ToString().Length > 0)
                                            {
                                                strHeader = strHeader + "<B>" + "DATE" + "</B>  " + dt.ToString() + "<BR>";
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.From.ToString().Length > 0)
                                                strHeader = strHeader + "<B>" + "FROM" + "</B>  " + newMessage.From.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.To.ToString().Length > 0)
                                                strHeader = strHeader + "<B>" + "TO" + "</B>  " + newMessage.To.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.CC.Count > 0)
                                                strHeader = strHeader + "<B>" + "CC" + "</B>  " + newMessage.CC.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.Bcc.Count > 0)
                                                strHeader = strHeader + "<B>" + "BCC" + "</B>  " + newMessage.Bcc.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.Subject.ToString().Length > 0)
                                            {
                                                strHeader = strHeader + "<B>" + "SUBJECT" + "</B>  " + newMessage.Subject.ToString() + "<BR>";
                                                strSubject = newMessage.Subject.ToString();
                                                string st1 = strSubject.Trim();
                                                strSubject = strSubject.Replace(':', '_');
                                                strSubject = strSubject.Replace('*', '_');
                                                strSubject = strSubject.Replace('?', '_');
                                                strSubject = strSubject.Replace('>', '_');
                                                strSubject = strSubject.Replace('<', '_');
                                                strSubject = strSubject.Replace('|', '_');
                                                strSubject = strSubject.Replace('"', '_');
                                                strSubject = strSubject.Replace('\\', '_');
                                                strSubject = strSubject.Replace('/', '_');
                                                strSubject = strSubject.Replace('\t', '_');
                                                strSubject = strSubject.Replace('\n', '_');
                                            }

                                        }
                                        catch
                                        {

                                        }

                                        try
                                        {
                                            if (attachStr.Length > 0)
                                                strHeader = strHeader + "<B>" + "ATTACHMENTS" + "</B>  " + attachStr.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }

                                        strHeader += "\n";
                                        strHeader += System.Text.Encoding.UTF8.GetString(bytes);
                                        strHeader += "<BR>";

                                        // The header-plus-HTML text becomes the message's HTML
                                        // body, and that body is what the printer renders; the
                                        // same text is also written to the working HTML file.
                                        newMessage.HtmlBody = strHeader;
                                        File.WriteAllBytes(strFilePath, System.Text.Encoding.UTF8.GetBytes(strHeader));

                                        string strFileName = string.Empty;
                                        string strNextPath_Print = string.Empty;
                                        strFileName = Email_FileName(newMessage, iEmailCount);
                                        // Resolved with the same three steps as the MSG name,
                                        // using .XPS.
                                        strNextPath_Print = folderPath + "\\" + strFileName + ".XPS";

                                        if (File.Exists(strNextPath_Print))
                                        {
                                            strNextPath_Print = string.Empty;
                                            strNextPath_Print = folderPath + "\\" + strFileName + "_" + iEmailCount.ToString() + ".XPS";
                                        }

                                        try
                                        {
                                            using (FileStream fsCheck = File.Create(strNextPath_Print))
                                            {
                                                File.Create(strNextPath_Print).Close();
                                            }
                                        }
                                        catch
                                        {

                                        }

                                        if (File.Exists(strNextPath_Print))
                                            File.Delete(strNextPath_Print);
                                        else
                                            strNextPath_Print = folderPath + "\\" + iEmailCount.ToString() + ".XPS";

                                        // With formatting flags set to None and PrintFormat.XPS,
                                        // MailPrinter writes the message to the resolved XPS path.
                                        MailPrinter printer = new MailPrinter();
                                        printer.FormattingFlags = MessageFormattingFlags.None;
                                        printer.Print(newMessage, strNextPath_Print, PrintFormat.XPS);

                                        // The working HTML page is removed after the XPS has been
                                        // written.
                                        if (File.Exists(strFilePath))
                                            File.Delete(strFilePath);
                                    }
                                    catch
                                    {

                                    }
                                }
                                else if (iSavingType == (int)INT_SAVING.INT_SAVING_WORD)
                                {
                                    // Word output repeats the XPS steps up to the header, then
                                    // converts the working HTML file itself.
                                    string strPath = folderPath + "\\Extract_" + iEmailCount.ToString() + ".EML";
                                    objMailMessage.Save(strPath, SaveOptions.DefaultEml);
                                    try
                                    {
                                        MailMessage newMessage = MailMessage.Load(strPath);
                                        string strFilePath = folderPath + "\\Extract_" + iEmailCount.ToString() + ".HTML";
                                        newMessage.Save(strFilePath, SaveOptions.DefaultHtml);

                                        if (File.Exists(strPath))
                                            File.Delete(strPath);

                                        byte[] bytes = File.ReadAllBytes(strFilePath);
                                        MapiMessage passportB = MapiMessage.FromMailMessage(newMessage);

                                        string str = string.Empty;
                                        try
                                        {
                                            DateTime dt = newMessage.Date;
                                            string sDate = dt.ToString();
                                        }
                                        catch
                                        {

                                        }

                                        string strCC = string.Empty;
                                        try
                                        {
                                            if (newMessage.CC.Count > 0)
                                            {
                                                string sCCList = newMessage.CC.ToString();
                                            }
                                        }
                                        catch
                                        {

                                        }

                                        string attachStr = string.Empty;
                                        foreach (var item in passportB.Attachments)
                                        {
                                            string fileNameTmp = string.Empty;
                                            if (item.LongFileName != null)
                                                fileNameTmp = item.LongFileName;
                                            else if (item.DisplayName != null)
                                                fileNameTmp = item.DisplayName;
                                            else if (item.FileName != null)
                                                fileNameTmp = item.FileName;
                                            // Shares the Extract_ATT folder with the XPS and RTF
                                            // jobs; the n prefix keeps clashing names from
                                            // different messages apart.
                                            fileNameTmp = AttachmentFileName(fileNameTmp);

                                            string strOutPath = folderPath + "\\Extract_ATT";
                                            if (!Directory.Exists(strOutPath))
                                                Directory.CreateDirectory(strOutPath);

                                            string strFPath = strOutPath + "\\" + fileNameTmp;

                                            if (File.Exists(strFPath))
                                            {
                                                string strTmpNextStr = iEmailCount.ToString() + "_" + fileNameTmp;
                                                fileNameTmp = strTmpNextStr;
                                                strFPath = strOutPath + "\\" + fileNameTmp;

                                            }


                                            item.Save(strFPath);
                                            if (fileNameTmp.Length > 0)
                                            {
                                                attachStr += fileNameTmp;
                                                attachStr += ", ";
                                            }

                                        }

                                        string strHeader = string.Empty;
                                        string strSubject = string.Empty;
                                        string strIntro = string.Empty;
                                        try
                                        {
                                            strIntro = "MESSAGE";
                                        }
                                        catch
                                        {

                                        }
                                        // Same header rows as the XPS job, with the saved
                                        // attachment names.
                                        strHeader = "<FONT SIZE=+2>" + strIntro + "</FONT><FONT SIZE=+2" + "> ============================================</FONT>" + "<BR>";
                                        try
                                        {
                                            DateTime dt = newMessage.Date;
                                            if (dt.ToString().Length > 0)
                                            {
                                                strHeader = strHeader + "<B>" + "DATE" + "</B>  " + dt.ToString() + "<BR>";
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.From.ToString().Length > 0)
                                                strHeader = strHeader + "<B>" + "FROM" + "</B>  " + newMessage.From.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.To.ToString().Length > 0)
                                                strHeader = strHeader + "<B>" + "TO" + "</B>  " + newMessage.To.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.CC.Count > 0)
                                                strHeader = strHeader + "<B>" + "CC" + "</B>  " + newMessage.CC.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.Bcc.Count > 0)
                                                strHeader = strHeader + "<B>" + "BCC" + "</B>  " + newMessage.Bcc.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.Subject.ToString().Length > 0)
                                            {
                                                strHeader = strHeader + "<B>" + "SUBJECT" + "</B>  " + newMessage.Subject.ToString() + "<BR>";
                                                strSubject = newMessage.Subject.ToString();
                                                string st1 = strSubject.Trim();
                                                strSubject = strSubject.Replace(':', '_');
                                                strSubject = strSubject.Replace('*', '_');
                                                strSubject = strSubject.Replace('?', '_');
                                                strSubject = strSubject.Replace('>', '_');
                                                strSubject = strSubject.Replace('<', '_');
                                                strSubject = strSubject.Replace('|', '_');
                                                strSubject = strSubject.Replace('"', '_');
                                                strSubject = strSubject.Replace('\\', '_');
                                                strSubject = strSubject.Replace('/', '_');
                                                strSubject = strSubject.Replace('\t', '_');
                                                strSubject = strSubject.Replace('\n', '_');
                                            }

                                        }
                                        catch
                                        {

                                        }

                                        try
                                        {
                                            if (attachStr.Length > 0)
                                                strHeader = strHeader + "<B>" + "ATTACHMENTS" + "</B>  " + attachStr.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }

                                        strHeader += "\n";
                                        strHeader += System.Text.Encoding.UTF8.GetString(bytes);
                                        strHeader += "<BR>";

                                        // HtmlBody is set as in the XPS job, but the DOCX is made
                                        // from the file on disk, so the file written here is what
                                        // carries the header into the document.
                                        newMessage.HtmlBody = strHeader;
                                        File.WriteAllBytes(strFilePath, System.Text.Encoding.UTF8.GetBytes(strHeader));

                                        string strFileName = string.Empty;
                                        string strNextPath_WORD = string.Empty;
                                        strFileName = Email_FileName(newMessage, iEmailCount);
                                        // Resolved with the same three steps as the MSG name,
                                        // using .DOCX.
                                        strNextPath_WORD = folderPath + "\\" + strFileName + ".DOCX";

                                        if (File.Exists(strNextPath_WORD))
                                        {
                                            strNextPath_WORD = string.Empty;
                                            strNextPath_WORD = folderPath + "\\" + strFileName + "_" + iEmailCount.ToString() + ".DOCX";
                                        }

                                        try
                                        {
                                            using (FileStream fsCheck = File.Create(strNextPath_WORD))
                                            {
                                                File.Create(strNextPath_WORD).Close();
                                            }
                                        }
                                        catch
                                        {

                                        }

                                        if (File.Exists(strNextPath_WORD))
                                            File.Delete(strNextPath_WORD);
                                        else
                                            strNextPath_WORD = folderPath + "\\" + iEmailCount.ToString() + ".DOCX";

                                        // ConvertFile turns the working HTML file into DOCX at the
                                        // resolved name, and the HTML file is then deleted
                                        // whatever the outcome.
                                        int iSuccess = oTools.ConvertFile(strFilePath, strNextPath_WORD, SautinSoft.UseOffice.eDirection.HTML_to_DOCX);
                                        if (File.Exists(strFilePath))
                                            File.Delete(strFilePath);

                                    }
                                    catch
                                    {

                                    }
                                }
                                else if (iSavingType == (int)INT_SAVING.INT_SAVING_RTF)
                                {
                                    // RTF output follows the Word steps, differing only in the
                                    // conversion direction and the .RTF name.
                                    string strPath = folderPath + "\\Extract_" + iEmailCount.ToString() + ".EML";
                                    objMailMessage.Save(strPath, SaveOptions.DefaultEml);
                                    try
                                    {
                                        MailMessage newMessage = MailMessage.Load(strPath);
                                        string strFilePath = folderPath + "\\Extract_" + iEmailCount.ToString() + ".HTML";
                                        newMessage.Save(strFilePath, SaveOptions.DefaultHtml);

                                        if (File.Exists(strPath))
                                            File.Delete(strPath);

                                        byte[] bytes = File.ReadAllBytes(strFilePath);
                                        MapiMessage passportB = MapiMessage.FromMailMessage(newMessage);

                                        string str = string.Empty;
                                        try
                                        {
                                            DateTime dt = newMessage.Date;
                                            string sDate = dt.ToString();
                                        }
                                        catch
                                        {

                                        }

                                        string strCC = string.Empty;
                                        try
                                        {
                                            if (newMessage.CC.Count > 0)
                                            {
                                                string sCCList = newMessage.CC.ToString();
                                            }
                                        }
                                        catch
                                        {

                                        }

                                        string attachStr = string.Empty;
                                        foreach (var item in passportB.Attachments)
                                        {
                                            string fileNameTmp = string.Empty;
                                            if (item.LongFileName != null)
                                                fileNameTmp = item.LongFileName;
                                            else if (item.DisplayName != null)
                                                fileNameTmp = item.DisplayName;
                                            else if (item.FileName != null)
                                                fileNameTmp = item.FileName;
                                            fileNameTmp = AttachmentFileName(fileNameTmp);

                                            string strOutPath = folderPath + "\\Extract_ATT";
                                            if (!Directory.Exists(strOutPath))
                                                Directory.CreateDirectory(strOutPath);

                                            string strFPath = strOutPath + "\\" + fileNameTmp;

                                            if (File.Exists(strFPath))
                                            {
                                                string strTmpNextStr = iEmailCount.ToString() + "_" + fileNameTmp;
                                                fileNameTmp = strTmpNextStr;
                                                strFPath = strOutPath + "\\" + fileNameTmp;

                                            }


                                            item.Save(strFPath);
                                            if (fileNameTmp.Length > 0)
                                            {
                                                attachStr += fileNameTmp;
                                                attachStr += ", ";
                                            }

                                        }

                                        string strHeader = string.Empty;
                                        string strSubject = string.Empty;
                                        string strIntro = string.Empty;
                                        try
                                        {
                                            strIntro = "MESSAGE";
                                        }
                                        catch
                                        {

                                        }
                                        // Same header rows as the Word job; the text written to
                                        // the file below is the conversion input.
                                        strHeader = "<FONT SIZE=+2>" + strIntro + "</FONT><FONT SIZE=+2" + "> ============================================</FONT>" + "<BR>";
                                        try
                                        {
                                            DateTime dt = newMessage.Date;
                                            if (dt.ToString().Length > 0)
                                            {
                                                strHeader = strHeader + "<B>" + "DATE" + "</B>  " + dt.ToString() + "<BR>";
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.From.ToString().Length > 0)
                                                strHeader = strHeader + "<B>" + "FROM" + "</B>  " + newMessage.From.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.To.ToString().Length > 0)
                                                strHeader = strHeader + "<B>" + "TO" + "</B>  " + newMessage.To.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.CC.Count > 0)
                                                strHeader = strHeader + "<B>" + "CC" + "</B>  " + newMessage.CC.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.Bcc.Count > 0)
                                                strHeader = strHeader + "<B>" + "BCC" + "</B>  " + newMessage.Bcc.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (newMessage.Subject.ToString().Length > 0)
                                            {
                                                strHeader = strHeader + "<B>" + "SUBJECT" + "</B>  " + newMessage.Subject.ToString() + "<BR>";
                                                strSubject = newMessage.Subject.ToString();
                                                string st1 = strSubject.Trim();
                                                strSubject = strSubject.Replace(':', '_');
                                                strSubject = strSubject.Replace('*', '_');
                                                strSubject = strSubject.Replace('?', '_');
                                                strSubject = strSubject.Replace('>', '_');
                                                strSubject = strSubject.Replace('<', '_');
                                                strSubject = strSubject.Replace('|', '_');
                                                strSubject = strSubject.Replace('"', '_');
                                                strSubject = strSubject.Replace('\\', '_');
                                                strSubject = strSubject.Replace('/', '_');
                                                strSubject = strSubject.Replace('\t', '_');
                                                strSubject = strSubject.Replace('\n', '_');
                                            }

                                        }
                                        catch
                                        {

                                        }

                                        try
                                        {
                                            if (attachStr.Length > 0)
                                                strHeader = strHeader + "<B>" + "ATTACHMENTS" + "</B>  " + attachStr.ToString() + "<BR>";
                                        }
                                        catch
                                        {

                                        }

                                        strHeader += "\n";
                                        strHeader += System.Text.Encoding.UTF8.GetString(bytes);
                                        strHeader += "<BR>";

                                        newMessage.HtmlBody = strHeader;
                                        File.WriteAllBytes(strFilePath, System.Text.Encoding.UTF8.GetBytes(strHeader));

                                        string strFileName = string.Empty;
                                        string strNextPath_RTF = string.Empty;
                                        strFileName = Email_FileName(newMessage, iEmailCount);
                                        // Resolved with the same three steps as the MSG name,
                                        // using .RTF.
                                        strNextPath_RTF = folderPath + "\\" + strFileName + ".RTF";

                                        if (File.Exists(strNextPath_RTF))
                                        {
                                            strNextPath_RTF = string.Empty;
                                            strNextPath_RTF = folderPath + "\\" + strFileName + "_" + iEmailCount.ToString() + ".RTF";
                                        }

                                        try
                                        {
                                            using (FileStream fsCheck = File.Create(strNextPath_RTF))
                                            {
                                                File.Create(strNextPath_RTF).Close();
                                            }
                                        }
                                        catch
                                        {

                                        }

                                        if (File.Exists(strNextPath_RTF))
                                            File.Delete(strNextPath_RTF);
                                        else
                                            strNextPath_RTF = folderPath + "\\" + iEmailCount.ToString() + ".RTF";

                                        // HTML_to_RTF writes the RTF at the resolved name; the
                                        // working HTML file is removed afterwards.
                                        int iSuccess = oTools.ConvertFile(strFilePath, strNextPath_RTF, SautinSoft.UseOffice.eDirection.HTML_to_RTF);
                                        if (File.Exists(strFilePath))
                                            File.Delete(strFilePath);

                                    }
                                    catch
                                    {

                                    }
                                }
                                else if(iSavingType==(int)INT_SAVING.INT_SAVING_STATEMENT)
                                {
                                    // Statement output is an EML named like the EML job but
                                    // without the sub-type x.
                                    string strFileName = string.Empty;
                                    string strNextPath = string.Empty;

                                    strFileName = Email_FileName(objMailMessage, iEmailCount);

                                    strNextPath = folderPath + "\\" + strFileName + ".EML";

                                    if (File.Exists(strNextPath))
                                    {
                                        strNextPath = string.Empty;
                                        strNextPath = folderPath + "\\" + strFileName + "_" + iEmailCount.ToString() + ".EML";
                                    }

                                    try
                                    {
                                        using (FileStream fsCheck = File.Create(strNextPath))
                                        {
                                            File.Create(strNextPath).Close();
                                        }
                                    }
                                    catch
                                    {

                                    }

                                    if (File.Exists(strNextPath))
                                        File.Delete(strNextPath);
                                    else
                                        strNextPath = folderPath + "\\" + iEmailCount.ToString() + ".EML";

                                    objMailMessage.Save(strNextPath, SaveOptions.DefaultEml);
                                    // Set after Save, because writing the file sets its time to
                                    // the moment of saving; this replaces it with the message
                                    // date.
                                    File.SetLastWriteTime(strNextPath, objMailMessage.Date);
                                }

                                // Temp files from the JFIF edit and the raw rewrite are removed
                                // per message; both go through File.Exists, so an empty path or a
                                // folder path deletes nothing.
                                if (File.Exists(strTmpEmlFilePath))
                                    File.Delete(strTmpEmlFilePath);

                                if (File.Exists(strSingleEmailOpFilePath))
                                    File.Delete(strSingleEmailOpFilePath);
                            }

                        }
                    }
                    catch
                    {

                    }

                    try
                    {
                        // A failed read is tried once more; if the retry also throws, the
                        // exception leaves the loop and reaches the handler at the end.
                        objMessage_r = objMStorageReader.ReadNextMessage();
                    }
                    catch
                    {
                        objMessage_r = objMStorageReader.ReadNextMessage();
                    }
                }
            }
            catch (Exception ex)
            {
                // The rest of the mailbox is not read; the run names it.
                lstNotConverted.Add(strTreePath + " : " + ex.Message);
            }
        }

        /// <summary>
        /// Makes an attachment name usable as a file name: null or empty gives "attachment", each
        /// character listed by Path.GetInvalidFileNameChars becomes an underscore, and a name made
        /// only of dots and spaces has its dots replaced. Example: ".." becomes "__", and on
        /// Windows "a?b.txt" becomes "a_b.txt".
        /// </summary>
        private static string AttachmentFileName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return "attachment";
            // The invalid-character list comes from the running platform, so the same name can
            // come out differently on Windows and on other systems.
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            // Trim is used only as a test; the returned name keeps its leading and trailing dots
            // and spaces unless it consisted of nothing else.
            if (name.Trim('.', ' ').Length == 0)
                name = name.Replace('.', '_');
            return name;
        }
    }
}
