namespace OBROTIA
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The terminal's call interface, as CoObroTiaClass declares it.
    /// </summary>
    public interface IObroTia
    {
        void initLan(string terminalAdr, int terminalPort);
        void open();
        void start(int lppType);
        void end();
        void close();
        void disconnect();
        void sendAmounts(int amount, int VAT, int cashBack);
        void sendCardData(string pan, string expDate, string CVV);
        void cancel();
        void terminate();
        void connect();
        void sendApprovalCode(string approvalCode);
        void bonusValidation(int validity, string description);
        void customerReceipt();
        void merchantReceipt();
        void batchReport();
        void initRs232(int comPort, string config);
        void terminalConfig();
        void transLogByNbr(int reportType, int nbr);
        void transLogByPeriod(int reportType, string from, string to);
        void unsentTransactions();
        void currentBatch();
        void testHostConnection();
        void setCloseBatchTime(string time);
        void endTransaction();
        void sendPaymentCode(string paymentCode);
        void changeLanguage();
        void setUniqueId(string id);
        void setCashier(string cashier);
        void useMCC(int mccRef);
    }

    /// <summary>
    /// Joins the call interface with the first event set. CoObroTiaX2 joins it with the X2 set,
    /// which the provider in this namespace serves.
    /// </summary>
    public interface CoObroTia : IObroTia, ICoObroTiaEvents_Event
    {
    }

    /// <summary>
    /// The X2 terminal: the same calls, plus a line written to the terminal's log.
    /// </summary>
    public interface CoObroTiaX2 : IObroTia, ICoObroTiaX2Events_Event
    {
        void logMessage(string message);
    }

    /// <summary>
    /// This GUID names the first event set. The X2 provider looks its connection point up by the
    /// GUID of ICoObroTiaX2Events instead, so the two must not be swapped.
    /// </summary>
    [Guid("f41df7fb-5014-4859-b4dd-854a9d2143cc")]
    public interface ICoObroTiaEvents
    {
        void cardDataEvent(ref string pMedia, ref string pCode, ref string pTrack, ref string pPaymentType);
        void exceptionEvent(ref string ExceptionString, int nExceptionCode);
        void infoEvent(ref string pMessage);
        void lppCmdFailedEvent(int lCommandId, int lErrorCode, ref string pCommandName);
        void paymentCodeEvent(ref string PaymentCode);
        void referralEvent(ref string pResult);
        void resultDataEvent(int validationResult, int resultType, ref string results, ref string paymentCode);
        void statusChangeEvent(int newStatus);
        void terminalDspEvent(ref string pTerminalDsp, ref string pCommand, ref string pArgs, ref string pResult);
        void terminatedEvent(ref string pTerminatedString, int nExceptionCode);
        void txnResultEvent(int txnResult, int nRetCode, ref string txnLog);
    }

    /// <summary>
    /// Init passes this GUID to FindConnectionPoint, so it has to match the event interface the X2
    /// object exposes, or the lookup finds no connection point.
    /// </summary>
    [Guid("e95880aa-ab75-419b-8233-bc1cf5f72fcb")]
    public interface ICoObroTiaX2Events
    {
        void cardDataEvent(ref string pMedia, ref string pCode, ref string pTrack, ref string pPaymentType);
        void exceptionEvent(ref string ExceptionString, int nExceptionCode);
        void infoEvent(ref string pMessage);
        void lppCmdFailedEvent(int lCommandId, int lErrorCode, ref string pCommandName);
        void paymentCodeEvent(ref string PaymentCode);
        void referralEvent(ref string pResult);
        void resultDataEvent(int validationResult, int resultType, ref string results, ref string paymentCode);
        void statusChangeEvent(int newStatus);
        void terminalDspEvent(ref string pTerminalDsp, ref string pCommand, ref string pArgs, ref string pResult);
        /// <summary>
        /// Takes unitId before txnLog, unlike the first event set, and this set has no
        /// terminatedEvent, so handlers written for one set do not fit the other.
        /// </summary>
        void txnResultEvent(int txnResult, int nRetCode, ref string unitId, ref string txnLog);
    }

    public interface ICoObroTiaEvents_Event
    {
    }

    /// <summary>
    /// Declares no members. The provider class implementing it supplies the add_ and remove_
    /// methods for each X2 event itself.
    /// </summary>
    public interface ICoObroTiaX2Events_Event
    {
    }

    /// <summary>
    /// Each delegate repeats the parameter list of the method of the same name in ICoObroTiaEvents.
    /// </summary>
    public delegate void ICoObroTiaEvents_cardDataEventEventHandler(ref string pMedia, ref string pCode, ref string pTrack, ref string pPaymentType);
    public delegate void ICoObroTiaEvents_exceptionEventEventHandler(ref string ExceptionString, int nExceptionCode);
    public delegate void ICoObroTiaEvents_infoEventEventHandler(ref string pMessage);
    public delegate void ICoObroTiaEvents_lppCmdFailedEventEventHandler(int lCommandId, int lErrorCode, ref string pCommandName);
    public delegate void ICoObroTiaEvents_paymentCodeEventEventHandler(ref string PaymentCode);
    public delegate void ICoObroTiaEvents_referralEventEventHandler(ref string pResult);
    public delegate void ICoObroTiaEvents_resultDataEventEventHandler(int validationResult, int resultType, ref string results, ref string paymentCode);
    public delegate void ICoObroTiaEvents_statusChangeEventEventHandler(int newStatus);
    public delegate void ICoObroTiaEvents_terminalDspEventEventHandler(ref string pTerminalDsp, ref string pCommand, ref string pArgs, ref string pResult);
    public delegate void ICoObroTiaEvents_terminatedEventEventHandler(ref string pTerminatedString, int nExceptionCode);
    public delegate void ICoObroTiaEvents_txnResultEventEventHandler(int txnResult, int nRetCode, ref string txnLog);

    public delegate void ICoObroTiaX2Events_cardDataEventEventHandler(ref string pMedia, ref string pCode, ref string pTrack, ref string pPaymentType);
    public delegate void ICoObroTiaX2Events_exceptionEventEventHandler(ref string ExceptionString, int nExceptionCode);
    public delegate void ICoObroTiaX2Events_infoEventEventHandler(ref string pMessage);
    public delegate void ICoObroTiaX2Events_lppCmdFailedEventEventHandler(int lCommandId, int lErrorCode, ref string pCommandName);
    public delegate void ICoObroTiaX2Events_paymentCodeEventEventHandler(ref string PaymentCode);
    public delegate void ICoObroTiaX2Events_referralEventEventHandler(ref string pResult);
    public delegate void ICoObroTiaX2Events_resultDataEventEventHandler(int validationResult, int resultType, ref string results, ref string paymentCode);
    public delegate void ICoObroTiaX2Events_statusChangeEventEventHandler(int newStatus);
    public delegate void ICoObroTiaX2Events_terminalDspEventEventHandler(ref string pTerminalDsp, ref string pCommand, ref string pArgs, ref string pResult);
    /// <summary>
    /// Parameter order must follow ICoObroTiaX2Events.txnResultEvent, with unitId before txnLog.
    /// </summary>
    public delegate void ICoObroTiaX2Events_txnResultEventEventHandler(int txnResult, int nRetCode, ref string unitId, ref string txnLog);
}
