// Stand-in for SautinSoft UseOffice (paid): converts with Debian's LibreOffice headless (soffice), using a
// private profile directory so that runs do not collide.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using QuadeRio.Stubs;

namespace SautinSoft
{
    public class UseOffice
    {
        public enum eDirection { HTML_to_DOC, HTML_to_DOCX, HTML_to_RTF }

        private readonly string strProfileDir = Path.Combine(Path.GetTempPath(), "useoffice_profile_" + Process.GetCurrentProcess().Id);

        public string Serial { get; set; }

        /// <summary>0 when LibreOffice can be run, 4 (the "no Word" code the program tests) when it cannot.</summary>
        public int InitWord() => ExternalTool.IsOnPath("soffice") ? 0 : 4;

        public void CloseWord()
        {
            try { if (Directory.Exists(strProfileDir)) Directory.Delete(strProfileDir, true); } catch (IOException) { }
        }

        /// <summary>Converts the HTML file to the destination path; 0 on success, 1 when no output was made.</summary>
        public int ConvertFile(string strSource, string strDest, eDirection eDir)
        {
            // The Writer filter is named, and the input is opened as a Writer document: an .html input
            // would otherwise open as a web page, which has no Word/RTF export filter.
            string strFilter = eDir == eDirection.HTML_to_DOCX ? "docx:MS Word 2007 XML" : eDir == eDirection.HTML_to_DOC ? "doc:MS Word 97" : "rtf:Rich Text Format";
            string strOutDir = Path.Combine(Path.GetTempPath(), "useoffice_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strOutDir);
            try
            {
                ExternalTool.Run("soffice", new[] { "-env:UserInstallation=file://" + strProfileDir, "--headless", "--norestore",
                    "--infilter=HTML (StarWriter)", "--convert-to", strFilter, "--outdir", strOutDir, ExternalTool.NativePath(strSource) }, 300000);
                string strOutput = Directory.GetFiles(strOutDir).FirstOrDefault();
                if (strOutput == null)
                    return 1;
                if (File.Exists(strDest))
                    File.Delete(strDest);
                File.Move(strOutput, strDest);
                return 0;
            }
            finally { Directory.Delete(strOutDir, true); }
        }
    }
}
