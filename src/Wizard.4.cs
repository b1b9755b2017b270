/*
 * Previews one message from an mbox file on a worker thread. A grid row click goes to
 * DisplayClickedMail, either directly or, for multi-file rows, through DisplayExistedMail and
 * setdata, which first switch the file. DisplayClickedMail starts m_Convert on m_MailThread.
 * m_Convert reads messages in order, counting those that pass the sender filter, until the count
 * reaches m_RowIndex. It rebuilds that message with any referenced local files attached, stores it
 * in m_CurrentMessage and calls DisplayMail. CheckWindowsVersion reads a registry value to choose
 * the window title and whether the grid stays enabled; OnSize runs it and records the current
 * control widths.
 */
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Mbox;

using NReco.PdfGenerator;
using System.IO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
 
namespace QuadeRio
{
    public partial class Wizard
    {
        /// <summary>
        /// Has the same signature as m_SetProgress, so the worker thread can hand that method to
        /// Invoke and have the label set on the UI thread.
        /// </summary>
        delegate void SETTEXT(int a_index);
        /// <summary>
        /// Has the same signature as DisplayExistedMail, used the same way to marshal its three
        /// arguments onto the UI thread.
        /// </summary>
        delegate void SETDATA(int a_index, int MsgID, int rowid);

        #region Preview state
        /// <summary>
        /// The worker that DisplayClickedMail creates to run m_Convert. OnRowClicked checks whether
        /// it is alive and aborts it when a different row is clicked.
        /// </summary>
        private Thread m_MailThread;
        private Thread m_ConvertThread { get { return c6183613ee0605fc12301cbe81bfefc02; } }
        /// <summary>
        /// m_Convert reads this before each message and leaves its loop once it is true, then still
        /// closes the file and shows what it found. DisplayClickedMail resets it to false before
        /// every scan.
        /// </summary>
        private bool m_Convertcomplete = false;
        /// <summary>
        /// 0-based position of the wanted message among the messages that pass the sender filter.
        /// m_Convert stops when its count equals it, and m_SetProgress shows it plus one.
        /// </summary>
        private int m_RowIndex = 0;
        /// <summary>
        /// Grid row last asked for. OnRowClicked ignores a repeat click on this row while the mail
        /// thread is still running; -1 matches no row.
        /// </summary>
        private int m_preRow = -1;
        /// <summary>
        /// When true, a row's Message ID selects an entry of lstFiles and m_FileIndex instead of a
        /// message in the current file.
        /// </summary>
        private bool m_IsMulti = false;
        /// <summary>
        /// Sender address to filter on. When it is empty every message is counted; otherwise only
        /// messages whose From header holds exactly this address are counted.
        /// </summary>
        private string m_FilterMails = string.Empty;
        /// <summary>
        /// Temporary copy of the chosen message that m_Convert writes, reloads and deletes once the
        /// scan ends.
        /// </summary>
        private string m_TempFileName = string.Empty;
        /// <summary>
        /// The file being scanned. setdata replaces it before a multi-file scan, and m_Convert also
        /// uses it to find the folders that hold attachment files.
        /// </summary>
        private string m_OutputFileLocation { get { return CurrFile; } set { CurrFile = value; } }
        /// <summary>
        /// Written by m_Convert at the end of every scan, which leaves it null when no message
        /// matched. DisplayClickedMail clears it before starting a new scan.
        /// </summary>
        private MailMessage m_CurrentMessage { get { return c8c610ec522a3f72fac7709ac41e7a4ac; } set { c8c610ec522a3f72fac7709ac41e7a4ac = value; } }
        /// <summary>
        /// When this list has entries, DisplayClickedMail shows the mail straight away and starts
        /// no scan.
        /// </summary>
        private List<string> m_BufferList { get { return c98b2e4072bf92e816bf3560f59625fd1; } }
        /// <summary>
        /// In multi-file mode, entry n holds the 1-based number of the wanted message inside the
        /// file at lstFiles[n].
        /// </summary>
        private List<int> m_FileIndex { get { return lstIndexesOfFiles; } }
        private Label m_ScannedLabel { get { return cc0363fec5030c1d336b923222e4c3efa; } }
        private Control m_EmailLabel { get { return cd1612d889e2178260f89e019a63df3c2; } }
        #endregion

