using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace CysaZo
{
    /// <summary>
    /// Klasse für alle Internet-Verbindingen
    /// </summary>
    public class clsNet
    {
        /// <summary>
        /// The setter keeps _sHttp in step with the flag. Change the scheme through this property,
        /// or the flag and the prefix disagree.
        /// </summary>
        public bool _bUseHttps
        {
            get { return bUseHttps; }
            set
            {
                bUseHttps = value;
                if (bUseHttps)
                {
                    _sHttp = "https://";
                }
                else
                {
                    _sHttp = "http://";
                }
            }
        }

        //UpdateDaten
        private string updateUri = "connect.example/config/clubabschlag/de/update/";
        private string updateTxt = "version.txt";

        //Check http/https availability
        public string _sCheckUri = "connect.example/config/fernabschlag/settings/httporhttps.php";

        //Allgemeines
        private string data_method = "POST";

        public string _sHttp = "https://";
        private bool bUseHttps = true;

        public clsNet()
        {
            this._bUseHttps = true;
            // Zertifikatsprüfung mit Ausgabe von Fehlern
            ServicePointManager.ServerCertificateValidationCallback += ValidateRemoteCertificate;
            // Both the validation callback and SecurityProtocol are static on ServicePointManager
            // and apply to every connection in the process.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            // Constructing an instance sends a network request and blocks until it completes or
            // fails.
            this.CheckHttps();
        }

        /// <summary>
        /// Accepts only when there are no policy errors. A name mismatch or an untrusted chain
        /// rejects the connection and logs the subject.
        /// </summary>
        private bool ValidateRemoteCertificate(object sender, X509Certificate cert, X509Chain chain, System.Net.Security.SslPolicyErrors error)
        {
            if (error == System.Net.Security.SslPolicyErrors.None)
            {
                return true;
            }

            Console.WriteLine("X509Certificate [{0}] Policy Error: '{1}'", cert.Subject, error.ToString());

            return false;
        }

        public string GetUrl(string url)
        {
            // url must be given without a scheme. The prefix comes from _bUseHttps.
            return _sHttp + url;
        }

        public void CheckHttps()
        {
            WebClient wc = new WebClient();

            try
            {
                NameValueCollection data = new NameValueCollection();

                // zu sendende Werte zusammenstellen
                data.Add("what", "HTTPS");
                byte[] daten = wc.UploadValues(GetUrl(this._sCheckUri), data_method, data);

                data = null;
                string sTmp = System.Text.Encoding.ASCII.GetString(daten);
            }
            catch (WebException)
            {
                // A failed probe keeps https: no request falls back to plain http.
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR: " + ex.Message);
                Console.WriteLine("ERROR-Code: " + ex.HResult.ToString());
            }
            finally
            {
                wc.Dispose();
            }
        }

        /// <summary>
        /// Waits 2000 ms after every failed ping, including the last. With the defaults, three
        /// failures take about 3 × (1000 + 2000) ms = 9 s. versuche ≤ 0 returns false without
        /// pinging, and a Ping exception returns false at once.
        /// </summary>
        public bool CheckInternetConnection(string url = "connect.example", int versuche = 3, int timeout = 1000)
        {
            bool result = false;
            Ping p = new Ping();

            try
            {
                while (versuche > 0 && !result)
                {
                    PingReply rep = p.Send(url, timeout);
                    if (rep.Status == IPStatus.Success)
                    {
                        result = true;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(2000);
                    }
                    versuche--;
                }
                return result;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                p.Dispose();
            }
        }

        /// <summary>
        /// Prüfen, ob neue Versionen vorhanden sind<br />
        /// Rückgabe erfolgt in einem Stringfeld mit 3 Werten:<br />
        /// [0] "Beta"<br />
        /// [1] "Release"<br />
        /// [2] "File"
        /// </summary>
        /// <returns></returns>
        public string[] CheckUpdate()
        {
            // Variablendeklaration
            string url = updateUri;
            string txtName = this.updateTxt;
            string uri = null;

            uri = GetUrl(url) + txtName;

            string connection_check = string.Empty;
            string vBeta = string.Empty;
            string vRelease = string.Empty;
            string vDownload = string.Empty;

            // Internetzugriff wird verwendet
            using WebClient dFile = new WebClient();
            try
            {
                // aktuelle Version aus dem InternetPool holen
                // fertig abwickeln, sobald Verbindug fehlschlägt/abgebrochen wird (wegen nicht vorhandenem Internet)

                // InternetAbfrage starten
                // Disposed at the end of the try block: an open response keeps one of the two
                // connections per server, and the third check would wait for one until it times out.
                using StreamReader dStream = new StreamReader(dFile.OpenRead(uri));
                // Expects three lines, key=value, in the order beta, release, file. A line without
                // '=' is taken whole, because IndexOf -1 + 1 = 0.
                string sLine = dStream.ReadLine();

                // Wert nach dem '=' übernehmen
                vBeta = sLine.Substring(sLine.IndexOf('=') + 1);
                sLine = dStream.ReadLine();

                vRelease = sLine.Substring(sLine.IndexOf('=') + 1);
                sLine = dStream.ReadLine();

                vDownload = sLine.Substring(sLine.IndexOf('=') + 1);
            }
            catch (Exception)
            {
                // A missing line makes ReadLine return null and Substring throw. All three values
                // are cleared so a partly read result is never returned.
                vBeta = string.Empty;
                vRelease = string.Empty;
                vDownload = string.Empty;
            }
            // Always three entries, in the order documented above.
            return new string[3] { vBeta, vRelease, vDownload };
        }
    }
}
