// Stand-in for Aspose.Email (paid, not served), namespace Aspose.Email.Storage.Mbox: mboxrd reader and
// writer. Messages are parsed and written by MimeKit; the "From " separators and the ">From " quoting are
// handled here line by line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;

namespace Aspose.Email.Storage.Mbox
{
    public class MboxrdStorageReader : IDisposable
    {
        private readonly Stream oStream;
        private readonly bool blLeaveOpen;

        public MboxrdStorageReader(Stream stream, bool leaveOpen) { oStream = stream; blLeaveOpen = leaveOpen; }

        /// <summary>
        /// Reads one byte line (with its line end) at the stream's position; null at the end of the stream.
        /// The stream is read byte by byte, so its position is always just after the returned line.
        /// </summary>
        private byte[] ReadLine()
        {
            List<byte> lstLine = new List<byte>();
            int iByte;
            while ((iByte = oStream.ReadByte()) != -1)
            {
                lstLine.Add((byte)iByte);
                if (iByte == '\n')
                    break;
            }
            return lstLine.Count == 0 ? null : lstLine.ToArray();
        }

        private static bool StartsWith(byte[] bLine, int iOffset, string strText)
        {
            if (bLine.Length < iOffset + strText.Length)
                return false;
            for (int i = 0; i < strText.Length; i++)
                if (bLine[iOffset + i] != strText[i])
                    return false;
            return true;
        }

        /// <summary>
        /// Returns the message that starts at the current position and leaves the stream at the start of
        /// the next "From " separator line (or at the end). Returns null at the end of the stream, and when the
        /// first non-blank line is no "From " separator (a single-message file), with the position unchanged.
        /// </summary>
        public MailMessage ReadNextMessage()
        {
            long lStart = oStream.Position;
            byte[] bLine;
            do
                bLine = ReadLine();
            while (bLine != null && bLine.All(b => b == '\r' || b == '\n'));
            if (bLine == null || !StartsWith(bLine, 0, "From "))
            {
                oStream.Position = lStart;
                return null;
            }
            using (MemoryStream msMessage = new MemoryStream())
            {
                int iLastBlank = 0;
                while (true)
                {
                    long lLineStart = oStream.Position;
                    bLine = ReadLine();
                    if (bLine == null)
                        break;
                    if (StartsWith(bLine, 0, "From "))
                    {
                        oStream.Position = lLineStart;
                        break;
                    }
                    // mboxrd: ">From ", ">>From ", ... lose one '>'.
                    int iQuotes = 0;
                    while (iQuotes < bLine.Length && bLine[iQuotes] == '>')
                        iQuotes++;
                    int iSkip = iQuotes > 0 && StartsWith(bLine, iQuotes, "From ") ? 1 : 0;
                    msMessage.Write(bLine, iSkip, bLine.Length - iSkip);
                    iLastBlank = bLine.All(b => b == '\r' || b == '\n') ? bLine.Length : 0;
                }
                // The blank line before the next separator belongs to the mbox format, not to the message.
                msMessage.SetLength(msMessage.Length - iLastBlank);
                msMessage.Position = 0;
                try
                {
                    return new MailMessage(MimeMessage.Load(msMessage));
                }
                catch (FormatException)
                {
                    return new MailMessage();
                }
            }
        }

        public void Dispose()
        {
            if (!blLeaveOpen)
                oStream.Dispose();
        }
    }

    public class MboxStorageWriter : IDisposable
    {
        protected Stream oStream;
        protected bool blLeaveOpen;

        /// <summary>Appends a "From sender date" separator line, the message with mboxrd quoting, and a blank line.</summary>
        public void WriteMessage(MailMessage message)
        {
            string strSender = message.oMime.From.Mailboxes.FirstOrDefault()?.Address;
            DateTimeOffset dtDate = message.oMime.Date == DateTimeOffset.MinValue ? DateTimeOffset.Now : message.oMime.Date;
            string strSeparator = "From " + (string.IsNullOrEmpty(strSender) ? "MAILER-DAEMON" : strSender.Replace(' ', '_')) + " "
                + dtDate.UtcDateTime.ToString("ddd MMM dd HH:mm:ss yyyy", CultureInfo.InvariantCulture) + "\n";
            FormatOptions oFormat = FormatOptions.Default.Clone();
            oFormat.NewLineFormat = NewLineFormat.Unix;
            byte[] bMessage;
            using (MemoryStream ms = new MemoryStream())
            {
                message.oMime.WriteTo(oFormat, ms);
                bMessage = ms.ToArray();
            }
            using (MemoryStream msOut = new MemoryStream())
            {
                byte[] bSeparator = Encoding.ASCII.GetBytes(strSeparator);
                msOut.Write(bSeparator, 0, bSeparator.Length);
                int iLineStart = 0;
                while (iLineStart < bMessage.Length)
                {
                    int iLineEnd = Array.IndexOf(bMessage, (byte)'\n', iLineStart);
                    iLineEnd = iLineEnd < 0 ? bMessage.Length : iLineEnd + 1;
                    int iQuotes = iLineStart;
                    while (iQuotes < iLineEnd && bMessage[iQuotes] == '>')
                        iQuotes++;
                    if (iLineEnd - iQuotes >= 5 && Encoding.ASCII.GetString(bMessage, iQuotes, 5) == "From ")
                        msOut.WriteByte((byte)'>');
                    msOut.Write(bMessage, iLineStart, iLineEnd - iLineStart);
                    iLineStart = iLineEnd;
                }
                if (bMessage.Length > 0 && bMessage[bMessage.Length - 1] != '\n')
                    msOut.WriteByte((byte)'\n');
                msOut.WriteByte((byte)'\n');
                msOut.WriteTo(oStream);
            }
            oStream.Flush();
        }

        public void Dispose()
        {
            if (!blLeaveOpen)
                oStream.Dispose();
        }
    }

    public class MboxrdStorageWriter : MboxStorageWriter
    {
        public MboxrdStorageWriter(string strPath, bool leaveOpen) { oStream = new FileStream(strPath, FileMode.Create, FileAccess.Write); }
        public MboxrdStorageWriter(Stream stream, bool leaveOpen) { oStream = stream; blLeaveOpen = leaveOpen; }
    }
}
