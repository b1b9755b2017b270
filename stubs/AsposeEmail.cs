// Stand-in for Aspose.Email (paid, not served), namespace Aspose.Email: MailMessage wraps a MimeKit
// MimeMessage. MIME parsing and writing go to MimeKit, .msg writing to MsgKit, .msg reading to MsgReader.
// The licence call refuses, as no licence can be checked here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using MimeKit;
using OutlookStorage = MsgReader.Outlook.Storage;

namespace Aspose.Email
{
    /// <summary>
    /// Wraps one MimeKit MimeMessage (oMime) behind the Aspose.Email MailMessage shape. Load checks
    /// the first four bytes for the compound-file signature: a match goes through MsgReader, and
    /// anything else is parsed as MIME. Save picks the output by the SaveOptions type: EML, a
    /// single HTML page, an MHT multipart/related, or a MsgKit .msg for any other type. Attachments
    /// and the address getters build new wrapper objects over oMime on every access. Changes
    /// therefore reach the message only through the property setters or AttachmentCollection.Add,
    /// which write back into the shared MimeMessage.
    /// </summary>
    public class MailMessage
    {
        internal MimeMessage oMime;

        public MailMessage() : this(new MimeMessage()) { }
        internal MailMessage(MimeMessage oMessage) { oMime = oMessage; }

        #region Load / Save
        /// <summary>Reads a MIME file, or an Outlook .msg file (compound file signature) through MsgReader.</summary>
        public static MailMessage Load(string strPath)
        {
            byte[] bData = File.ReadAllBytes(strPath);
            if (bData.Length >= 4 && bData[0] == 0xD0 && bData[1] == 0xCF && bData[2] == 0x11 && bData[3] == 0xE0)
                return FromMsgFile(strPath);
            using (MemoryStream ms = new MemoryStream(bData))
                return new MailMessage(MimeMessage.Load(ms));
        }

        private static MailMessage FromMsgFile(string strPath)
        {
            using (OutlookStorage.Message oMsg = new OutlookStorage.Message(strPath))
            {
                BodyBuilder oBuilder = new BodyBuilder { TextBody = oMsg.BodyText, HtmlBody = oMsg.BodyHtml };
                foreach (object oItem in oMsg.Attachments)
                    if (oItem is OutlookStorage.Attachment oAtt && oAtt.Data != null)
                        oBuilder.Attachments.Add(string.IsNullOrEmpty(oAtt.FileName) ? "attachment" : oAtt.FileName, oAtt.Data);
                MimeMessage oMessage = new MimeMessage { Subject = oMsg.Subject ?? "", Body = oBuilder.ToMessageBody() };
                if (oMsg.Sender != null && !string.IsNullOrEmpty(oMsg.Sender.Email))
                    oMessage.From.Add(new MailboxAddress(oMsg.Sender.DisplayName ?? "", oMsg.Sender.Email));
                foreach (OutlookStorage.Recipient oRcpt in oMsg.Recipients)
                {
                    InternetAddressList lstTarget = oRcpt.Type == MsgReader.Outlook.RecipientType.Cc ? oMessage.Cc
                        : oRcpt.Type == MsgReader.Outlook.RecipientType.Bcc ? oMessage.Bcc : oMessage.To;
                    lstTarget.Add(new MailboxAddress(oRcpt.DisplayName ?? "", oRcpt.Email ?? ""));
                }
                if (oMsg.SentOn.HasValue)
                    oMessage.Date = oMsg.SentOn.Value;
                return new MailMessage(oMessage);
            }
        }

        public void Save(string strPath, SaveOptions options)
        {
            FormatOptions oFormat = FormatOptions.Default.Clone();
            oFormat.NewLineFormat = NewLineFormat.Dos;
            switch (options.eType)
            {
                case MailMessageSaveType.EmlFormat:
                    oMime.WriteTo(oFormat, strPath);
                    break;
                case MailMessageSaveType.HtmlFormat:
                    File.WriteAllText(strPath, ToHtmlPage(), new UTF8Encoding(false));
                    break;
                case MailMessageSaveType.MHtmlFormat:
                    // MHT: one multipart/related message holding the HTML page and the parts it refers to by Content-ID.
                    TextPart oPage = new TextPart("html") { Text = ToHtmlPage() };
                    MultipartRelated oRelated = new MultipartRelated { oPage };
                    foreach (MimeEntity oPart in oMime.BodyParts)
                        if (!string.IsNullOrEmpty(oPart.ContentId) && oPart is MimePart)
                            oRelated.Add(oPart);
                    MimeMessage oMht = new MimeMessage { Subject = oMime.Subject ?? "", Date = oMime.Date, Body = oRelated };
                    oMht.From.AddRange(oMime.From);
                    oMht.To.AddRange(oMime.To);
                    oMht.Cc.AddRange(oMime.Cc);
                    oMht.WriteTo(oFormat, strPath);
                    break;
                default:
                    // Outlook .msg through MsgKit: subject, sender, recipients, text/html bodies, attachments and the
                    // sent date (so PreserveOriginalDates always holds).
                    using (MemoryStream msEml = new MemoryStream())
                    {
                        oMime.WriteTo(oFormat, msEml);
                        msEml.Position = 0;
                        using (FileStream fsMsg = File.Create(strPath))
                            MsgKit.Converter.ConvertEmlToMsg(msEml, fsMsg);
                    }
                    break;
            }
        }

