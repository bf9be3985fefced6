// Stand-in for the maker's library Ixdalin.Ace.Hosting: one endpoint of the HTTP server.
namespace Ixdalin.Ace.Hosting.Configuration
{
    /// <summary>
    /// Where the server listens, and for https its certificate: a PKCS#12 file, else the store's certificate issued to the host.
    /// </summary>
    public class EndpointConfiguration
    {
        public string Host { get; set; }

        public int? Port { get; set; }

        public string Scheme { get; set; }

        public string CertificatePath { get; set; }

        public string CertificatePassword { get; set; }

        public string StoreName { get; set; } = "My";

        public string StoreLocation { get; set; } = "CurrentUser";
    }
}
