// Stand-in for Aspose.Email (paid, not served), namespace Aspose.Email.Printing: MailPrinter is a renderer;
// here it writes the message's text (header lines, then the body as text) to the path.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Aspose.Email.Printing
{
    public enum PrintFormat { XPS, Xps = XPS, Tiff }
    [Flags] public enum MessageFormattingFlags { None = 0 }

    public class MailPrinter
    {
        public MessageFormattingFlags FormattingFlags { get; set; }

        /// <summary>
        /// eFormat and FormattingFlags are never read, so the file is always UTF-8 text without a
        /// byte order mark, where the library renders an XPS document or a TIFF image as asked.
        /// </summary>
        public void Print(MailMessage message, string strPath, PrintFormat eFormat)
        {
            StringBuilder sb = new StringBuilder();
            Action<string, string> Line = (strLabel, strValue) => { if (!string.IsNullOrEmpty(strValue)) sb.Append(strLabel).Append(": ").Append(strValue).Append("\r\n"); };
            Line("From", message.From.ToString());
            Line("Sent", message.Date == DateTime.MinValue ? "" : message.Date.ToString());
            Line("To", message.To.ToString());
            Line("Cc", message.CC.ToString());
            Line("Subject", message.Subject);
            Line("Attachments", string.Join(", ", message.Attachments.Select(a => a.Name)));
            sb.Append("\r\n");
            string strHtml = message.HtmlBody;
            if (strHtml != null)
            {
                strHtml = Regex.Replace(strHtml, @"<(style|script|head)[^>]*>.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                strHtml = Regex.Replace(strHtml, @"<br\s*/?>|</p\s*>|</tr\s*>|</div\s*>", "\r\n", RegexOptions.IgnoreCase);
                sb.Append(WebUtility.HtmlDecode(Regex.Replace(strHtml, "<[^>]*>", "")));
            }
            else
                sb.Append(message.oMime.TextBody ?? "");
            File.WriteAllText(strPath, sb.ToString(), new UTF8Encoding(false));
        }
    }
}