        internal MailMessage Clone()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                oMime.WriteTo(ms);
                ms.Position = 0;
                return new MailMessage(MimeMessage.Load(ms));
            }
        }

        /// <summary>HTML page: a header block (date, from, to, cc, subject, attachment names), then the body.</summary>
        internal string ToHtmlPage()
        {
            StringBuilder sb = new StringBuilder("<html><head><meta charset=\"utf-8\"><title>");
            sb.Append(WebUtility.HtmlEncode(Subject)).Append("</title></head><body>\r\n<table>\r\n");
            Action<string, string> AddRow = (strLabel, strValue) =>
            {
                if (!string.IsNullOrEmpty(strValue))
                    sb.Append("<tr><td><b>").Append(strLabel).Append(":</b></td><td>").Append(WebUtility.HtmlEncode(strValue)).Append("</td></tr>\r\n");
            };
            AddRow("Date", oMime.Date == DateTimeOffset.MinValue ? "" : Date.ToString());
            AddRow("From", From.ToString());
            AddRow("To", To.ToString());
            AddRow("Cc", CC.ToString());
            AddRow("Subject", Subject);
            AddRow("Attachments", string.Join(", ", Attachments.Select(a => a.Name)));
            sb.Append("</table>\r\n<hr>\r\n");
            string strHtml = oMime.HtmlBody;
            if (strHtml != null)
            {
                int iBody = strHtml.IndexOf("<body", StringComparison.OrdinalIgnoreCase);
                int iStart = iBody < 0 ? 0 : strHtml.IndexOf('>', iBody) + 1;
                int iEnd = strHtml.LastIndexOf("</body", StringComparison.OrdinalIgnoreCase);
                sb.Append(iStart > 0 && iEnd > iStart ? strHtml.Substring(iStart, iEnd - iStart) : strHtml.Substring(iStart));
            }
            else
                sb.Append("<pre>").Append(WebUtility.HtmlEncode(oMime.TextBody ?? "")).Append("</pre>");
            return sb.Append("\r\n</body></html>").ToString();
        }
        #endregion

        #region Properties
        public AttachmentCollection Attachments => new AttachmentCollection(this);

        public MailAddress From
        {
            get { MailboxAddress oBox = oMime.From.Mailboxes.FirstOrDefault(); return oBox == null ? new MailAddress("") : new MailAddress(oBox.Address, oBox.Name); }
            set { oMime.From.Clear(); if (value != null) oMime.From.Add(value.ToMailbox()); }
        }

        public MailAddressCollection To { get { return MailAddressCollection.FromList(oMime.To); } set { value.WriteTo(oMime.To); } }
        public MailAddressCollection CC { get { return MailAddressCollection.FromList(oMime.Cc); } set { value.WriteTo(oMime.Cc); } }
        public MailAddressCollection Bcc { get { return MailAddressCollection.FromList(oMime.Bcc); } set { value.WriteTo(oMime.Bcc); } }

        public string Subject { get { return oMime.Subject ?? ""; } set { oMime.Subject = value; } }

        public DateTime Date
        {
            get { return oMime.Date == DateTimeOffset.MinValue ? DateTime.MinValue : oMime.Date.LocalDateTime; }
            set { oMime.Date = new DateTimeOffset(value); }
        }

        /// <summary>Setting it rebuilds the body with the new HTML, keeping the text body and the attachments.</summary>
        public string HtmlBody
        {
            get { return oMime.HtmlBody; }
            set
            {
                BodyBuilder oBuilder = new BodyBuilder { TextBody = oMime.TextBody, HtmlBody = value };
                foreach (MimeEntity oPart in oMime.Attachments.ToList())
                    oBuilder.Attachments.Add(oPart);
                oMime.Body = oBuilder.ToMessageBody();
            }
        }
        #endregion
    }

    public class Attachment
    {
        internal MimeEntity oPart;

        public Attachment(string strPath)
        {
            oPart = new MimePart(MimeTypes.GetMimeType(strPath))
            {
                Content = new MimeContent(new MemoryStream(File.ReadAllBytes(strPath))),
                ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
                ContentTransferEncoding = ContentEncoding.Base64,
                FileName = Path.GetFileName(strPath)
            };
        }

        internal Attachment(MimeEntity oEntity) { oPart = oEntity; }

        public string Name => (oPart as MimePart)?.FileName ?? oPart.ContentType.Name ?? "attachment";
    }

    public class AttachmentCollection : IEnumerable<Attachment>
    {
        private readonly MailMessage oOwner;
        internal AttachmentCollection(MailMessage oMessage) { oOwner = oMessage; }

        public int Count => oOwner.oMime.Attachments.Count();

        /// <summary>Adds the part to the message's multipart/mixed body, wrapping the body in one if needed.</summary>
        public void Add(Attachment attachment)
        {
            Multipart oMixed = oOwner.oMime.Body as Multipart;
            if (oMixed == null || !oMixed.ContentType.IsMimeType("multipart", "mixed"))
            {
                oMixed = new Multipart("mixed");
                if (oOwner.oMime.Body != null)
                    oMixed.Add(oOwner.oMime.Body);
                oOwner.oMime.Body = oMixed;
            }
            oMixed.Add(attachment.oPart);
        }

        public IEnumerator<Attachment> GetEnumerator() => oOwner.oMime.Attachments.Select(e => new Attachment(e)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class MailAddress
    {
        public string Address { get; set; }
        public string DisplayName { get; set; }
        public MailAddress(string strAddress, string strDisplayName = "") { Address = strAddress ?? ""; DisplayName = strDisplayName ?? ""; }
        internal MailboxAddress ToMailbox() => new MailboxAddress(DisplayName, Address);
        public override string ToString() => DisplayName.Length == 0 ? Address : DisplayName + " <" + Address + ">";
    }

    public class MailAddressCollection : List<MailAddress>
    {
        internal static MailAddressCollection FromList(InternetAddressList lstList)
        {
            MailAddressCollection lstRet = new MailAddressCollection();
            lstRet.AddRange(lstList.Mailboxes.Select(b => new MailAddress(b.Address, b.Name)));
            return lstRet;
        }

        internal void WriteTo(InternetAddressList lstList)
        {
            lstList.Clear();
            foreach (MailAddress oAddress in this)
                lstList.Add(oAddress.ToMailbox());
        }

        /// <summary>"a@b.c, Name &lt;d@e.f&gt;" becomes a collection; text that does not parse is kept as one address.</summary>
        public static implicit operator MailAddressCollection(string strList)
        {
            MailAddressCollection lstRet = new MailAddressCollection();
            if (InternetAddressList.TryParse(strList ?? "", out InternetAddressList lstParsed))
                lstRet.AddRange(FromList(lstParsed));
            else if (!string.IsNullOrWhiteSpace(strList))
                lstRet.Add(new MailAddress(strList.Trim()));
            return lstRet;
        }

        public override string ToString() => string.Join(", ", this);
    }

    public enum MailMessageSaveType { EmlFormat, HtmlFormat, MHtmlFormat, OutlookMessageFormatUnicode }

    public class SaveOptions
    {
        internal MailMessageSaveType eType;
        protected SaveOptions(MailMessageSaveType eSaveType) { eType = eSaveType; }
        public static SaveOptions DefaultEml => new SaveOptions(MailMessageSaveType.EmlFormat);
        public static SaveOptions DefaultHtml => new SaveOptions(MailMessageSaveType.HtmlFormat);
        public static SaveOptions DefaultMhtml => new SaveOptions(MailMessageSaveType.MHtmlFormat);
        public static MsgSaveOptions DefaultMsgUnicode => new MsgSaveOptions(MailMessageSaveType.OutlookMessageFormatUnicode);
    }

    public class MsgSaveOptions : SaveOptions
    {
        public MsgSaveOptions(MailMessageSaveType eSaveType) : base(eSaveType) { }
        public bool PreserveOriginalDates { get; set; }
    }

    /// <summary>
    /// SetLicense throws for every stream, including a valid licence, whereas Aspose.Email accepts
    /// a valid licence stream and applies it.
    /// </summary>
    public class License
    {
        /// <summary>Always refuses: there is no licence to check against here.</summary>
        public void SetLicense(Stream stream) { throw new InvalidOperationException("The license is not valid."); }
    }
}

namespace Aspose.Email.Common { internal class CommonPlaceholder { } }
namespace Aspose.Email.Mime { internal class MimePlaceholder { } }
namespace Aspose.Email.Storage { internal class StoragePlaceholder { } }