        #region Window layout and caption
        private TreeView m_TreeView { get { return cb6c0979f1221d17573b7f9f4eec42fa3; } }
        private DataGridView m_DataGridView { get { return c83c17540ddb1b95956466b935e93fffb; } }
        /// <summary>
        /// Returns the same grid as m_DataGridView. CheckWindowsVersion disables it when the
        /// registry value is present.
        /// </summary>
        private DataGridView m_GvPrintList { get { return c83c17540ddb1b95956466b935e93fffb; } }
        private WebBrowser m_Browser { get { return c20a4d892bc78894b2d2179c46576e4b3; } }
        private Control m_labelwedth { get { return spcMain.Panel1; } }
        private Control m_AllPanels { get { return spcRight.Panel2; } }
        /// <summary>
        /// Widths and positions that OnSize records each time it runs.
        /// </summary>
        private int m_previouswdt, m_previousleftpanelwdt, m_previouswebwdt, m_prevcoltab, m_prevAllPannelswdt;
        private int m_prevTabControlwdt, m_prevMainForm, m_prevTabX, m_preTabPanelX;
        /// <summary>
        /// Both start true and are set again by every CheckWindowsVersion call; together they pick
        /// the window title and whether the grid stays enabled.
        /// </summary>
        private bool m_blegecy = true;
        private bool m_IsPrinting = true;
        /// <summary>
        /// Registry key name that CheckWindowsVersion builds before opening the key.
        /// </summary>
        private string m_wndow_key = string.Empty;
        /// <summary>
        /// Caption of the error box in DisplayClickedMail; m_wndow_Caption_Ajax becomes the form's
        /// title.
        /// </summary>
        private string m_wndow_caption = string.Empty;
        private string m_wndow_Caption_Ajax = string.Empty;
        #endregion

        // Shows the message m_Convert found (or the buffered file) in the preview.
        private void DisplayMail(int a_index)
        {
            // Called from the worker thread at the end of m_Convert, and from the UI thread by
            // DisplayClickedMail when buffered data exists.
            show_mail(a_index);
        }

        // Multi-file rows: message MsgID (0-based) of the file listed at a_index.
        private void setdata(int a_index, int MsgID, int rowid)
        {
            // The file is switched before DisplayClickedMail runs, so the scan it starts opens the
            // file chosen by the row.
            m_OutputFileLocation = lstFiles[a_index];
            m_preRow = rowid;
            DisplayClickedMail(MsgID);
        }

        // Joins a folded sender list into "a,b,c".
        private void parse_str(ref string Bufferfrom)
        {
            Bufferfrom = Bufferfrom.Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\n", "");
        }

