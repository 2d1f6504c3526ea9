using System;
using System.Reflection;


namespace ZalneVia
{
    public class ApplicationDetails
    {
        /// <summary>
        /// Each field starts empty so that a getter that finds no entry assembly returns an empty
        /// string instead of null.
        /// </summary>
        static string companyName       = string.Empty;
        static string productVersion    = string.Empty;
        static string productName       = string.Empty;
        static string copyRightsDetail  = string.Empty;
        static string productTitle      = string.Empty;
        static string productDescription = string.Empty;

        public static string CompanyName
        {
            get
            {
                // GetEntryAssembly can return null, and in that case the attribute lookup is
                // skipped.
                Assembly assem = Assembly.GetEntryAssembly();
                if (assem != null)
                {
                    // With inherit set to false, only attributes declared on the assembly itself
                    // are returned, and the first match is used.
                    object[] attributes = assem.GetCustomAttributes(
                        typeof(AssemblyCompanyAttribute), false);

                    if (attributes != null && attributes.Length > 0)
                    {
                        companyName = ((AssemblyCompanyAttribute)attributes[0]).Company;
                    }

                    // A Company value that is null or empty is normalised to string.Empty, so
                    // callers never get null from this property.
                    if (string.IsNullOrEmpty(companyName))
                    {
                        companyName = string.Empty;
                    }
                }
                return companyName;
            }
        }

        public static string ProductVersion
        {
            get
            {
                // This chains calls with no null check, so it throws when there is no entry
                // assembly; the version text has dot-separated parts, e.g. 1.2.0.0.
                return Assembly.GetEntryAssembly().GetName().Version.ToString();
            }
        }

        public static string ProductName
        {
            get
            {
                // Follows the same lookup-and-normalise steps as CompanyName, but uses
                // AssemblyProductAttribute.
                Assembly assem = Assembly.GetEntryAssembly();
                if (assem != null)
                {
                    object[] attributes = assem.GetCustomAttributes(
                        typeof(AssemblyProductAttribute), false);

                    if (attributes != null && attributes.Length > 0)
                    {
                        productName = ((AssemblyProductAttribute)attributes[0]).Product;
                    }
                    if (string.IsNullOrEmpty(productName))
                    {
                        productName = string.Empty;
                    }
                }
                return productName;
                
            }
        }


        public static string CopyRightsDetail
        {
            get
            {
                // Follows the same steps as CompanyName, but uses AssemblyCopyrightAttribute.
                Assembly assem = Assembly.GetEntryAssembly();
                if (assem != null)
                {
                    object[] attributes = assem.GetCustomAttributes(
                        typeof(AssemblyCopyrightAttribute), false);

                    if (attributes != null && attributes.Length > 0)
                    {
                        copyRightsDetail = ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
                    }

                    if (string.IsNullOrEmpty(copyRightsDetail))
                    {
                        copyRightsDetail = string.Empty;
                    }
                }
                return copyRightsDetail;
            }
        }

        public static string ProductTitle
        {
            get
            {
                // Follows the same steps as CompanyName, but uses AssemblyTitleAttribute.
                Assembly assem = Assembly.GetEntryAssembly();
                if (assem != null)
                {
                    object[] attributes = assem.GetCustomAttributes(
                        typeof(AssemblyTitleAttribute), false);

                    if (attributes != null && attributes.Length > 0)
                    {
                        productTitle = ((AssemblyTitleAttribute)attributes[0]).Title;
                    }

                    if (string.IsNullOrEmpty(productTitle))
                    {
                        productTitle = string.Empty;
                    }
                }
                return productTitle;
            }
        }
 
        public static string ProductDescription
        {
            get
            {
                // Follows the same steps as CompanyName, but uses AssemblyDescriptionAttribute.
                Assembly assem = Assembly.GetEntryAssembly();
                if (assem != null)
                {
                    object[] attributes = assem.GetCustomAttributes(
                        typeof(AssemblyDescriptionAttribute), false);

                    if (attributes != null && attributes.Length > 0)
                    {
                        productDescription = ((AssemblyDescriptionAttribute)attributes[0]).Description;
                    }

                    if (string.IsNullOrEmpty(productDescription))
                    {
                        productDescription = string.Empty;
                    }
                }
                return productDescription;
            }
        }
	}
}
