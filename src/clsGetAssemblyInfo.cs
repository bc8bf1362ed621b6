using System;
using System.Reflection;

namespace CysaZo
{
    /// <summary>
    /// Class, um die Informationen aus den          
    /// AssemblyInfo.cs-Eigenschaften der Anwendung auszulesen.
    /// </summary>
    public class clsGetAssemblyInfo
    {
        // public readonly-Felder

        public readonly string _asTitle = "";
        public readonly string _asDescription = "";
        public readonly string _asConfiguration = "";
        public readonly string _asCompany = "";
        public readonly string _asProduct = "";
        public readonly string _asCopyright = "";
        public readonly string _asTrademark = "";
        public readonly string _asCulture = "";
        public readonly string _asVersion = "";
        public readonly string _asBuildNr = "";

        public clsGetAssemblyInfo()
        {
            // Assembly-Modul holen - die GetExecutingAssembly()-Funktion 
            // holt dabei die gerade ausgeführte Assembly

            System.Reflection.Assembly asInfo = System.Reflection.Assembly.GetExecutingAssembly();

            // AssemblyName-Objekt holen
            AssemblyName asNamInfo = asInfo.GetName();

            // die einzelnen Informationen aus den 
            // AssemblyInfo.cs-Eigenschaften auslesen
            Object[] attributes;
            
            attributes = asInfo.GetCustomAttributes(typeof(AssemblyTitleAttribute), true);

            if (attributes.Length > 0)
            {
                AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                this._asTitle = titleAttribute.Title.ToString();
            }

            attributes = asInfo.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), true);

            if (attributes.Length > 0)
            {
                AssemblyDescriptionAttribute descriptionAttribute = (AssemblyDescriptionAttribute)attributes[0];
                this._asDescription = descriptionAttribute.Description.ToString();
            }

            attributes = asInfo.GetCustomAttributes(typeof(AssemblyConfigurationAttribute), true);

            if (attributes.Length > 0)
            {
                AssemblyConfigurationAttribute configurationAttribute = (AssemblyConfigurationAttribute)attributes[0];
                this._asConfiguration = configurationAttribute.Configuration.ToString();
            }

            attributes = asInfo.GetCustomAttributes(typeof(AssemblyCompanyAttribute), true);

            if (attributes.Length > 0)
            {
                AssemblyCompanyAttribute companyAttribute = (AssemblyCompanyAttribute)attributes[0];
                this._asCompany = companyAttribute.Company.ToString();
            }

            attributes = asInfo.GetCustomAttributes(typeof(AssemblyProductAttribute), true);

            if (attributes.Length > 0)
            {
                AssemblyProductAttribute productAttribute = (AssemblyProductAttribute)attributes[0];
                this._asProduct = productAttribute.Product.ToString();
            }

            attributes = asInfo.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), true);

            if (attributes.Length > 0)
            {
                AssemblyCopyrightAttribute copyrightAttribute = (AssemblyCopyrightAttribute)attributes[0];
                this._asCopyright = copyrightAttribute.Copyright.ToString();
            }

            attributes = asInfo.GetCustomAttributes(typeof(AssemblyTrademarkAttribute), true);

            if (attributes.Length > 0)
            {
                AssemblyTrademarkAttribute trademarkAttribute = (AssemblyTrademarkAttribute)attributes[0];
                this._asTrademark = trademarkAttribute.Trademark.ToString();
            }

            attributes = asInfo.GetCustomAttributes(typeof(AssemblyCultureAttribute), true);

            if (attributes.Length > 0)
            {
                AssemblyCultureAttribute cultureAttribute = (AssemblyCultureAttribute)attributes[0];
                this._asCulture = cultureAttribute.Culture.ToString();
            }

            this._asVersion = String.Format("{0}.{1}.{2}", asNamInfo.Version.Major.ToString(), asNamInfo.Version.Minor.ToString(), asNamInfo.Version.Build.ToString());
            this._asBuildNr = "" + asNamInfo.Version.Revision.ToString();
        }
    }
}