        // True when a process the close question ends (text 14627) is running.
        private bool CheckForAnyApplication()
        {
            // Lower-cases each running process name and checks whether it contains the string
            // returned from A; the loop returns at the first match.
            foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcesses())
            {
                if (process.ProcessName.ToLower().Contains(A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(14627)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Runs on m_MailThread. When the file cannot be opened or read, the outer catch only
        /// closes the stream, so m_CurrentMessage keeps the null set by DisplayClickedMail and
        /// DisplayMail is not called.
        /// </summary>
        void m_Convert()
        {
            // Declared here so that the outer catch closes it as well.
            FileStream objFileStream = null;
            try
            {

                Aspose.Email.MailMessage objmessage = null;
                // The mbox reader and the BinaryReader share this one stream. The raw bytes of
                // each message are read by seeking on it between reader calls.
                objFileStream = new FileStream(m_OutputFileLocation, FileMode.Open, FileAccess.Read);
                BinaryReader objreader = new BinaryReader(objFileStream);
                Aspose.Email.Storage.Mbox.MboxrdStorageReader reader = new Aspose.Email.Storage.Mbox.MboxrdStorageReader(objFileStream, false);

                Aspose.Email.MailMessage message = reader.ReadNextMessage();
                string TempMsg = string.Empty;
                int Count = 0;
                long position = 0;
                // ReadNextMessage returns null after the last message, which ends the scan.
                while (message != null)
                {
                    // Checked before each message, so a stop request takes effect only between
                    // messages.
                    if (m_Convertcomplete == true)
                    {
                        break;
                    }
                    try
                    {

                       
                        bool AddMailFlag = true;
                        TempMsg = string.Empty;
                        byte[] data = null;
                        // The stream position after ReadNextMessage marks how far the reader has
                        // consumed. The bytes from the previous mark up to this one are taken as
                        // the raw text of the message; for example, marks of 0 and then 5120 read
                        // 5120 bytes and move the mark to 5120.
                        long count = objFileStream.Position;
 
                        // Seeking back and reading exactly count - position bytes leaves the
                        // stream at count again, so the reader carries on from where it stopped.
                        long returnval = objFileStream.Seek(position, SeekOrigin.Begin);
                        data = objreader.ReadBytes((int)(count - position));
                        position = count;
                  

                        // The raw text is decoded as UTF-8 for the header searches and for the
                        // rewritten copy written below.
                        string bufferstring = Encoding.UTF8.GetString(data);

                        // With a filter set, a message is counted only if the address match below
                        // turns the flag back on.
                        if (m_FilterMails.Length > 0)
                        {
                            AddMailFlag = false;

                            if (bufferstring.IndexOf("From:", 0) != -1)
                            {
                                // Takes the first "From:" in the raw text up to the next LF;
                                // without an LF the message stays filtered out.
                                int strindex = bufferstring.IndexOf("From:", 0);
                                int endindex = bufferstring.IndexOf("\n", strindex);
                                if (endindex != -1)
                                {
                                    string Bufferfrom = bufferstring.Substring(strindex, endindex - strindex);

                                    // The following line is joined on when it holds CR or
                                    // Field_18, so a sender list that wraps onto a second line is
                                    // still compared. Only one extra line is ever joined.
                                    int fromendindex = bufferstring.IndexOf("\n", endindex + 1);
                                    string strBuffer = string.Empty;
                                    if (fromendindex != -1)
                                    {
                                        strBuffer = bufferstring.Substring(endindex, fromendindex - endindex);
                                        if (strBuffer.IndexOf("\r", 0) >= 0)
                                        {
                                            strBuffer = strBuffer.Replace("\r", "");
                                            strBuffer = strBuffer.Replace("\n", "");
                                            Bufferfrom = Bufferfrom + strBuffer;
                                        }

                                        else if (strBuffer.IndexOf(StringDecryption.Field_18, 0) >= 0)
                                        {
                                            strBuffer = strBuffer.Replace(StringDecryption.Field_18, "");
                                            strBuffer = strBuffer.Replace("\n", "");
                                            Bufferfrom = Bufferfrom + strBuffer;
                                        }
                                    }

                                 
                                    // Brackets, the header name and Field_14 are stripped, then
                                    // all whitespace is removed, leaving a comma-separated address
                                    // list.
                                    Bufferfrom = Bufferfrom.Replace("From:", "");
                                    Bufferfrom = Bufferfrom.Replace("<", "");
                                    Bufferfrom = Bufferfrom.Replace(">", "");
                                    Bufferfrom = Bufferfrom.Replace(StringDecryption.Field_14, "");
                                    Bufferfrom = Bufferfrom.Trim();
                                    parse_str(ref Bufferfrom);
                                     
                                    // Splits at each comma and compares every piece. For
                                    // "a@x,b@y", "a@x" is tested inside the loop and the remaining
                                    // "b@y" after it. Comparisons are exact and case-sensitive.
                                    while (true)
                                    {
                                        int val = Bufferfrom.IndexOf(',', 0);
                                        if (val == -1)
                                        {
                                            break;
                                        }
                                        string substringString = Bufferfrom.Substring(0, val);
                                        Bufferfrom = Bufferfrom.Remove(0, val + 1);
                                        if (substringString == m_FilterMails)
                                            AddMailFlag = true;
                                    }
                                    if (Bufferfrom == m_FilterMails)
                                        AddMailFlag = true;
                                }
                            }
                        }

                        // The message is taken only when it sits at the wanted count and passes
                        // the filter. A filtered-out message at that count is skipped without
                        // raising Count.
                        if (Count == m_RowIndex)
                        {
                            if (AddMailFlag == true)
                            {
                                if (data != null)
                                {
                                    try
                                    {
                                        // The rewrite happens only when one of these three
                                        // spellings is present; otherwise the reader's message is
                                        // converted unchanged.
                                        if (bufferstring.IndexOf("Content-Type:", 0) != -1 || bufferstring.IndexOf("Content-type:", 0) != -1 || bufferstring.IndexOf("content-TYPE:", 0) != -1)
                                        {
                                            // Folded header lines are joined by replacing a line
                                            // break followed by a tab or space with Field_15, so
                                            // each header fits on one line for the searches below.
                                            bufferstring = Regex.Replace(bufferstring, "\r\n\t", StringDecryption.Field_15, RegexOptions.IgnoreCase);
                                            bufferstring = Regex.Replace(bufferstring, "\r\n ", StringDecryption.Field_15, RegexOptions.IgnoreCase);
                                            bufferstring = Regex.Replace(bufferstring, "\n\t", StringDecryption.Field_15, RegexOptions.IgnoreCase);
                                            // Removes a leading ">" and the rest of the first
                                            // line. "." does not match a newline, so only that
                                            // first line goes.
                                            bufferstring = Regex.Replace(bufferstring, "(\\A>)(?<first>.*)", "", RegexOptions.IgnoreCase);
                                            bufferstring = Regex.Replace(bufferstring, "\\A>(?<first>.*)\\z", "", RegexOptions.IgnoreCase);
                                            // The temp name comes from Count, which equals
                                            // m_RowIndex here; for example row index 4 gives
                                            // Temp4.txt in the user's temp folder.
                                            m_TempFileName = Path.GetTempPath();
                                            m_TempFileName = m_TempFileName + @"Temp" + Count.ToString() + ".txt";

                                            List<string> objFileLocation = new List<string>();
                                            if (bufferstring.IndexOf("Content-type:", 0) != -1)
                                            {
                                                int  fromIndex = 0;
                                                while (true)
                                                {
                                                    int strIndex = bufferstring.IndexOf("Content-type:", fromIndex);

                                                    if (strIndex == -1)
                                                        break;
                                                    string StrFileName = string.Empty;
                                                    string StrFileNameTemp = string.Empty;

                                                    // The file name is the text between the first pair
                                                    // of double quotes after the header. For example,
                                                    // name="D:\mail\a.pdf" gives D:\mail\a.pdf, and its
                                                    // bare name is a.pdf.
                                                    int strstartIndex = bufferstring.IndexOf('"', strIndex);
                                                    int strstartEndIndex = bufferstring.IndexOf('"', strstartIndex + 1);

                                                    if ((strstartIndex == -1) || (strstartEndIndex == -1))
                                                        break;

                                                    StrFileName = bufferstring.Substring(0, strstartEndIndex);
                                                    StrFileName = StrFileName.Remove(0, strstartIndex + 1);
                                                    int nIndex = StrFileName.LastIndexOfAny(new char[] { '\\', '/', ':' });
                                                    StrFileNameTemp = StrFileName;
                                                    if (nIndex != -1)
                                                        StrFileNameTemp = StrFileNameTemp.Remove(0, nIndex + 1);

                                                    // The folder that holds the mailbox: the path itself
                                                    // when it is a folder, otherwise the folder that
                                                    // contains the file.
                                                    string strArchiveFolder = m_OutputFileLocation;
                                                    if ((File.GetAttributes(strArchiveFolder) & FileAttributes.Directory) != FileAttributes.Directory)
                                                        strArchiveFolder = Path.GetDirectoryName(Path.GetFullPath(strArchiveFolder));

                                                    // The full path written in the message is used only
                                                    // if it exists and lies inside that folder.
                                                    // Otherwise only the bare name is looked for in the
                                                    // fixed folders below.
                                                    if (!File.Exists(StrFileName) || !IsInsideFolder(StrFileName, strArchiveFolder))
                                                    {
                                                        StrFileName = string.Empty;
                                                        string tempPath = m_OutputFileLocation;
                                                        FileAttributes attr = File.GetAttributes(tempPath);
                                                        if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
                                                        {
                                                            // Only a backslash at the very end can be found
                                                            // here. "D:\arc\" becomes "D:\arc", and "D:\arc" is
                                                            // kept as it is.
                                                            int i = tempPath.IndexOf("\\", tempPath.Length - 1);
                                                            if (i == -1)
                                                                i = tempPath.Length;
                                                            if (i != -1)
                                                            {
                                                                tempPath = tempPath.Substring(0, i);
                                                                string strTemp = tempPath + "\\2b7e2445274c5f46e875dc6cfbef1664\\";
                                                                strTemp += StrFileNameTemp;
                                                                if (File.Exists(strTemp))
                                                                    StrFileName = strTemp;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Looks next to the mailbox file. For example
                                                            // "D:\arc\box.mbox" is checked as
                                                            // "D:\arc\2b7e2445274c5f46e875dc6cfbef1664\a.pdf".
                                                            nIndex = tempPath.LastIndexOf("\\");
                                                            if (nIndex != -1)
                                                            {
                                                                tempPath = tempPath.Substring(0, nIndex);
                                                                string strTemp = tempPath + "\\2b7e2445274c5f46e875dc6cfbef1664\\";
                                                                strTemp += StrFileNameTemp;
                                                                if (File.Exists(strTemp))
                                                                    StrFileName = strTemp;
                                                                else
                                                                {
                                                                    // Next cuts the folder at its first "_files" and
                                                                    // looks there. For example "D:\x_files\sub" leads to
                                                                    // "D:\x_files\a.pdf".
                                                                    nIndex = tempPath.IndexOf("_files");
                                                                    if (nIndex != -1)
                                                                    {
                                                                        tempPath = tempPath.Substring(0, nIndex);
                                                                        strTemp = tempPath + "_files\\";
                                                                        strTemp += StrFileNameTemp;
                                                                        if (File.Exists(strTemp))
                                                                            StrFileName = strTemp;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // An empty entry is added when nothing was found. It
                                                    // is skipped later by File.Exists, so this list gets
                                                    // one entry for each header.
                                                    objFileLocation.Add(StrFileName);
                                                    // Removes the text from the header through the
                                                    // closing quote, so a new search from the start
                                                    // finds the next header. Without this removal the
                                                    // loop would find the same header forever.
                                                    bufferstring = bufferstring.Remove(strIndex, strstartEndIndex - strIndex + 1);
                                                    fromIndex = 0;
                                                }
                                            }
                                            

                                            if (bufferstring.IndexOf("content-TYPE:", 0) != -1)
                                            {
                                                int fromIndex = 0;
                                                while (true)
                                                {
                                                    int strIndex = bufferstring.IndexOf("content-TYPE:", fromIndex);

                                                    if (strIndex == -1)
                                                        break;
                                                    string StrFileName = string.Empty;

                                                    // The name starts at strIndex + 18, because the
                                                    // Remove below drops everything through
                                                    // strstartIndex. It ends at the next colon after
                                                    // that point.
                                                    int strstartIndex = strIndex + 17;
                                                    int strstartEndIndex = bufferstring.IndexOf(':', strstartIndex + 1);

                                                    if ((strstartIndex == -1) || (strstartEndIndex == -1))
                                                        break;

                                                    StrFileName = bufferstring.Substring(0, strstartEndIndex);
                                                    StrFileName = StrFileName.Remove(0, strstartIndex + 1);
                                                    int nNameIndex = StrFileName.LastIndexOfAny(new char[] { '\\', '/', ':' });
                                                    if (nNameIndex != -1)
                                                        StrFileName = StrFileName.Remove(0, nNameIndex + 1);


                                                    // The same folder search as above, but with Field_16
                                                    // and Field_17. An entry is added here only when the
                                                    // file exists.
                                                    string tempPath = m_OutputFileLocation;  
                                                    FileAttributes attr = File.GetAttributes(tempPath);
                                                    if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
                                                    {
                                                        int i = tempPath.IndexOf("\\", tempPath.Length - 1);
                                                        if (i == -1)
                                                            i = tempPath.Length;
                                                        if (i != -1)
                                                        {
                                                            tempPath = tempPath.Substring(0, i);
                                                            string strTemp = tempPath + StringDecryption.Field_16;
                                                            strTemp += StrFileName;
                                                            if (File.Exists(strTemp))
                                                            {
                                                                StrFileName = strTemp;
                                                                objFileLocation.Add(StrFileName);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        int nIndex = tempPath.LastIndexOf("\\");
                                                        if (nIndex != -1)
                                                        {
                                                            tempPath = tempPath.Substring(0, nIndex);
                                                            string strTemp = tempPath + StringDecryption.Field_16;
                                                            strTemp += StrFileName;
                                                            if (File.Exists(strTemp))
                                                            {
                                                                StrFileName = strTemp;
                                                                objFileLocation.Add(StrFileName);
                                                            }
                                                            else
                                                            {
                                                                nIndex = tempPath.IndexOf("_files");
                                                                if (nIndex != -1)
                                                                {
                                                                    tempPath = tempPath.Substring(0, nIndex);
                                                                    strTemp = tempPath + StringDecryption.Field_17;
                                                                    strTemp += StrFileName;
                                                                    if (File.Exists(strTemp))
                                                                    {
                                                                        StrFileName = strTemp;
                                                                        objFileLocation.Add(StrFileName);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // Removes the header through that colon and the 36
                                                    // characters after it before searching again from
                                                    // the start.
                                                    bufferstring = bufferstring.Remove(strIndex, strstartEndIndex - strIndex + 1 + 36);
                                                    fromIndex = 0;
                                                }
                                            }
                                            // Written back as UTF-8, as it was read, so non-ASCII
                                            // text in the rewritten message survives the reload.
                                            File.WriteAllBytes(m_TempFileName, Encoding.UTF8.GetBytes(bufferstring));
                                            // The rewritten text is loaded as a fresh message in
                                            // place of the reader's, and each file found is
                                            // attached. Any failure in this block is swallowed and
                                            // leaves message as it was at that point.
                                            message = Aspose.Email.MailMessage.Load(m_TempFileName);
                                            for (int j = 0; j < objFileLocation.Count; j++)
                                                if (File.Exists(objFileLocation[j]))
                                                {
                                                    Aspose.Email.Attachment attachment = new Aspose.Email.Attachment(objFileLocation[j]);
                                                    message.Attachments.Add(attachment);
                                                }
                                        }
                                    }
                                    catch { }
                                }
                                // A round trip through MapiMessage with TNEF turned off produces
                                // the message that is shown. The break then ends the scan.
                                MapiMessage mapiMessage = MapiMessage.FromMailMessage(message);

                                MailConversionOptions options = new MailConversionOptions();
                                options.ConvertAsTnef = false;
                                objmessage = mapiMessage.ToMailMessage(options);
                                break;
                            }
                        }

                        // Only counted messages raise Count, so Count and m_RowIndex number the
                        // same filtered sequence.
                        if (AddMailFlag == true)
                            Count++;
                        // Progress is reported after every message, skipped ones included. Because
                        // the update goes through Invoke, the worker waits for the UI thread each
                        // time.
                        m_SetProgress(Count);
                        // A failed read is retried once before the error reaches the catch below.
                        try
                        {
                            message = reader.ReadNextMessage();
                        }
                        catch
                        {
                            message = reader.ReadNextMessage();
                        }
                    }
                    // A step that fails leaves the count short of the clicked row, so the scan
                    // ends here rather than handling the same message again.
                    catch
                    {
                        break;
                    }
                }
                // Deletes the file m_TempFileName names; when this scan wrote none, that is the
                // name left from an earlier scan.
                if (File.Exists(m_TempFileName)) File.Delete(m_TempFileName);
                objFileStream.Close();
                reader.Dispose();
                // Stored even when it is null, after a stop request or when no message matched;
                // DisplayMail is called either way.
                m_CurrentMessage = objmessage;
                DisplayMail(m_RowIndex);
                
            }
            catch
            {
                // Only the stream is closed on this path; the reader is not disposed.
                if (objFileStream != null)
                    objFileStream.Close();
            }
        }
        /// <summary>
        /// Maps a clicked grid row to a message and starts showing it. Any failure, including a row
        /// with no "Message ID" column, makes the click do nothing.
        /// </summary>
        private void OnRowClicked(object obj, DataGridViewCellEventArgs e)
        {
            try
            {
                try
                {
                    // Before the first scan m_MailThread is null; the exception this raises is
                    // caught and the click goes on.
                    if (m_MailThread.IsAlive)
                    {
                        if (m_preRow == e.RowIndex)
                            return;
                        else
                            m_MailThread.Abort();
                    }
                }
                catch { }
                // Looks for the column named "Message ID". If there is none, iColumn ends equal to
                // the column count and the cell lookup below throws.
                int NoOfColumn = m_DataGridView.ColumnCount;
                int iColumn = -1;

                for (iColumn = 0; iColumn < NoOfColumn; iColumn++)
                {
                    string strColumScroll = m_DataGridView.Columns[iColumn].Name;

                    if (strColumScroll == "Message ID")
                    {
                        break;
                    }
                }
                string strMsgID = m_DataGridView.Rows[e.RowIndex].Cells[iColumn].Value.ToString();

                // Message IDs are 1-based; an ID below 1 is ignored.
                int iMessageID = Convert.ToInt32(strMsgID);

                if ((iMessageID - 1) >= 0)
                    if (m_IsMulti)
                    {
                        // Example: ID 3 selects lstFiles[2], and if m_FileIndex[2] is 5, message 4
                        // (0-based) of that file is shown.
                        iMessageID = iMessageID - 1;
                        int iMsgIndex = m_FileIndex[iMessageID];
                        iMsgIndex = iMsgIndex - 1;
                        DisplayExistedMail(iMessageID, iMsgIndex, e.RowIndex);
                        return;
                        
                    }
                    else
                    {
                        // The single-file path records the row here; the multi-file path records
                        // it in setdata.
                        m_preRow = e.RowIndex;
                        iMessageID = iMessageID - 1;
                        DisplayClickedMail(iMessageID);
                    }
            }
            catch { }
        }
        /// <summary>
        /// While m_ConvertThread is alive the click is refused. That thread goes on while the error
        /// box is open: it is not suspended, as it may hold a lock.
        /// </summary>
        private void DisplayClickedMail(int a_index)
        {
            try
            {
                try
                {
                    // When m_ConvertThread is null, the exception is caught and the request goes
                    // ahead.
                    if (m_ConvertThread.IsAlive)
                    {
                        string strmessage = StringDecryption.Field_2;
                        MessageBoxButtons btnmessage = MessageBoxButtons.OK;
                        DialogResult result = MessageBox.Show(strmessage, m_wndow_caption, btnmessage, MessageBoxIcon.Error);
                        return;
                    }
                }
                catch { }
                // The stop flag and the old message are reset before the scan starts, so the new
                // worker does not stop at once and the old message is not shown.
                m_Convertcomplete = false;
                m_ScannedLabel.Visible = true;
                m_CurrentMessage = null;
                m_RowIndex = a_index;
                if (m_BufferList.Count > 0)
                {
                    DisplayMail(a_index);
                    return;
                }
                // Each request gets a new thread, and m_MailThread then refers to it for
                // OnRowClicked's alive check.
                m_MailThread = new Thread(new ThreadStart(m_Convert));
                m_MailThread.Start();
            }
            catch { }
        }
        /// <summary>
        /// Writes "Field_3 count Field_4 target" to the scan label, marshalling onto the UI thread
        /// when called from the worker.
        /// </summary>
        private void m_SetProgress(int a_index)
        {
            try
            {

                if (!this.m_ScannedLabel.InvokeRequired)
                {
                    // Example: with m_RowIndex 9 and a_index 4, the label shows 4 and then 10.
                    int cout = m_RowIndex + 1;
                    m_ScannedLabel.Text = string.Empty;
                    m_ScannedLabel.Text = StringDecryption.Field_3 + a_index.ToString() + StringDecryption.Field_4 + cout.ToString();
                }
                else
                {
                    // Invoke is synchronous, so m_Convert pauses until the label has been updated.
                    SETTEXT d = new SETTEXT(m_SetProgress);
                    object[] arr = new object[1];
                    arr[0] = a_index;
                    object p = this.Invoke(d, arr);
                }
            }
            catch { }

        }
        /// <summary>
        /// Runs setdata on the thread that owns m_EmailLabel. Any exception from it is swallowed.
        /// </summary>
        private void DisplayExistedMail(int a_index, int MsgID, int rowid)
        {
            try
            {
                if (!this.m_EmailLabel.InvokeRequired)
                {
                    setdata(a_index, MsgID, rowid);
                }
                else
                {
                    SETDATA mydel = new SETDATA(DisplayExistedMail);
                    object[] arr = new object[3];
                    arr[0] = a_index;
                    arr[1] = MsgID;
                    arr[2] = rowid;
                    object p = this.Invoke(mydel, arr);

                }
            }
            catch { }
        }
        /// <summary>
        /// The components container is disposed only on an explicit dispose; the base class handles
        /// the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        /// <summary>
        /// Sets the window title again through CheckWindowsVersion, clears the tree and records the
        /// current control sizes and the tab's X position.
        /// </summary>
        private void OnSize(object obj, EventArgs e)
        {

            try
            {
                bool bCheck = CheckWindowsVersion();
                CheckForAnyApplication();
                m_TreeView.Nodes.Clear();
                m_previouswdt = m_DataGridView.Width;
                m_previousleftpanelwdt = m_labelwedth.Width;
                m_previouswebwdt = m_Browser.Width;
                m_prevcoltab = m_ColTabmainPanel.Width;
                m_prevAllPannelswdt = m_AllPanels.Width;
                m_prevTabControlwdt = m_TabControl.Width;
                m_prevMainForm = this.Width;
                Point pt = m_TabLocation.Location;
                m_prevTabX = pt.X;
                m_preTabPanelX = pt.X;
                          
            }
            catch { }
        }
        /// <summary>
        /// Always returns true. The work lies in its side effects: the two flags, both caption
        /// fields, the form title and the grid's enabled state.
        /// </summary>
        private bool CheckWindowsVersion()
        {
            m_blegecy = true;
            m_IsPrinting = true;

            // The key name is the UTF-8 bytes of Field_5, each XORed with 10 by GetBytes and
            // turned back into a string.
            byte[] bval = System.Text.Encoding.UTF8.GetBytes(StringDecryption.Field_5);
            byte[] bfinalstr = GetBytes(bval, 10);
            m_wndow_key = System.Text.Encoding.UTF8.GetString(bfinalstr);
            RegistryKey rkey = null;
            try
            {

                // Opens the key under HKEY_CLASSES_ROOT read-only. A missing key, or any
                // exception, leaves both flags true.
                rkey = Registry.ClassesRoot.OpenSubKey(m_wndow_key);
                if (rkey != null)
                {
                    object objtemp = rkey.GetValue(StringDecryption.Field_6);

                    if (objtemp != null)
                    {
                        // An empty string is treated the same as a missing value.
                        if (objtemp.ToString() != "")
                        {
                            m_blegecy = false;
                            m_IsPrinting = false;
                          
                            objtemp = rkey.GetValue(StringDecryption.Field_7);
                            if (objtemp != null)
                                if (objtemp.ToString() != "")
                                {
                                    string strTemp = string.Empty;
                                    strTemp = objtemp.ToString();
                                    // Field_8 keeps m_IsPrinting false and Field_9 sets it true;
                                    // any other value leaves it false.
                                    if (strTemp == StringDecryption.Field_8)
                                        m_IsPrinting = false;
                                    else if (strTemp == StringDecryption.Field_9)
                                        m_IsPrinting = true;
                                }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

           
            // m_wndow_caption is Field_13 in both branches; only the form title differs.
            if (m_blegecy)
            {
                m_wndow_caption = StringDecryption.Field_13;
                m_wndow_Caption_Ajax = StringDecryption.Field_10;
            }
            else
            {
                m_wndow_caption = StringDecryption.Field_13;
                if(m_IsPrinting)
                    m_wndow_Caption_Ajax = StringDecryption.Field_11;
                else
                     m_wndow_Caption_Ajax = StringDecryption.Field_12;
                // The grid is disabled only in the branch where the registry value was found.
                m_GvPrintList.Enabled = false;

            }
            this.Text = m_wndow_Caption_Ajax;
            return true;

        }
        /// <summary>
        /// A separator is added to the folder so that "C:\arc" matches "C:\arc\a.pdf" but not
        /// "C:\archive\a.pdf". The match ignores case, and GetFullPath resolves "..", so
        /// "C:\arc\..\x" fails. Any exception, such as from an invalid path, returns false.
        /// </summary>
        private static bool IsInsideFolder(string a_path, string a_folder)
        {
            try
            {
                string root = Path.GetFullPath(a_folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return Path.GetFullPath(a_path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// XORs each byte with iValue into a new array of the same length. Applying it twice with
        /// the same value restores the input. With iValue from 0 to 255 the result always fits in a
        /// byte; larger values can make Convert.ToByte throw OverflowException.
        /// </summary>
        public byte[] GetBytes(byte[] szData, int iValue)
        {
            byte[] iData = new byte[szData.Length];
            for (int i = 0; i < szData.Length; i++)
                iData[i] = Convert.ToByte(szData[i] ^ iValue);

            return iData;
        }
    }
}
