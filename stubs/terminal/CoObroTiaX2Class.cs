// Stand-in for the card terminal's COM class (CoObroTiaX2Class): a device that cannot be had here.
// It keeps the terminal's state in memory and answers each call with the events a terminal sends
// to the sinks advised on its one connection point (ICoObroTiaX2Events).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices.ComTypes;

namespace OBROTIA
{
    public class CoObroTiaX2Class : CoObroTiaX2, IConnectionPointContainer, IConnectionPoint
    {
        // Status, result data and receipt item numbers as the wrapper reads them.
        const int Disconnected = 0, Ready = 1, Opened = 2, Closed = 3, TransactionStarted = 4, ReadyForNext = 5, CommThreadTerminated = 7;
        const int CustomerReceiptData = 1, MerchantReceiptData = 2, CloseBatchData = 3, TrmConfigData = 4, CurrentBatchData = 5, TransLogData = 6, UnsentData = 8;
        const int riTrmId = 8, riTime = 9, riAmount = 10, riTotal = 11, riCardNoMasked = 15, riAuthInfo = 19, riTxnType = 27, riDenial = 31, riEnd = -1;

        class Txn { public int Type, Amount, Number; public string Pan, Time, Auth; public bool Approved; }

        readonly Dictionary<int, ICoObroTiaX2Events> sinks = new Dictionary<int, ICoObroTiaX2Events>();
        readonly List<Txn> batch = new List<Txn>();
        readonly Dictionary<string, string> settings = new Dictionary<string, string>();
        int nextCookie = 1, status = Disconnected, txnType, amount = -1, txnNumber;
        string link = "";
        Txn lastResult;

        public static string LogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "terminal.log");

        void Raise(Action<ICoObroTiaX2Events> send)
        {
            foreach (ICoObroTiaX2Events sink in new List<ICoObroTiaX2Events>(sinks.Values)) { send(sink); }
        }

        void Status(int newStatus)
        {
            status = newStatus;
            Raise(s => s.statusChangeEvent(newStatus));
        }

        void Display(string row1, string row2, string row3 = "", string row4 = "")
        {
            Raise(s => s.terminalDspEvent(ref row1, ref row2, ref row3, ref row4));
        }

        void Info(string text)
        {
            Raise(s => s.infoEvent(ref text));
        }

        void ResultData(int type, int item, string description, string value)
        {
            Raise(s => s.resultDataEvent(type, item, ref description, ref value));
        }

        // A call made in a state that does not allow it is refused with the command's DispId.
        bool Allowed(bool ok, int cmd, string name)
        {
            if (!ok) { Raise(s => s.lppCmdFailedEvent(cmd, 1, ref name)); }
            return ok;
        }

        static string Money(int hundredths) { return (hundredths / 100) + "," + (hundredths % 100).ToString("00"); }

        public void initLan(string terminalAdr, int terminalPort) { Init(terminalAdr + ":" + terminalPort); }
        public void initRs232(int comPort, string config) { Init("COM" + comPort + " " + config); }
        public void connect() { if (Allowed(link != "", 12, "connect")) { Status(Ready); } }

        void Init(string address)
        {
            link = address;
            Info("Connected to terminal " + address);
            Status(Ready);
        }

        public void open() { if (Allowed(status != Disconnected && status != CommThreadTerminated, 2, "open")) { Status(Opened); Display("Welcome", ""); } }

        public void start(int lppType)
        {
            if (Allowed(status == Opened || status == ReadyForNext, 3, "start"))
            {
                txnType = lppType;
                amount = -1;
                Status(TransactionStarted);
            }
        }

        public void sendAmounts(int amount, int VAT, int cashBack)
        {
            if (Allowed(status == TransactionStarted, 7, "sendAmounts"))
            {
                this.amount = amount + cashBack;
                Display("Amount: " + Money(this.amount) + " SEK", "Insert or swipe card");
            }
        }

