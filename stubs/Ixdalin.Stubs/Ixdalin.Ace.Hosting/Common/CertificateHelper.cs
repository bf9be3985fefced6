// Stand-in for the maker's library Ixdalin.Ace.Hosting: loads an endpoint's certificate.
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Ixdalin.Ace.Hosting.Configuration;

namespace Ixdalin.Ace.Hosting.Common
{
    /// <summary>
    /// Loads the certificate that the endpoint settings name.
    /// </summary>
    public static class CertificateHelper
    {
        public static X509Certificate2 LoadCertificate(EndpointConfiguration config, bool validOnly)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            if (!string.IsNullOrEmpty(config.CertificatePath))
            {
                return X509CertificateLoader.LoadPkcs12FromFile(config.CertificatePath, config.CertificatePassword);
            }

            using var store = new X509Store(Enum.Parse<StoreName>(config.StoreName), Enum.Parse<StoreLocation>(config.StoreLocation));
            store.Open(OpenFlags.ReadOnly);

            return store.Certificates.Find(X509FindType.FindBySubjectName, config.Host, validOnly).FirstOrDefault()
                ?? throw new InvalidOperationException($"No certificate for '{config.Host}' in {config.StoreLocation}/{config.StoreName}");
        }
    }
}
