/*
 * Bridges calls on the ICoObroTiaX2Events COM interface to .NET delegates. Each interface method
 * checks its own public delegate field and forwards all arguments when one is set; otherwise it
 * returns without doing anything. ICoObroTiaX2Events_EventProvider creates one sink per added
 * handler, fills a single delegate field, stores the Advise cookie in m_dwCookie and later passes
 * that cookie to Unadvise. On a sink built by the provider, at most one of these methods reaches a
 * handler and the rest do nothing.
 */
namespace OBROTIA
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterface None means COM sees the object only through ICoObroTiaX2Events, the interface
    /// the connection-point source calls.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class ICoObroTiaX2Events_SinkHelper : ICoObroTiaX2Events
    {
        public ICoObroTiaX2Events_infoEventEventHandler m_infoEventDelegate;
        public ICoObroTiaX2Events_statusChangeEventEventHandler m_statusChangeEventDelegate;
        public ICoObroTiaX2Events_cardDataEventEventHandler m_cardDataEventDelegate;
        public ICoObroTiaX2Events_resultDataEventEventHandler m_resultDataEventDelegate;
        public ICoObroTiaX2Events_referralEventEventHandler m_referralEventDelegate;
        public ICoObroTiaX2Events_txnResultEventEventHandler m_txnResultEventDelegate;
        public ICoObroTiaX2Events_terminalDspEventEventHandler m_terminalDspEventDelegate;
        public ICoObroTiaX2Events_lppCmdFailedEventEventHandler m_lppCmdFailedEventDelegate;
        public ICoObroTiaX2Events_paymentCodeEventEventHandler m_paymentCodeEventDelegate;
        public ICoObroTiaX2Events_exceptionEventEventHandler m_exceptionEventDelegate;
        /// <summary>
        /// The provider sets this to the cookie returned from Advise. It is 0 until then.
        /// </summary>
        public int m_dwCookie;

        public void cardDataEvent(ref string pMedia, ref string pCode, ref string pTrack, ref string pPaymentType)
        {
            if (this.m_cardDataEventDelegate != null)
            {
                this.m_cardDataEventDelegate(ref pMedia, ref pCode, ref pTrack, ref pPaymentType);
            }
        }

        public void exceptionEvent(ref string ExceptionString, int nExceptionCode)
        {
            if (this.m_exceptionEventDelegate != null)
            {
                this.m_exceptionEventDelegate(ref ExceptionString, nExceptionCode);
            }
        }

        public void infoEvent(ref string pMessage)
        {
            if (this.m_infoEventDelegate != null)
            {
                this.m_infoEventDelegate(ref pMessage);
            }
        }

        public void lppCmdFailedEvent(int lCommandId, int lErrorCode, ref string pCommandName)
        {
            if (this.m_lppCmdFailedEventDelegate != null)
            {
                this.m_lppCmdFailedEventDelegate(lCommandId, lErrorCode, ref pCommandName);
            }
        }

        public void paymentCodeEvent(ref string PaymentCode)
        {
            if (this.m_paymentCodeEventDelegate != null)
            {
                this.m_paymentCodeEventDelegate(ref PaymentCode);
            }
        }

        public void referralEvent(ref string pResult)
        {
            if (this.m_referralEventDelegate != null)
            {
                this.m_referralEventDelegate(ref pResult);
            }
        }

        public void resultDataEvent(int validationResult, int resultType, ref string results, ref string paymentCode)
        {
            if (this.m_resultDataEventDelegate != null)
            {
                this.m_resultDataEventDelegate(validationResult, resultType, ref results, ref paymentCode);
            }
        }

        /// <summary>
        /// newStatus is passed by value, so unlike the string arguments, the handler cannot change
        /// it for the caller.
        /// </summary>
        public void statusChangeEvent(int newStatus)
        {
            if (this.m_statusChangeEventDelegate != null)
            {
                this.m_statusChangeEventDelegate(newStatus);
            }
        }

        public void terminalDspEvent(ref string pTerminalDsp, ref string pCommand, ref string pArgs, ref string pResult)
        {
            if (this.m_terminalDspEventDelegate != null)
            {
                this.m_terminalDspEventDelegate(ref pTerminalDsp, ref pCommand, ref pArgs, ref pResult);
            }
        }

        /// <summary>
        /// Takes four arguments. unitId sits between nRetCode and txnLog and, like txnLog, is
        /// passed by ref, so a value the handler assigns is visible to the caller.
        /// </summary>
        public void txnResultEvent(int txnResult, int nRetCode, ref string unitId, ref string txnLog)
        {
            if (this.m_txnResultEventDelegate != null)
            {
                this.m_txnResultEventDelegate(txnResult, nRetCode, ref unitId, ref txnLog);
            }
        }

        /// <summary>
        /// The constructor is internal, so sinks come only from this assembly, where the provider
        /// creates them. All delegates start null and the cookie starts at 0, so no event reaches a
        /// handler until one is stored.
        /// </summary>
        internal ICoObroTiaX2Events_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_terminalDspEventDelegate = null;
            this.m_infoEventDelegate = null;
            this.m_exceptionEventDelegate = null;
            this.m_txnResultEventDelegate = null;
            this.m_referralEventDelegate = null;
            this.m_lppCmdFailedEventDelegate = null;
            this.m_cardDataEventDelegate = null;
            this.m_resultDataEventDelegate = null;
            this.m_statusChangeEventDelegate = null;
            this.m_paymentCodeEventDelegate = null;
        }
    }
}
