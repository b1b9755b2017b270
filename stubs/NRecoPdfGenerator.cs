// Stand-in for NReco.PdfGenerator (not served): HtmlToPdfConverter runs Debian's wkhtmltopdf and waits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using QuadeRio.Stubs;

namespace NReco.PdfGenerator
{
    public class HtmlToPdfConverter
    {
        /// <summary>Renders the HTML file (with an optional cover page file) to the PDF path; throws when no PDF is made.</summary>
        public void GeneratePdfFromFile(string htmlFilePath, string coverHtml, string outputPdfFilePath)
        {
            // wkhtmltopdf loads only a file named .htm/.html as HTML: another name is copied beside it under such a
            // name. The cover page is HTML text, written to a file of its own.
            string strInput = ExternalTool.NativePath(htmlFilePath), strCopy = null, strCover = null;
            if (!Regex.IsMatch(strInput, @"\.x?html?$", RegexOptions.IgnoreCase))
            {
                strCopy = strInput + "_" + Guid.NewGuid().ToString("N") + ".html";
                File.Copy(strInput, strCopy);
                strInput = strCopy;
            }
            List<string> lstArgs = new List<string> { "--quiet", "--enable-local-file-access" };
            if (!string.IsNullOrEmpty(coverHtml))
            {
                strCover = Path.Combine(Path.GetTempPath(), "cover_" + Guid.NewGuid().ToString("N") + ".html");
                File.WriteAllText(strCover, coverHtml);
                lstArgs.AddRange(new[] { "cover", strCover });
            }
            lstArgs.AddRange(new[] { strInput, ExternalTool.NativePath(outputPdfFilePath) });
            Dictionary<string, string> dictEnv = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                dictEnv["QT_QPA_PLATFORM"] = "offscreen";
            int iExit;
            try { iExit = ExternalTool.Run("wkhtmltopdf", lstArgs, 300000, dictEnv); }
            finally { foreach (string strTemp in new[] { strCopy, strCover }) if (strTemp != null) File.Delete(strTemp); }
            if (iExit != 0 && !File.Exists(outputPdfFilePath))
                throw new Exception("PDF generation failed (wkhtmltopdf exit code " + iExit + ").");
        }
    }
}
