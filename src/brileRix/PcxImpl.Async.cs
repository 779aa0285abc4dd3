/*
 * Sends an XML request over HTTPS with a client certificate and hands the parsed response back
 * through the stored synchronization context. MakeRequestAsync awaits DoRequestAsync, loads the
 * body as XML and decodes the base64 ServiceData of the first service into inline XML. It then
 * posts a ResponseCallBack to the given callback; on any exception it records the message and
 * posts null instead.
 */
using System;
using System.Text;

using System.Xml;

using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;

using System.Net;

namespace brileRix
{
    public partial class PcxImpl
    {
        public async Task MakeRequestAsync(XmlDocument requestMsg, SendOrPostCallback callBack)
        {
            try
            {
                requestInProgress = true;
                requestMsg.CreateProcessingInstruction("Encoding", "utf-8");
                HttpResponseMessage ret = await DoRequestAsync(requestMsg);

                var result = await ret.Content.ReadAsStringAsync();
                // Cleared first so that an empty body reaches the callback as a null response
                // rather than the previous one.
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

                            // The decoded text may start with an XML declaration, which is not
                            // allowed inside element content, so everything up to and including
                            // the first "?>" is dropped: "<?xml version='1.0'?><R/>" becomes
                            // "<R/>".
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
                OnTraceEvent(new TraceEventArgs("PcxImpl::MakeRequestAsync"+e.Message));
                _exceptionMessage = e.Message;
                _synchContext.Post(callBack, null);
            }
        }

        public virtual async Task<HttpResponseMessage> DoRequestAsync(XmlDocument msg)
        {
            // This sets the allowed TLS versions for the whole process, not just for this client.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

            WebRequestHandler handler = new WebRequestHandler();
            handler.ClientCertificateOptions = ClientCertificateOption.Manual;
            handler.ServerCertificateValidationCallback += CertificateValidator;
            // The client certificate file path is CertStore joined to CertName with a backslash,
            // and the file is opened with OrgNr followed by RegisterId as its password.
            handler.ClientCertificates.Add(new System.Security.Cryptography.X509Certificates.X509Certificate2(CertStore + "\\" + CertName, OrgNr + RegisterId));
            handler.AuthenticationLevel = System.Net.Security.AuthenticationLevel.MutualAuthRequested;
            
            // The base address is Url cut before its last slash, so ".../api/send" gives
            // ".../api". A Url with no slash makes Substring throw, and MakeRequestAsync catches
            // that.
            HttpClient client = new HttpClient(handler) { BaseAddress = new Uri(Url.Substring(0, Url.LastIndexOf('/'))), DefaultRequestHeaders = { { "Accept", "*/*" }, { "User-Agent", "OBROTIA" } } };
            client.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/xml");
            // Requests are abandoned after one minute.
            client.Timeout = new TimeSpan(0, 1, 0);
            var req = new HttpRequestMessage(HttpMethod.Post, Url)
            {
                Content = new StringContent(msg.OuterXml, Encoding.UTF8, "application/xml"),
            };

             return await client.SendAsync(req);
        }
    }
}
