// Stand-in for the brileRix Swish host that the till posts to (a payment service that cannot be
// had here). It serves HTTP on 127.0.0.1, reads brileRixRequest (ServiceData as base64 text or as
// plain child elements) and answers brileRixResponse with its SwishResponse in base64, keeping
// merchants, payments and refunds in memory.
//   swish-host PORT [ORGNR REGID CERTDIR CERTNAME]
// With the optional arguments it first points this user's brileRix client (its registry key) at
// itself and at the client certificate CERTDIR/CERTNAME.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace SwishHostStub
{
    public class SwishHost
    {
        class Payment
        {
            public string Id, Reference, SwishNr, Action, Date, Mobile, Name, Message;
            public decimal Amount, Refunded;
            public bool Claimed, Confirmed;
        }

        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, string[]> merchants = new Dictionary<string, string[]>(); // OrgNr -> Swish number, security code
        /// <summary>
        /// Merchants, payments and refunds live only in this process's memory and are lost when it
        /// stops, unlike the real payment service.
        /// </summary>
        readonly List<Payment> payments = new List<Payment>();
        readonly Random random = new Random();
        int nextId = 1;

        public string Url { get; private set; }

        public SwishHost(int port)
        {
            Url = "http://127.0.0.1:" + port + "/swish/";
            listener.Prefixes.Add(Url);
        }

        static int Main(string[] args)
        {
            var host = new SwishHost(int.Parse(args[0]));
            if (args.Length >= 5)
                host.PointClientHere(args[1], args[2], args[3], args[4]);
            host.Start();
            Console.WriteLine("Swish host listening on " + host.Url);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>
        /// Points this user's brileRix client (its registry key) at this host and at the client
        /// certificate certDir/certName.
        /// </summary>
        public void PointClientHere(string orgNr, string regId, string certDir, string certName)
        {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Nortalor Pelleto\\BrileRix");
            key.SetValue("Url", Url + "request");
            key.SetValue("OrgNr", orgNr);
            key.SetValue("RegId", regId);
            key.SetValue("Certificates", certDir);
            key.SetValue("CertName", certName);
            key.Close();
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Serve(context));
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop() { listener.Close(); }

        void Serve(HttpListenerContext context)
        {
            string answer;
            try
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                answer = Handle(XElement.Parse(body)).ToString(SaveOptions.DisableFormatting);
            }
            catch (Exception e)
            {
                answer = new XElement("brileRixResponse", new XElement("ResponseCode", "1"), new XElement("ResponseMessage", e.Message)).ToString();
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "application/xml";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        XElement Handle(XElement request)
        {
            XElement service = request.Element("brileRixServiceList").Element("brileRixService");
            XElement data = service.Element("ServiceData");
            XElement swish = data.HasElements ? data.Element("SwishRequest")
                : XElement.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(data.Value.Trim())));
            XElement response = new XElement("SwishResponse");
            string orgNr = (string)swish.Element("SwishOrgNr") ?? (string)request.Element("OrgNr");
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + swish.ToString(SaveOptions.DisableFormatting));
            lock (payments)
            {
                switch ((string)swish.Element("SwishAction"))
                {
                    case "STATUS": Status(orgNr, response); break;
                    case "INITIATEPAYMENT": Initiate(swish, response); break;
                    case "WAITPAYMENT": Wait(orgNr, swish, response); break;
                    case "CONFIRMPAYMENT": Confirm(swish, response); break;
                    case "REFUNDPAYMENT": Refund(orgNr, swish, response); break;
                    default: Code(response, 10, "Unknown SwishAction"); break;
                }
            }
            return new XElement("brileRixResponse",
                new XElement("RequestID", (string)request.Element("RequestID")),
                new XElement("ResponseCode", "0"),
                new XElement("brileRixServiceList",
                    new XElement("brileRixService",
                        new XElement("ServiceID", (string)service.Element("ServiceID")),
                        new XElement("ResponseCode", "0"),
                        new XElement("ServiceData", Convert.ToBase64String(Encoding.UTF8.GetBytes(response.ToString(SaveOptions.DisableFormatting)))))));
        }

        static XElement Code(XElement response, int code, string message)
        {
            response.Add(new XElement("ResponseCode", code), new XElement("ResponseMessage", message));
            return response;
        }

        static decimal Amount(XElement swish, string name)
        {
            return decimal.Parse(((string)swish.Element(name)).Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        string[] Merchant(string orgNr)
        {
            if (!merchants.ContainsKey(orgNr))
            {
                string digits = orgNr.PadLeft(7, '0');
                merchants[orgNr] = new[] { "123" + digits.Substring(digits.Length - 7), random.Next(100000, 1000000).ToString() };
            }
            return merchants[orgNr];
        }

        void Status(string orgNr, XElement response)
        {
            string[] merchant = Merchant(orgNr);
            Code(response, 0, "OK").Add(new XElement("SwishNumber", merchant[0]), new XElement("SwishSecurityCode", merchant[1]));
        }

        Payment Store(string action, string swishNr, decimal amount, string mobile, string name, string message)
        {
            var payment = new Payment { Id = (nextId++).ToString("D10"), Action = action, SwishNr = swishNr, Amount = amount, Mobile = mobile, Name = name, Message = message,
                Date = DateTime.Now.ToString("yyyyMMdd HH:mm:ss") };
            payment.Reference = "R" + payment.Id;
            payments.Add(payment);
            return payment;
        }

        static void List(XElement response, Payment payment)
        {
            XElement item = new XElement("SwishPayment",
                new XElement("SwishAction", payment.Action),
                new XElement("SwishDate", payment.Date),
                new XElement("SwishAmount", payment.Amount.ToString("0.00", CultureInfo.InvariantCulture)),
                new XElement("SwishTransactionId", payment.Id),
                new XElement("SwishReference", payment.Reference));
            // Masking on the till needs at least four digits and a first and last name.
            if ((payment.Mobile ?? "").Length >= 4) item.Add(new XElement("SwishCustomerMobile", payment.Mobile));
            if ((payment.Name ?? "").Trim().Contains(" ")) item.Add(new XElement("SwishCustomerName", payment.Name));
            if (!string.IsNullOrEmpty(payment.Message)) item.Add(new XElement("SwishUserMessage", payment.Message));
            Code(response, 0, "OK").Add(new XElement("SwishPaymentList", item));
        }

        Payment Find(string id)
        {
            return payments.Find(p => p.Id == id && p.Action == "PURCHASE");
        }

        // A negative amount with a transaction id is the customer's refund of that payment.
        void Initiate(XElement swish, XElement response)
        {
            decimal amount = Amount(swish, "SwishAmount");
            if (amount < 0)
            {
                Payment original = Find((string)swish.Element("SwishTransactionId"));
                if (original == null) { Code(response, 32, "Unknown transaction id"); return; }
                if (-amount > original.Amount - original.Refunded) { Code(response, 33, "Amount above the payment"); return; }
                original.Refunded -= amount;
                List(response, Store("REFUND", original.SwishNr, -amount, original.Mobile, original.Name, original.Id));
                return;
            }
            List(response, Store("PURCHASE", (string)swish.Element("SwishNumber"), amount, (string)swish.Element("SwishCustomerMobile"),
                (string)swish.Element("SwishCustomerName"), (string)swish.Element("SwishUserMessage")));
        }

        // Waits up to SwishDelta seconds for an unclaimed payment to that Swish number (of that
        // amount, where the request names one); none answers 23 and the till asks again. A Swish
        // number that is not the merchant's is refused.
        void Wait(string orgNr, XElement swish, XElement response)
        {
            string swishNr = (string)swish.Element("SwishNumber");
            if (swishNr != Merchant(orgNr)[0]) { Code(response, 30, "Unknown Swish number"); return; }
            decimal? amount = swish.Element("SwishAmount") == null ? (decimal?)null : Amount(swish, "SwishAmount");
            DateTime until = DateTime.Now.AddSeconds(int.Parse((string)swish.Element("SwishDelta") ?? "15"));
            while (true)
            {
                Payment payment = payments.Find(p => p.Action == "PURCHASE" && !p.Claimed && p.SwishNr == swishNr && (amount == null || p.Amount == amount));
                if (payment != null)
                {
                    payment.Claimed = true;
                    List(response, payment);
                    return;
                }
                if (DateTime.Now >= until) { Code(response, 23, "No payment"); return; }
                Monitor.Wait(payments, 200);
            }
        }

        void Confirm(XElement swish, XElement response)
        {
            Payment payment = Find((string)swish.Element("SwishTransactionId"));
            if (payment == null) { Code(response, 32, "Unknown transaction id"); return; }
            payment.Confirmed = true;
            Code(response, 0, "OK");
        }

        void Refund(string orgNr, XElement swish, XElement response)
        {
            if ((string)swish.Element("SwishSecurityCode") != Merchant(orgNr)[1]) { Code(response, 31, "Wrong security code"); return; }
            Payment original = Find((string)swish.Element("SwishTransactionId"));
            if (original == null || original.SwishNr != (string)swish.Element("SwishNumber")) { Code(response, 32, "Unknown transaction id"); return; }
            decimal amount = Amount(swish, "RefundAmount");
            if (amount <= 0 || amount > original.Amount - original.Refunded) { Code(response, 33, "Amount above the payment"); return; }
            original.Refunded += amount;
            List(response, Store("REFUND", original.SwishNr, amount, original.Mobile, original.Name, original.Id));
        }
    }
}
