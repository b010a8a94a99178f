using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace SOLRIREL.UpdateManager.Serializer.Classes.General
{
    /// <summary>
    /// The certificate that an update server signs its files with, from its text (PEM or plain
    /// base64). A certificate that cannot be read leaves its exception in Exception instead of
    /// throwing; the keys are then null.
    /// </summary>
    public class clsCertificate
    {
        public clsCertificate(string certificate)
        {
            try
            {
                if (string.IsNullOrEmpty(certificate))
                {
                    throw new Exception("Certificate missing");
                }
                string text = certificate.Replace("-----BEGIN CERTIFICATE-----", "").Replace("-----END CERTIFICATE-----", "");
                X509Certificate2 cert = new X509Certificate2(Convert.FromBase64String(text.Trim()));
                RSAPublicKey = cert.GetRSAPublicKey();
                if (RSAPublicKey == null)
                {
                    throw new Exception("Certificate holds no RSA key");
                }
                if (cert.HasPrivateKey)
                {
                    RSAPrivateKey = cert.GetRSAPrivateKey();
                }
            }
            catch (Exception ex)
            {
                Exception = ex;
                RSAPublicKey = null;
                RSAPrivateKey = null;
            }
        }

        public RSA RSAPublicKey { get; }
        public RSA RSAPrivateKey { get; }
        public Exception Exception { get; }
    }
}
