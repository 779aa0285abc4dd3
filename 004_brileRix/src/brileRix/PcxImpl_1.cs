using System;
using System.Runtime.InteropServices;
using System.Text;

using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;

using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;

using Microsoft.Win32;
using System.Net.Http.Headers;
using System.Net;

namespace brileRix
{
    public class ResponseCallBack
    {
        public HttpStatusCode code { get; set; }
        public string message { get; set; }
        public XmlDocument xmlRsp { get; set; }
        public ResponseCallBack() { }
        public ResponseCallBack(HttpStatusCode c, string m, XmlDocument doc)
        {
            code = c;
            message = m;
            xmlRsp = doc;
        }
    }

    public class PcxImpl_1
    {
        SynchronizationContext _synchContext;

        protected string OrgNr { get; set; }

        protected string regId;
        public string RegisterId
        {
            get { return regId; }
            protected set { regId = value; }
        }
         

        protected string RequestId { get; set; }


        protected string CertStore { get; set; }
        protected string CertName { get; set; }
        protected string Url { get; set; }

        protected bool requestInProgress;

        protected XmlDocument xmlRsp;

        public event EventHandler<TraceEventArgs> TraceEvent;
        public event EventHandler<CommandFailedArgs> CommandFailedEvent;
        public event EventHandler<StatusArgs> StatusEvent;


        // last exception
        protected string _exceptionMessge;
        public PcxImpl_1()
        {
            _synchContext = SynchronizationContext.Current;

            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Nortalor Paylink\\BrileRix", false);

            if (key != null)
            {
                // use .ToString() already here
                Object o = key.GetValue("Certificates");
                if (o != null)
                    CertStore = o.ToString();

                o = key.GetValue("CertName");
                if (o != null)
                    CertName = o.ToString();

                o = key.GetValue("Url");
                if (o != null)
                    Url = o.ToString();
            }
        }


        public void Init()
        {
            
        }

        // just calls TraceEvent
        private void SynchedTraceData(Object rsp)
        {
            if (TraceEvent != null)
                TraceEvent(this, (TraceEventArgs)rsp);
        }
         

        protected virtual void OnTraceEvent(TraceEventArgs args)
        {
            if (TraceEvent != null)
                TraceEvent(this, args);
        }

        protected virtual void OnCommandFailedEvent(CommandFailedArgs args)
        {
            CommandFailedEvent?.Invoke(this, args);
        }

        protected virtual void OnStatusEvent(StatusArgs args)
        {
            StatusEvent?.Invoke(this, args);
        }

        protected void SetNewRequestId()
        {
            RequestId = Guid.NewGuid().ToString();
        }

        protected XmlDocument BuildRequestMessage(string appName)
        {
            SetNewRequestId();
            XmlDocument reqMsg = new XmlDocument();
            reqMsg.LoadXml("<brileRixRequest/>");
            XmlNode root = reqMsg.DocumentElement;
            XmlNode node;

            node = reqMsg.CreateElement("ApplicationID");
            node.InnerText = appName;
            root.AppendChild(node);

            node = reqMsg.CreateElement("RequestID");
            node.InnerText = RequestId;
            root.AppendChild(node);

            node = reqMsg.CreateElement("OrgNr");
            node.InnerText = OrgNr;
            root.AppendChild(node);

            node = reqMsg.CreateElement("RegisterId");
            node.InnerText = RegisterId;
            root.AppendChild(node);

            node = reqMsg.CreateElement("DateTime");
            node.InnerText = DateTime.Now.ToString("yyyyMMdd HH:mm:ss");
            root.AppendChild(node);

            node = reqMsg.CreateElement("brileRixServiceList");
            root.AppendChild(node);

            return reqMsg;
        }

        protected void AppendServiceData(XmlDocument doc, XmlNode serviceData)
        {
            XmlNode node = doc.SelectSingleNode("brileRixRequest/brileRixServiceList/brileRixService");
            XmlNode oldSrvDat = node.SelectSingleNode("ServiceData");
            XmlNode srvDat = doc.CreateElement("ServiceData");

            string s = Convert.ToBase64String(Encoding.UTF8.GetBytes(serviceData.InnerXml));
            srvDat.InnerText = s;

            node.ReplaceChild(srvDat, oldSrvDat);
        }

