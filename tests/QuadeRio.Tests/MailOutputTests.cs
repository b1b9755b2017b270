/*
 * Runs the conversion window's mail outputs (MSG, EML, HTML and MBOX) and parses what they wrote
 * with MsgReader, MimeKit and Aspose's mbox reader. Convert builds a fresh sample folder and
 * output folder, runs the chosen type and returns every written file. The tests then check both
 * where the files land and what they hold. Subjects serve as keys throughout, so each sample item
 * must come back under its own subject exactly once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Email.Storage.Mbox;
using MimeKit;
using Xunit;

namespace QuadeRio.Tests
{
    /// <summary>
    /// Outputs 1 to 4 of the conversion window (MSG, EML, HTML, MBOX), each run from its Start on the
    /// sample folder: three mbox messages (the second with report.txt), one single-message file and
    /// two vCards.
    /// </summary>
    public class MailOutputTests
    {
        /// <summary>
        /// Listed in ordinal order, the order Names gives the Inbox.mbox files in, since each of
        /// those names begins with its subject.
        /// </summary>
        static readonly string[] arrInbox = { "Labelled message", "Report with attachment", "Third plain message" };

        /// <summary>
        /// Mails the mbox reader rewrites before loading: one with a non-ASCII body and a message.eml part
        /// whose file lies in ATTCH beside the mbox, one whose X-KLM-AttachmentNames header names a file in
        /// XATTCHHMENTS, and one with a body shorter than five characters.
        /// </summary>
        const string strMarkedMbox =
            "From ann@example.com Fri Jan 10 10:00:00 2020\nFrom: Ann <ann@example.com>\nSubject: Forward holder\n" +
            "MIME-Version: 1.0\nContent-Type: multipart/mixed; boundary=\"b3\"\n\n--b3\nContent-Type: text/plain; charset=utf-8\n" +
            "Content-Transfer-Encoding: 8bit\n\nGrüße aus Köln\n--b3\nContent-Type: message/rfc822; NAME=\"message.eml\"\n\n" +
            "Subject: Inner\n\nInner body\n--b3--\n\n" +
            "From ann@example.com Sat Jan 11 10:00:00 2020\nFrom: Ann <ann@example.com>\nSubject: Named attachments\n" +
            "Content-Type: text/plain; charset=windows-1251\nX-KLM-AttachmentNames: notes.txt:0f8fad5b-d9cb-469f-a165-70867728950e\n\nNames body\n\n" +
            "From ann@example.com Sun Jan 12 10:00:00 2020\nFrom: Ann <ann@example.com>\nSubject: Short\n\nHi\n\n";

        /// <summary>
        /// Converts a new sample folder to the given type into a new output folder. Returns the files
        /// written: those below the output and those beside it, whose names the single-message reader
        /// builds from hidden-string tokens (GAPS §4). strMirror is the output's copy of the source folder.
        /// </summary>
        static string[] Convert(int iType, out string strMirror, string strFolder = null)
        {
            strFolder = strFolder ?? Samples.Folder();
            string strOutput = Path.Combine(Path.GetTempPath(), "quaderio-out-" + Guid.NewGuid().ToString("N"));
            Runs.InConversionWindow(strFolder, frmControl => Runs.Start(frmControl, iType, strOutput.Replace('/', '\\')));
            strMirror = Path.Combine(strOutput, Path.GetFileName(strFolder));
            // The pattern "?*" needs at least one character after the output folder's name, so for
            // an output named quaderio-out-x a file quaderio-out-xA beside it is taken; GetFiles
            // returns no folders.
            return Directory.GetFiles(strOutput, "*", SearchOption.AllDirectories)
                .Concat(Directory.GetFiles(Path.GetDirectoryName(strOutput), Path.GetFileName(strOutput) + "?*")).ToArray();
        }

        static string[] Names(string strFolder, string strPattern)
        {
            // Only the folder's own files are listed, as bare names in ordinal order, so
            // comparisons with fixed arrays are stable.
            return Directory.GetFiles(strFolder, strPattern).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void MsgOutputWritesAMessageFilePerMailAndAContactFilePerVCard()
        {
            string[] arrFiles = Convert(1, out string strMirror);

            // A mail's file is named by its subject and date.
            Assert.Equal(arrInbox, Names(Path.Combine(strMirror, "Inbox.mbox"), "*.MSG").Select(n => n.Split('_')[0]));
            // The two vCards become two contact files at the root of the folder copy, not under
            // Inbox.mbox.
            Assert.Equal(2, Names(strMirror, "contacts*.msg").Length);
            // Every written file must open as an MSG, and keying by subject makes any repeated
            // subject throw.
            Dictionary<string, MsgReader.Outlook.Storage.Message> dictRead = arrFiles.Select(f => new MsgReader.Outlook.Storage.Message(f)).ToDictionary(m => m.Subject);
            // Six subjects: the three Inbox mails, the single message and the two contacts.
            Assert.Equal(arrInbox.Concat(new[] { "Single message", "Grace Green", "Henry Hill" }).OrderBy(s => s), dictRead.Keys.OrderBy(s => s));
            Assert.Equal("carol@example.com", dictRead["Report with attachment"].Sender.Email);
            Assert.Equal(new[] { "report.txt" }, dictRead["Report with attachment"].Attachments.Cast<MsgReader.Outlook.Storage.Attachment>().Select(a => a.FileName));
            Assert.Equal("frank@example.com", dictRead["Single message"].Sender.Email);
            Assert.Equal("henry@example.com", dictRead["Henry Hill"].Contact.Email1EmailAddress);
            // Each Message is disposable and is disposed once all checks are done.
            foreach (MsgReader.Outlook.Storage.Message msg in dictRead.Values)
                msg.Dispose();
        }

        [Fact]
        public void EmlOutputParsesBackToTheSameSubjectSenderAndBody()
        {
            string[] arrFiles = Convert(2, out string strMirror);

            // The three Inbox mails give three EML files in the Inbox.mbox folder of the copy.
            Assert.Equal(3, Names(Path.Combine(strMirror, "Inbox.mbox"), "*.EML").Length);
            Dictionary<string, MimeMessage> dictRead = arrFiles.Select(f => MimeMessage.Load(f)).ToDictionary(m => m.Subject);
            // Six distinct subjects, so the single message and both contacts come back as EML too.
            Assert.Equal(6, dictRead.Count);
            Assert.Equal("carol@example.com", dictRead["Report with attachment"].From.Mailboxes.Single().Address);
            // Carriage returns are dropped before comparing, so the check holds for either line
            // ending; the second body line, which begins with "From", must come back unchanged.
            Assert.Equal("Second body\nFrom the quoted line", dictRead["Report with attachment"].TextBody.Replace("\r", "").Trim());
            Assert.Equal("report.txt", dictRead["Report with attachment"].Attachments.Single().ContentDisposition.FileName);
            Assert.Equal("Single body", dictRead["Single message"].TextBody.Trim());
            // A contact's EML carries the contact's address as its sender.
            Assert.Equal("grace@example.com", dictRead["Grace Green"].From.Mailboxes.Single().Address);
        }

        [Fact]
        public void EmlOutputKeepsNonAsciiAndShortMailsAndAddsTheFilesTheirMarkersName()
        {
            // Samples.Folder is given the two extra paths, so their folders exist before the files
            // are written into them.
            string strFolder = Samples.Folder("ATTCH/message.eml", "XATTCHHMENTS/notes.txt");
            File.WriteAllText(Path.Combine(strFolder, "Marked.mbox"), strMarkedMbox);
            // This file's text, not the inline "Inner body" part of the mbox mail, is what must
            // end up attached.
            File.WriteAllText(Path.Combine(strFolder, "ATTCH", "message.eml"), "Subject: Kept inner\r\n\r\nKept body\r\n");
            File.WriteAllText(Path.Combine(strFolder, "XATTCHHMENTS", "notes.txt"), "Notes text");
            Dictionary<string, MimeMessage> dictRead = Convert(2, out string strMirror, strFolder).Select(f => MimeMessage.Load(f)).ToDictionary(m => m.Subject);

            // The utf-8, 8bit body must keep its non-ASCII letters.
            Assert.Equal("Grüße aus Köln", dictRead["Forward holder"].TextBody.Trim());
            // The single attachment is cast to MimePart, so it must not come back as a
            // MessagePart; its content must hold the ATTCH file's body.
            using (StreamReader srKept = new StreamReader(((MimePart)dictRead["Forward holder"].Attachments.Single()).Content.Open()))
                Assert.Contains("Kept body", srKept.ReadToEnd());
            // notes.txt comes from the X-KLM-AttachmentNames header together with the file in
            // XATTCHHMENTS.
            Assert.Equal("notes.txt", dictRead["Named attachments"].Attachments.Single().ContentDisposition.FileName);
            // A body of two characters, under five, must still be kept.
            Assert.Equal("Hi", dictRead["Short"].TextBody.Trim());
        }

        [Fact]
        public void HtmlOutputShowsTheHeaderBlockAndTheBody()
        {
            string[] arrTexts = Convert(3, out string strMirror).Select(File.ReadAllText).ToArray();

            // Three HTML files under Inbox.mbox, and six in all.
            Assert.Equal(3, Names(Path.Combine(strMirror, "Inbox.mbox"), "*.HTML").Length);
            Assert.Equal(6, arrTexts.Length);
            string strReport = File.ReadAllText(Directory.GetFiles(Path.Combine(strMirror, "Inbox.mbox"), "Report with attachment_*.HTML").Single());
            // The DATE label is followed by two spaces and then text holding 2020 before the next
            // tag.
            Assert.Matches("<B>DATE</B>  [^<]*2020", strReport);
            foreach (string strLine in new[] { "<B>FROM</B>  Carol <carol@example.com>", "<B>TO</B>  Bob <bob@example.com>",
                "<B>SUBJECT</B>  Report with attachment", "<B>ATTACHMENTS</B>  report.txt", "Second body" })
                Assert.Contains(strLine, strReport);
            // The single-message reader's header labels are hidden strings; the addresses stand unescaped in it.
            Assert.Single(arrTexts, t => t.Contains("Frank <frank@example.com>") && t.Contains("Bob <bob@example.com>") && t.Contains("Single body"));
            // A contact's HTML uses lower-case bold labels, unlike the upper-case labels in the
            // mbox mails' files.
            Assert.Single(arrTexts, t => t.Contains("<b>Subject</b>: Henry Hill") && t.Contains("<b>Email:  </b>henry@example.com"));
        }

        [Fact]
        public void MboxOutputHoldsEveryMessageReadableByTheMboxReader()
        {
            List<string[]> lstMailboxes = new List<string[]>();
            // Every written file is opened as an mboxrd store and read until ReadNextMessage
            // returns null.
            foreach (string strFile in Convert(4, out string strMirror))
                using (MboxrdStorageReader reader = new MboxrdStorageReader(File.OpenRead(strFile), false))
                {
                    List<Aspose.Email.MailMessage> lstMessages = new List<Aspose.Email.MailMessage>();
                    for (Aspose.Email.MailMessage msg = reader.ReadNextMessage(); msg != null; msg = reader.ReadNextMessage())
                        lstMessages.Add(msg);
                    // Only the file holding the report mail checks its sender and attachment;
                    // SingleOrDefault also fails if that mail appears twice in one file.
                    Aspose.Email.MailMessage msgReport = lstMessages.SingleOrDefault(m => m.Subject == "Report with attachment");
                    if (msgReport != null)
                    {
                        Assert.Equal("carol@example.com", msgReport.From.Address);
                        Assert.Equal(new[] { "report.txt" }, msgReport.Attachments.Select(a => a.Name));
                    }
                    lstMailboxes.Add(lstMessages.Select(m => m.Subject).ToArray());
                }

            // Exactly one file may hold all three Inbox subjects, and exactly one the single
            // message.
            Assert.Single(lstMailboxes, s => arrInbox.All(s.Contains));
            Assert.Single(lstMailboxes, s => s.Contains("Single message"));
            // The contacts' file holds just the two cards, Grace before Henry.
            Assert.Equal(new[] { "Grace Green", "Henry Hill" }, Assert.Single(lstMailboxes, s => s.Contains("Grace Green")));
            // Six messages across all files, so no item was written twice.
            Assert.Equal(6, lstMailboxes.Sum(s => s.Length));
        }

        [Fact]
        public void MboxOutputOfAnMboxAloneIsAnMboxFile()
        {
            string strFolder = Samples.Folder();
            // With the single-message file and contacts.csv gone, only the mbox's mails remain to
            // convert.
            File.Delete(Path.Combine(strFolder, "Single.eml"));
            File.Delete(Path.Combine(strFolder, "contacts.csv"));

            // Exactly one file must be written, and lower-casing lets the .mbox ending match in
            // any case.
            Assert.EndsWith(".mbox", Assert.Single(Convert(4, out string strMirror, strFolder)).ToLowerInvariant());
        }
    }
}
