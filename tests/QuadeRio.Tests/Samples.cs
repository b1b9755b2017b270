/*
 * Writes the sample inputs the tests convert into a fresh folder under the system temp path and
 * returns that folder's path. Each call writes an mbox of three messages, a single message file
 * and a file of two vCards. It then writes each extra relative path the caller names, creating any
 * subfolder first. Extra names ending in ".mbox" get the mbox text and every other name gets the
 * vCard text, so a caller wanting different content overwrites the file afterwards.
 */
using System;
using System.IO;

namespace QuadeRio.Tests
{
    /// <summary>The inputs the tests convert: made anew in a folder of their own for each test.</summary>
    internal static class Samples
    {
        /// <summary>Three messages: the first names two labels, the second has an attachment.</summary>
        public const string Mbox =
            "From alice@example.com Mon Jan  6 10:00:00 2020\n" +
            "From: Alice <alice@example.com>\nTo: Bob <bob@example.com>\nSubject: Labelled message\n" +
            "Date: Mon, 6 Jan 2020 10:00:00 +0000\nX-EntityID: Work,Family \"value\"\nMIME-Version: 1.0\n" +
            "Content-Type: text/plain; charset=windows-1251\n\nFirst body\n\n" +
            "From carol@example.com Tue Jan  7 11:00:00 2020\n" +
            "From: Carol <carol@example.com>\nTo: Bob <bob@example.com>\nCc: Dave <dave@example.com>\n" +
            "Subject: Report with attachment\nDate: Tue, 7 Jan 2020 11:00:00 +0000\nMIME-Version: 1.0\n" +
            "Content-Type: multipart/mixed; boundary=\"b1\"\n\n--b1\nContent-Type: text/plain; charset=windows-1251\n\n" +
            "Second body\n>From the quoted line\n--b1\nContent-Type: text/plain; name=\"report.txt\"\n" +
            "Content-Disposition: attachment; filename=\"report.txt\"\n\nreport text\n--b1--\n\n" +
            "From erin@example.com Wed Jan  8 12:00:00 2020\n" +
            "From: Erin <erin@example.com>\nTo: Bob <bob@example.com>\nSubject: Third plain message\n" +
            "Date: Wed, 8 Jan 2020 12:00:00 +0000\nMIME-Version: 1.0\n" +
            "Content-Type: text/plain; charset=windows-1251\n\nThird body\n\n";

        /// <summary>A file holding one message, with no mbox separator.</summary>
        public const string Message =
            "From: Frank <frank@example.com>\r\nTo: Bob <bob@example.com>\r\nSubject: Single message\r\n" +
            "Date: Thu, 9 Jan 2020 13:00:00 +0000\r\nMIME-Version: 1.0\r\n" +
            "Content-Type: text/plain; charset=windows-1251\r\n\r\nSingle body\r\n";

        /// <summary>Two contacts.</summary>
        public const string VCards =
            "BEGIN:VCARD\r\nVERSION:2.1\r\nN;CHARSET=windows-1251:Green;Grace\r\nFN:Grace Green\r\n" +
            "ORG:Green Ltd\r\nEMAIL;INTERNET:grace@example.com\r\nTEL;WORK;VOICE:111\r\nEND:VCARD\r\n" +
            "BEGIN:VCARD\r\nVERSION:2.1\r\nN:Hill;Henry\r\nFN:Henry Hill\r\nORG:Hill Inc\r\n" +
            "EMAIL;INTERNET:henry@example.com\r\nTEL;CELL:222\r\nEND:VCARD\r\n";

        /// <summary>A new folder holding Inbox.mbox, Single.eml, contacts.csv and the named extra files.</summary>
        public static string Folder(params string[] extraFiles)
        {
            // GUID format "N" gives 32 hex digits with no hyphens, so each call gets a folder of
            // its own and tests never share or reuse files.
            string strFolder = Path.Combine(Path.GetTempPath(), "quaderio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strFolder);
            // These three names are always present, so every test's tree lists them beside any
            // extras.
            File.WriteAllText(Path.Combine(strFolder, "Inbox.mbox"), Mbox);
            File.WriteAllText(Path.Combine(strFolder, "Single.eml"), Message);
            // The file is named .csv but holds vCard text, not comma-separated rows.
            File.WriteAllText(Path.Combine(strFolder, "contacts.csv"), VCards);
            foreach (string strExtra in extraFiles)
            {
                // Extra names may hold a subfolder, e.g. Path.Combine("sub", "Sent.mbox").
                string strPath = Path.Combine(strFolder, strExtra);
                // For "sub/Sent.mbox" this creates the "sub" folder; for a bare name like
                // "notes.txt" it is the folder itself, which already exists, so nothing changes.
                Directory.CreateDirectory(Path.GetDirectoryName(strPath));
                // The test is case-sensitive, so "contacts.vcf" or "notes.txt" get the vCard text
                // and "A.MBOX" would too.
                File.WriteAllText(strPath, strExtra.EndsWith(".mbox") ? Mbox : VCards);
            }
            // The folder is not removed here; it stays in the temp path after the test.
            return strFolder;
        }
    }
}