        protected XmlNode CheckBrileRixRspCode(XmlDocument doc, string serviceDataRspName, PCXActions cmd)
        {
            XmlNode result = null;
            int errCode = 0;
            string errMsg = "";
            XmlNode subordinateRspCode = doc.SelectSingleNode("brileRixResponse / brileRixServiceList / brileRixService / ServiceData /" + serviceDataRspName);
            if (subordinateRspCode == null)
            {
                subordinateRspCode = doc.SelectSingleNode("brileRixResponse / brileRixServiceList / brileRixService / ResponseCode");
                if (subordinateRspCode == null)
                {
                    subordinateRspCode = doc.SelectSingleNode("brileRixResponse / ResponseCode");
                    result = doc.SelectSingleNode("brileRixResponse / ResponseMessage");
                }
                else
                    result = doc.SelectSingleNode("brileRixResponse / brileRixServiceList / brileRixService / ResponseMessage");

                if (subordinateRspCode != null)
                    errCode = int.Parse(subordinateRspCode.InnerText);
                if (result != null)
                    errMsg = result.InnerText;
                OnCommandFailedEvent(new CommandFailedArgs(cmd, errCode + 1000, errMsg));
                subordinateRspCode = null;
            }
            return subordinateRspCode;
        }
        public async Task MakeRequestAsync(XmlDocument requestMsg, SendOrPostCallback callBack)
        {
            try
            {
                requestInProgress = true;
                requestMsg.CreateProcessingInstruction("Encoding", "utf-8");
                HttpResponseMessage ret = await DoRequestAsync(requestMsg);

                var result = await ret.Content.ReadAsStringAsync();
                xmlRsp = null;

                if (result.Length > 0)
                {
                    xmlRsp = new XmlDocument();
                    xmlRsp.LoadXml(result);

                    XmlNode sl = xmlRsp.SelectSingleNode("brileRixResponse/brileRixServiceList/brileRixService");
                    if (sl != null)
                    {
                        XmlNode sd = sl.SelectSingleNode("ServiceData");
                        if (sd != null)
                        {
                            byte[] data = Convert.FromBase64String(sd.InnerText);
                            string s = Encoding.UTF8.GetString(data);

                            if(s.Contains("?>"))
                            {
                                int i = s.IndexOf("?>");
                                s = s.Substring(i + 2);
                            }
                            XmlNode newNode = xmlRsp.CreateElement("ServiceData");
                            newNode.InnerXml = s;
                            sl.ReplaceChild(newNode, sd);
                        }
                    }

                    requestInProgress = false;
                }
                // call in context of calling specified in the constructor
                _synchContext.Post(callBack, new ResponseCallBack(ret.StatusCode, ret.ReasonPhrase, xmlRsp));
            }
            catch (Exception e)
            {
                // must call in context of UI because we get here from a background thread
                OnTraceEvent(new TraceEventArgs("PcxImpl_1::MakeRequestAsync"+e.Message));
                _exceptionMessge = e.Message;
                _synchContext.Post(callBack, null);
            }
        }

        public virtual async Task<HttpResponseMessage> DoRequestAsync(XmlDocument msg)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

            WebRequestHandler handler = new WebRequestHandler();
            handler.ClientCertificateOptions = ClientCertificateOption.Manual;
            handler.ServerCertificateValidationCallback += CertificateValidator;
            handler.ClientCertificates.Add(new System.Security.Cryptography.X509Certificates.X509Certificate2(CertStore + "\\" + CertName, OrgNr + RegisterId));
            handler.AuthenticationLevel = System.Net.Security.AuthenticationLevel.MutualAuthRequested;
            
            HttpClient client = new HttpClient(handler) { BaseAddress = new Uri(Url.Substring(0, Url.LastIndexOf('/'))), DefaultRequestHeaders = { { "Accept", "*/*" }, { "User-Agent", "OBROTIA" } } };
            client.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/xml");
            client.Timeout = new TimeSpan(0, 1, 0);
            var req = new HttpRequestMessage(HttpMethod.Post, Url)
            {
                Content = new StringContent(msg.OuterXml, Encoding.UTF8, "application/xml"),
            };

             return await client.SendAsync(req);
        }
        bool CertificateValidator(Object sender, System.Security.Cryptography.X509Certificates.X509Certificate cert, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
                 return true;

            if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors)
            {
                // Build a chain and validate it with the CA certificate kept in the certificate folder.
                System.Security.Cryptography.X509Certificates.X509Certificate2 caCert = new System.Security.Cryptography.X509Certificates.X509Certificate2(CertStore + "\\CA_certificates\\CaCCU.cer");
                System.Security.Cryptography.X509Certificates.X509Chain CheckChain = new System.Security.Cryptography.X509Certificates.X509Chain();
                CheckChain.ChainPolicy.RevocationMode = System.Security.Cryptography.X509Certificates.X509RevocationMode.NoCheck;
                CheckChain.ChainPolicy.ExtraStore.Add(caCert);
                CheckChain.ChainPolicy.VerificationFlags = System.Security.Cryptography.X509Certificates.X509VerificationFlags.AllowUnknownCertificateAuthority;
                bool CertificateOk = CheckChain.Build((System.Security.Cryptography.X509Certificates.X509Certificate2)cert);
                if (CertificateOk)
                {
                    // the chain must lead to the configured CA certificate
                    bool issuedByCa = false;
                    for (int i = 1; i < CheckChain.ChainElements.Count; i++)
                    {
                        if (CheckChain.ChainElements[i].Certificate.Thumbprint == caCert.Thumbprint)
                            issuedByCa = true;
                    }
                    CertificateOk = issuedByCa;
                }
                if(!CertificateOk)
                    _synchContext.Post(SynchedTraceData, new TraceEventArgs(TraceTypes.Text, "CertificateValidator returns false after X509Chain.Build()"));

                return CertificateOk;
            }

            return false;
        }
    }
}
