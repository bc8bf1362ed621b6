using System;
using System.Collections.Generic;
using System.Management;
using System.Security.Principal;

namespace CysaZo
{
    /// <summary>
    /// Operating system, user and the security products that Windows' Security Center reports
    /// (WMI root\SecurityCenter2). Where WMI answers nothing, the lists stay empty.
    /// </summary>
    public class clsSystemInfo
    {
        public string GetUserName()
        {
            return Environment.UserName;
        }

        public string GetUserRole()
        {
            try
            {
                var principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                return principal.IsInRole(WindowsBuiltInRole.Administrator) ? "Administrator" : "Benutzer";
            }
            catch (Exception)
            {
                return "unbekannt";
            }
        }

        /// <summary>
        /// A property of Win32_OperatingSystem ("Caption", "OSArchitecture", "Version"); without
        /// WMI the same facts come from the runtime.
        /// </summary>
        public string GetOs(string prop)
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT " + prop + " FROM Win32_OperatingSystem"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        return Convert.ToString(mo[prop]);
                    }
                }
            }
            catch (Exception)
            {
            }
            switch (prop)
            {
                case "Caption":
                    return Environment.OSVersion.VersionString;
                case "OSArchitecture":
                    return Environment.Is64BitOperatingSystem ? "64-Bit" : "32-Bit";
                case "Version":
                    return Environment.OSVersion.Version.ToString();
                default:
                    return "";
            }
        }

        public List<string> GetAntiSpyware()
        {
            return GetSecurityProducts("AntiSpywareProduct");
        }

        public List<string> GetAntiVirusProduct()
        {
            return GetSecurityProducts("AntiVirusProduct");
        }

        public List<string> GetFirewallProduct()
        {
            return GetSecurityProducts("FirewallProduct");
        }

        /// <summary>
        /// One "name;status;aktiv;uptodate" entry per product. productState holds the
        /// on/off state in bits 12-15 (1 = on) and the signature state in bits 4-7 (0 = current).
        /// </summary>
        private List<string> GetSecurityProducts(string wmiClass)
        {
            var list = new List<string>();
            try
            {
                using (var searcher = new ManagementObjectSearcher(@"root\SecurityCenter2", "SELECT * FROM " + wmiClass))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        string name = Convert.ToString(mo["displayName"]);
                        uint state = Convert.ToUInt32(mo["productState"]);
                        bool aktiv = ((state >> 12) & 0xF) == 1;
                        bool aktuell = ((state >> 4) & 0xF) == 0;
                        list.Add(string.Format("{0};0x{1:X6};{2};{3}", name, state, aktiv ? "Ja" : "Nein", aktuell ? "Ja" : "Nein"));
                    }
                }
            }
            catch (Exception)
            {
            }
            return list;
        }
    }
}
