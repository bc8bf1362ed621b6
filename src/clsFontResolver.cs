using System;
using System.Diagnostics;
using System.IO;
using PdfSharp.Fonts;

namespace CysaZo
{
    /// <summary>
    /// Font lookup for PDFsharp 6, which finds no font by itself. Windows uses its own fonts;
    /// elsewhere fontconfig (fc-match) names the file for a family, so "Courier New" resolves to
    /// its metric twin Liberation Mono and the fixed-width strip layout stays intact.
    /// </summary>
    public class clsFontResolver : IFontResolver
    {
        /// <summary>
        /// Sets the resolver once; later calls change nothing.
        /// </summary>
        public static void Register()
        {
            if (GlobalFontSettings.FontResolver != null || GlobalFontSettings.UseWindowsFontsUnderWindows)
            {
                return;
            }
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                GlobalFontSettings.UseWindowsFontsUnderWindows = true;
            }
            else
            {
                GlobalFontSettings.FontResolver = new clsFontResolver();
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            string pattern = familyName + (isBold ? ":weight=bold" : "") + (isItalic ? ":slant=italic" : "");
            string file = FindFontFile(pattern);
            return file == null ? null : new FontResolverInfo(file);
        }

        /// <summary>
        /// The face name is the font file's path (see ResolveTypeface).
        /// </summary>
        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(faceName);
        }

        private static string FindFontFile(string pattern)
        {
            try
            {
                var psi = new ProcessStartInfo("fc-match", "-f \"%{file}\" \"" + pattern + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                };
                using (Process p = Process.Start(psi))
                {
                    string file = p.StandardOutput.ReadToEnd().Trim();
                    p.WaitForExit();
                    return File.Exists(file) ? file : null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
