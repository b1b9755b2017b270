/*
 * Runs the conversion window's document outputs and reads what they wrote back with outside
 * programs: pdftotext and pdfdetach for PDF, LibreOffice for Word and RTF, plain reads for the
 * rest. Convert gives each run a fresh output folder, and FilesStartingWith picks written files by
 * their first bytes rather than by their names. AssertOneEach then checks every sample item
 * against the texts read back. Run and DocumentTexts start these programs as child processes, so
 * they must be on the path.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace QuadeRio.Tests
{
    /// <summary>
    /// Outputs 5 to 9 of the conversion window (PDF, XPS, DOC/DOCX, RTF, dated EML), each run from its
    /// Start on the sample folder: three mbox messages, one single-message file and two vCards.
    /// </summary>
    public class DocumentOutputTests
    {
        /// <summary>Each message and contact, by a text of its header and one of its body.</summary>
        static readonly string[][] arrItems =
        {
            new[] { "Labelled message", "First body" }, new[] { "Report with attachment", "Second body" },
            new[] { "Third plain message", "Third body" }, new[] { "Single message", "Single body" },
            new[] { "Grace Green", "grace@example.com" }, new[] { "Henry Hill", "henry@example.com" }
        };

        /// <summary>The sample folder with the vCards also in a file whose path holds "mdthreads" (outputs 6 and 7).</summary>
        static string MdthreadsFolder() => Samples.Folder(Path.Combine("mdthreads", "contacts.vcf"));

        /// <summary>Converts the folder to the given type from the window's Start into a new output folder; returns it.</summary>
        static string Convert(string strFolder, int iType, string strOutput = null)
        {
            // A GUID-named folder under the temp path keeps runs apart; it is not created here.
            strOutput = strOutput ?? Path.Combine(Path.GetTempPath(), "quaderio-out-" + Guid.NewGuid().ToString("N"));
            // The window gets the path with backslashes, while the returned string keeps its own
            // separators for the test's file reads.
            Runs.InConversionWindow(strFolder, frmControl => Runs.Start(frmControl, iType, strOutput.Replace('/', '\\')));
            return strOutput;
        }

        /// <summary>The written files that begin with one of the given byte signatures.</summary>
        static string[] FilesStartingWith(string strOutput, params string[] arrStarts)
        {
            return Directory.GetFiles(strOutput, "*", SearchOption.AllDirectories).Where(f =>
            {
                byte[] arrHead = new byte[8];
                using (FileStream fs = File.OpenRead(f))
                    fs.Read(arrHead, 0, arrHead.Length);
                // Code page 28591 turns each byte into the char of the same value, so byte
                // signatures compare as strings; eight bytes cover the longest one passed, "From:
                // ".
                return arrStarts.Any(s => Encoding.GetEncoding(28591).GetString(arrHead).StartsWith(s));
            }).ToArray();
        }

        static string Run(string strFile, string strArgs)
        {
            ProcessStartInfo oInfo = new ProcessStartInfo(strFile, strArgs) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process oProcess = Process.Start(oInfo))
            {
                // Standard output is read to its end before WaitForExit, so a child that writes
                // more than the pipe holds cannot block both sides.
                string strOut = oProcess.StandardOutput.ReadToEnd();
                oProcess.WaitForExit();
                return strOut;
            }
        }

        /// <summary>The text of each Word/RTF document, read back by LibreOffice in one run.</summary>
        static string[] DocumentTexts(string[] arrFiles)
        {
            string strWork = Path.Combine(Path.GetTempPath(), "quaderio-text-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strWork);
            string[] arrCopies = arrFiles.Select((f, i) =>
            {
                // The first two characters choose the extension LibreOffice sees: "PK" gives
                // .docx, "{\" gives .rtf, and anything else gives .doc.
                string strHead = File.ReadAllText(f, Encoding.GetEncoding(28591)).Substring(0, 2);
                // Naming copies by index keeps them unique even when inputs share a name, and lets
                // each .txt be found again with ChangeExtension.
                string strCopy = Path.Combine(strWork, i + (strHead == "PK" ? ".docx" : strHead == "{\\" ? ".rtf" : ".doc"));
                File.Copy(f, strCopy);
                return strCopy;
            }).ToArray();
            // One soffice run converts every copy to UTF-8 text, with a profile inside the work
            // folder so that it does not share one with another LibreOffice process.
            Run("soffice", "-env:UserInstallation=file://" + strWork + "/profile --headless --convert-to \"txt:Text (encoded):UTF8\" --outdir \""
                + strWork + "\" " + string.Join(" ", arrCopies.Select(f => "\"" + f + "\"")));
            // Texts are read in the order of arrCopies, so arrTexts[i] belongs to arrFiles[i].
            string[] arrTexts = arrCopies.Select(f => File.ReadAllText(Path.ChangeExtension(f, ".txt"))).ToArray();
            Directory.Delete(strWork, true);
            return arrTexts;
        }

        static void AssertOneEach(string[] arrTexts)
        {
            foreach (string[] arrItem in arrItems)
                Assert.Single(arrTexts, t => t.Contains(arrItem[0]) && t.Contains(arrItem[1]));
        }

        [Fact]
        public void PdfIsWrittenForEachMessageAndContactWithTheAttachmentEmbedded()
        {
            string[] arrPdfs = FilesStartingWith(Convert(Samples.Folder(), 5), "%PDF");
            // The "-" argument makes pdftotext write to standard output, which Run returns.
            string[] arrTexts = arrPdfs.Select(f => Run("pdftotext", "\"" + f + "\" -")).ToArray();

            AssertOneEach(arrTexts);
            // The report mail's PDF is found by its text; it alone must list report.txt as
            // embedded, and every other PDF must report "0 embedded".
            string strWithAttachment = arrPdfs[Array.FindIndex(arrTexts, t => t.Contains("Report with attachment"))];
            Assert.Contains("report.txt", Run("pdfdetach", "-list \"" + strWithAttachment + "\""));
            Assert.All(arrPdfs.Where(f => f != strWithAttachment), f => Assert.StartsWith("0 embedded", Run("pdfdetach", "-list \"" + f + "\"")));
        }

        [Fact]
        public void PdfLeavesAFileNamedAsAnEmbeddedAttachmentInTheOutputFolder()
        {
            string strFolder = Samples.Folder();
            File.WriteAllText(Path.Combine(strFolder, "Report.eml"), "From: Ivy <ivy@example.com>\r\nSubject: Single report\r\nMIME-Version: 1.0\r\n" +
                "Content-Type: multipart/mixed; boundary=\"b4\"\r\n\r\n--b4\r\nContent-Type: text/plain; charset=windows-1251\r\n\r\nIvy body\r\n" +
                "--b4\r\nContent-Type: text/plain\r\nContent-Disposition: attachment; filename=\"report.txt\"\r\n\r\nreport text\r\n--b4--\r\n");
            // A file of the user's beside the outputs of the single-message file and of the mbox.
            string strOutput = Path.Combine(Path.GetTempPath(), "quaderio-out-" + Guid.NewGuid().ToString("N"));
            string[] arrKept = { Path.Combine(strOutput, Path.GetFileName(strFolder), "report.txt"), Path.Combine(strOutput, Path.GetFileName(strFolder), "Inbox.mbox", "report.txt") };
            foreach (string strKept in arrKept)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(strKept));
                File.WriteAllText(strKept, "kept");
            }
            string[] arrPdfs = FilesStartingWith(Convert(strFolder, 5, strOutput), "%PDF");

            // Both files must still read "kept", so embedding report.txt in a PDF must not write
            // over a file of that name.
            Assert.All(arrKept, f => Assert.Equal("kept", File.ReadAllText(f)));
            // Ivy's mail must have exactly one PDF, and that PDF must carry report.txt as an
            // embedded file.
            string strIvy = Assert.Single(arrPdfs, f => Run("pdftotext", "\"" + f + "\" -").Contains("Ivy body"));
            Assert.Contains("report.txt", Run("pdfdetach", "-list \"" + strIvy + "\""));
        }

        [Fact]
        public void XpsIsPrintedForEachMessageAndContact()
        {
            // Output 6 runs on the folder with the extra mdthreads file; its files are picked by
            // "From: " at their start and read whole as text.
            string strOutput = Convert(MdthreadsFolder(), 6);

            AssertOneEach(FilesStartingWith(strOutput, "From: ").Select(File.ReadAllText).ToArray());
        }

        [Fact]
        public void WordDocumentIsWrittenForEachMessageAndContact()
        {
            string strOutput = Convert(MdthreadsFolder(), 7);

            // Output 7 may write files with either of the two Word signatures; each is read back
            // as text by LibreOffice.
            AssertOneEach(DocumentTexts(FilesStartingWith(strOutput, "PK", "\xD0\xCF\x11\xE0")));
        }

        [Fact]
        public void RtfDocumentIsWrittenForEachMessageAndContact()
        {
            string strOutput = Convert(Samples.Folder(), 8);

            // Output 8 may write RTF or a file with the same four-byte signature that output 7
            // accepts, and both are read back alike.
            AssertOneEach(DocumentTexts(FilesStartingWith(strOutput, "{\\rtf", "\xD0\xCF\x11\xE0")));
        }

        [Fact]
        public void RtfRunNamesAFileGoneBeforeStartInItsSummary()
        {
            string strFolder = Samples.Folder();
            string strOutput = Path.Combine(Path.GetTempPath(), "quaderio-out-" + Guid.NewGuid().ToString("N"));
            Runs.InConversionWindow(strFolder, frmControl =>
            {
                // Inbox.mbox is removed after the tree was ticked but before Start, so the RTF run
                // meets a missing file and must name it in its summary box.
                File.Delete(Path.Combine(strFolder, "Inbox.mbox"));
                Runs.Start(frmControl, 8, strOutput.Replace('/', '\\'));
            });

            Assert.Contains("Inbox.mbox", Ui.Boxes[0]);
        }

        [Fact]
        public void DatedEmlHasTheMailDateAsFileTime()
        {
            // Chilkat's unlock refuses, so the tar step keeps the output folder and its files are read there.
            string strOutput = Convert(Samples.Folder(), 9);
            string[] arrFiles = Directory.GetFiles(strOutput, "*", SearchOption.AllDirectories);

            foreach (var oMail in new[] { new { Subject = "Labelled message", Day = 6, Hour = 10 }, new { Subject = "Report with attachment", Day = 7, Hour = 11 },
                new { Subject = "Third plain message", Day = 8, Hour = 12 }, new { Subject = "Single message", Day = 9, Hour = 13 } })
            {
                string strFile = Assert.Single(arrFiles, f => File.ReadAllText(f).Contains("Subject: " + oMail.Subject));
                // Each mail's date must become its file's last write time in UTC; for example
                // "Labelled message" gives 6 January 2020, 10:00 UTC.
                Assert.Equal(new DateTime(2020, 1, oMail.Day, oMail.Hour, 0, 0, DateTimeKind.Utc), File.GetLastWriteTimeUtc(strFile));
            }
        }
    }
}
