// Stand-in for the maker's licence library (not available), the members the parts call. Its licence
// server always refuses: no licence is ever valid, every borrow and install is refused. What is
// local (machine identifiers, saved credentials, proxy setting, encryption) is done for real.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace El_protect
{
    public class EllipseProtect : Form
    {
        public string software;

        /// <summary>The licence server: the application setting "ServerAddress", else this machine.</summary>
        public static string APIPrefixAddress = ConfigurationManager.AppSettings["ServerAddress"] ?? "http://localhost/";

        /// <summary>The credentials file, with an Auths root, in the user's application data.</summary>
        private static string FichierAuths => Application.UserAppDataPath + "/auths.xml";

        /// <summary>The library keeps auths.xml in place: an empty one is made when absent.</summary>
        public EllipseProtect()
        {
            if (!File.Exists(FichierAuths))
                new XElement("Auths").Save(FichierAuths);
        }

        public LicenceInfo GetLicenceInfo()
        {
            return new LicenceInfo();
        }

        public bool IsLicenceOK()
        {
            return false;
        }

        public bool EmprunteLicenceCooperative(int jours)
        {
            return false;
        }

        public bool EmprunteUserLicence(int jours)
        {
            return false;
        }

        public bool InstallLicence(string name, string email, string code, string confirmation)
        {
            return false;
        }

        /// <summary>Sets the proxy of the web service binding in the application's configuration file.</summary>
        public void SetProxy(string proxy)
        {
            ChangeProxy(binding => binding.SetAttributeValue("proxyAddress", proxy));
        }

        public static void UnsetProxy()
        {
            ChangeProxy(binding => binding.SetAttributeValue("proxyAddress", null));
        }

        private static void ChangeProxy(Action<XElement> change)
        {
            string fichier = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            if (!File.Exists(fichier)) return;
            XElement config = XElement.Load(fichier);
            foreach (XElement binding in config.Elements("system.serviceModel").Elements("bindings").Elements("basicHttpBinding").Elements("binding"))
                change(binding);
            config.Save(fichier);
        }

        public static string GetMachineUUID()
        {
            return Environment.MachineName;
        }

        public static string GetMachineRealMACADRESS()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(nic => nic.GetPhysicalAddress().ToString()).FirstOrDefault() ?? "";
        }

        /// <summary>Keeps the credentials, the password encrypted, in auths.xml of the user's application data.</summary>
        public static bool SaveLocalUserAuths(string user, string password, string server)
        {
            try
            {
                new XElement("Auths",
                    new XElement("User", user),
                    new XElement("Password", Crypt.EncryptString(password)),
                    new XElement("ServerAddress", server)).Save(FichierAuths);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>AES encryption with a key of this machine; the IV leads the Base64 text.</summary>
        public static class Crypt
        {
            private static byte[] Cle()
            {
                using (SHA256 sha = SHA256.Create())
                    return sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
            }

            public static string EncryptString(string text)
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Key = Cle();
                    byte[] clair = Encoding.UTF8.GetBytes(text);
                    byte[] chiffre = aes.CreateEncryptor().TransformFinalBlock(clair, 0, clair.Length);
                    return Convert.ToBase64String(aes.IV.Concat(chiffre).ToArray());
                }
            }

            public static string DecryptString(string text)
            {
                byte[] donnees = Convert.FromBase64String(text);
                using (Aes aes = Aes.Create())
                {
                    aes.Key = Cle();
                    aes.IV = donnees.Take(16).ToArray();
                    return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(donnees, 16, donnees.Length - 16));
                }
            }
        }
    }

    /// <summary>What the licence server says of this machine's licence: never valid here.</summary>
    public class LicenceInfo
    {
        public string name = "";
        public string activationCode = "";
        public string email = "";
        public string licenceValidity = "";

        public bool isOK()
        {
            return false;
        }
    }

    public static class ConnectServer
    {
        public static string GetConnected()
        {
            return "Serveur de licence non joignable : " + EllipseProtect.APIPrefixAddress;
        }
    }

    /// <summary>The licence server's endpoint dialog; this stand-in has no endpoint to choose.</summary>
    public class EndpointPopUp : Form
    {
        public EndpointPopUp()
        {
            Text = "Endpoint";
        }
    }

    public class InformationPopUp : Form
    {
        public InformationPopUp(string message)
        {
            Text = "Information";
            Controls.Add(new Label { Text = message, Dock = DockStyle.Fill });
        }
    }
}
