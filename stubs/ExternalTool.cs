// Shared by the stand-ins that hand work to Debian programs (NReco.PdfGenerator -> wkhtmltopdf,
// SautinSoft UseOffice -> LibreOffice): runs a program and waits for it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace QuadeRio.Stubs
{
    internal static class ExternalTool
    {
        /// <summary>The program hands paths in the '\' form that MONO_IOMAP maps; an outside program needs '/'.</summary>
        internal static string NativePath(string strPath) => strPath?.Replace('\\', '/');

        internal static bool IsOnPath(string strFile) =>
            (Environment.GetEnvironmentVariable("PATH") ?? "").Split(':').Any(d => d.Length > 0 && File.Exists(Path.Combine(d, strFile)));

        /// <summary>Runs the program with the given arguments (each quoted), waits up to iTimeoutMs, returns the exit code (-1 on time-out).</summary>
        internal static int Run(string strFile, IEnumerable<string> lstArgs, int iTimeoutMs, IDictionary<string, string> dictEnv = null)
        {
            ProcessStartInfo oInfo = new ProcessStartInfo(strFile, string.Join(" ", lstArgs.Select(a => "\"" + a.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"")))
            {
                UseShellExecute = false, CreateNoWindow = true, RedirectStandardOutput = true, RedirectStandardError = true
            };
            foreach (KeyValuePair<string, string> oPair in dictEnv ?? new Dictionary<string, string>())
                oInfo.EnvironmentVariables[oPair.Key] = oPair.Value;
            using (Process oProcess = Process.Start(oInfo))
            {
                oProcess.OutputDataReceived += (s, e) => { };
                oProcess.ErrorDataReceived += (s, e) => { };
                oProcess.BeginOutputReadLine();
                oProcess.BeginErrorReadLine();
                if (!oProcess.WaitForExit(iTimeoutMs))
                {
                    try { oProcess.Kill(); } catch (InvalidOperationException) { }
                    return -1;
                }
                oProcess.WaitForExit();
                return oProcess.ExitCode;
            }
        }
    }
}