        public void sendCardData(string pan, string expDate, string CVV)
        {
            if (Allowed(status == TransactionStarted && amount >= 0, 8, "sendCardData"))
            {
                string masked = new string('*', Math.Max(0, pan.Length - 4)) + pan.Substring(Math.Max(0, pan.Length - 4));
                string expiry = expDate;
                string none = "";
                Raise(s => s.cardDataEvent(ref masked, ref expiry, ref none, ref none));
                Txn txn = new Txn { Type = txnType, Amount = amount, Pan = masked, Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm"), Approved = amount > 0, Number = ++txnNumber };
                txn.Auth = txn.Approved ? (100000 + txn.Number).ToString() : "";
                Result(txn);
            }
        }

        void Result(Txn txn)
        {
            lastResult = txn;
            if (txn.Approved) { batch.Add(txn); }
            string text = txn.Approved ? "APPROVED" : "DECLINED";
            string clearing = "CARD";
            Display(text, Money(txn.Amount) + " SEK");
            Raise(s => s.txnResultEvent(txn.Type, txn.Approved ? 0 : 1, ref text, ref clearing));
            Status(ReadyForNext);
        }

        public void cancel()
        {
            if (Allowed(status == TransactionStarted, 10, "cancel"))
            {
                Result(new Txn { Type = txnType, Amount = Math.Max(amount, 0), Pan = "", Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm"), Auth = "", Number = ++txnNumber });
            }
        }

        public void customerReceipt() { Receipt(CustomerReceiptData, 15, "customerReceipt"); }
        public void merchantReceipt() { Receipt(MerchantReceiptData, 16, "merchantReceipt"); }

        void Receipt(int type, int cmd, string name)
        {
            if (Allowed(lastResult != null, cmd, name))
            {
                ResultData(type, riTrmId, "Terminal: ", link);
                ResultData(type, riTime, "", lastResult.Time);
                ResultData(type, riTxnType, "", lastResult.Type == 4353 ? "RETUR" : "KÖP");
                ResultData(type, riCardNoMasked, "", lastResult.Pan);
                ResultData(type, riAmount, "SEK:", Money(lastResult.Amount));
                ResultData(type, lastResult.Approved ? riAuthInfo : riDenial, lastResult.Approved ? "Auth:" : "", lastResult.Approved ? lastResult.Auth : "Ej godkänd");
                ResultData(type, riEnd, "", "");
            }
        }

        public void end() { if (Allowed(status == ReadyForNext || status == TransactionStarted, 4, "end")) { txnType = 0; Status(Opened); } }
        public void endTransaction() { end(); }
        public void close() { if (Allowed(status != Disconnected && status != CommThreadTerminated, 5, "close")) { Status(Closed); } }
        public void disconnect() { Status(Disconnected); }
        public void terminate() { link = ""; Status(CommThreadTerminated); }

        // Reports: the approved transactions of the open batch.
        void Totals(int type, bool close)
        {
            int total = 0;
            foreach (Txn txn in batch) { total += txn.Type == 4353 ? -txn.Amount : txn.Amount; }
            ResultData(type, riTotal, batch.Count + " txn, SEK:", Money(total));
            ResultData(type, riEnd, "", "");
            if (close) { batch.Clear(); }
        }

        public void batchReport() { Totals(CloseBatchData, true); }
        public void currentBatch() { Totals(CurrentBatchData, false); }

        public void transLogByNbr(int reportType, int nbr)
        {
            foreach (Txn txn in batch) { if (txn.Number >= nbr) { ResultData(TransLogData, riAmount, txn.Number + " " + txn.Time, Money(txn.Amount)); } }
            ResultData(TransLogData, riEnd, "", "");
        }

        public void transLogByPeriod(int reportType, string from, string to)
        {
            foreach (Txn txn in batch)
            {
                if (string.CompareOrdinal(txn.Time, from) >= 0 && string.CompareOrdinal(txn.Time, to) <= 0) { ResultData(TransLogData, riAmount, txn.Number + " " + txn.Time, Money(txn.Amount)); }
            }
            ResultData(TransLogData, riEnd, "", "");
        }

        public void unsentTransactions() { ResultData(UnsentData, riTotal, "Unsent: ", "0"); ResultData(UnsentData, riEnd, "", ""); }

        public void terminalConfig()
        {
            ResultData(TrmConfigData, riTrmId, "Terminal: ", link);
            foreach (KeyValuePair<string, string> setting in settings) { ResultData(TrmConfigData, 0, setting.Key + ": ", setting.Value); }
            ResultData(TrmConfigData, riEnd, "", "");
        }

        void Set(string name, string value) { settings[name] = value; Info(name + " set to " + value); }

        public void setCloseBatchTime(string time) { Set("Close batch time", time); }
        public void setUniqueId(string id) { Set("Unique id", id); }
        public void setCashier(string cashier) { Set("Cashier", cashier); }
        public void useMCC(int mccRef) { Set("MCC", mccRef.ToString()); }
        public void changeLanguage() { Set("Language", settings.ContainsKey("Language") && settings["Language"] == "EN" ? "SV" : "EN"); }
        public void sendApprovalCode(string approvalCode) { Set("Approval code", approvalCode); }
        public void sendPaymentCode(string paymentCode) { Raise(s => s.paymentCodeEvent(ref paymentCode)); }
        public void bonusValidation(int validity, string description) { Set("Bonus " + validity, description); }
        public void testHostConnection() { Info(link != "" ? "Host connection OK" : "No connection to terminal"); }

        public void logMessage(string message)
        {
            lock (sinks) { File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message + Environment.NewLine); }
        }

        // One connection point, for ICoObroTiaX2Events.
        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            // An interface with no connection point here throws ArgumentException; a COM
            // connection point container instead answers CONNECT_E_NOCONNECTION and sets the out
            // pointer to null.
            if (riid != typeof(ICoObroTiaX2Events).GUID) { throw new ArgumentException("No connection point for " + riid); }
            ppCP = this;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            pdwCookie = nextCookie++;
            // The sink is cast directly, so a sink that lacks ICoObroTiaX2Events throws
            // InvalidCastException here; a COM connection point answers CONNECT_E_CANNOTCONNECT
            // for such a sink.
            sinks[pdwCookie] = (ICoObroTiaX2Events)pUnkSink;
        }

        public void Unadvise(int dwCookie) { sinks.Remove(dwCookie); }

        public void GetConnectionInterface(out Guid pIID) { pIID = typeof(ICoObroTiaX2Events).GUID; }
        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = this; }
        /// <summary>
        /// This stub throws NotSupportedException here; a COM connection point container hands back
        /// an enumerator over its connection points.
        /// </summary>
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotSupportedException(); }
        public void EnumConnections(out IEnumConnections ppEnum) { throw new NotSupportedException(); }
    }
}
