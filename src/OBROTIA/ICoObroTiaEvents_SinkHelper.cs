/*
 * Bridges calls on the ICoObroTiaEvents COM interface to .NET delegates. Each interface method
 * checks its own public delegate field and, when one is set, passes every argument straight
 * through; otherwise it returns without doing anything. The fields are public so that code outside
 * the class can store a handler and the connection cookie after construction, and the class itself
 * never assigns them after its constructor. ClassInterface None keeps COM from generating a class
 * interface, so callers reach the object only through the event interface, and FHidden marks the
 * type as hidden in type-library browsers.
 */
namespace OBROTIA
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Same shape as the X2 sink helper, but for ICoObroTiaEvents, which adds terminatedEvent and
    /// passes no unitId to txnResultEvent.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class ICoObroTiaEvents_SinkHelper : ICoObroTiaEvents
    {
        /// <summary>
        /// There is one delegate field per event method. Each stays null until it is assigned from
        /// outside, and while it is null its event method does nothing.
        /// </summary>
        public ICoObroTiaEvents_infoEventEventHandler m_infoEventDelegate;
        public ICoObroTiaEvents_statusChangeEventEventHandler m_statusChangeEventDelegate;
        public ICoObroTiaEvents_cardDataEventEventHandler m_cardDataEventDelegate;
        public ICoObroTiaEvents_resultDataEventEventHandler m_resultDataEventDelegate;
        public ICoObroTiaEvents_referralEventEventHandler m_referralEventDelegate;
        public ICoObroTiaEvents_txnResultEventEventHandler m_txnResultEventDelegate;
        public ICoObroTiaEvents_terminalDspEventEventHandler m_terminalDspEventDelegate;
        public ICoObroTiaEvents_lppCmdFailedEventEventHandler m_lppCmdFailedEventDelegate;
        public ICoObroTiaEvents_paymentCodeEventEventHandler m_paymentCodeEventDelegate;
        public ICoObroTiaEvents_exceptionEventEventHandler m_exceptionEventDelegate;
        public ICoObroTiaEvents_terminatedEventEventHandler m_terminatedEventDelegate;
        /// <summary>
        /// Holds the cookie for the connection this sink belongs to. It starts at 0, and nothing in
        /// this class reads it.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The strings arrive by ref, so any value the handler assigns to pMedia, pCode, pTrack or
        /// pPaymentType is what the caller sees afterwards.
        /// </summary>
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
        /// This event exists only on this interface. It uses the same null check and ref
        /// pass-through as exceptionEvent, and forwards the string and the code unchanged.
        /// </summary>
        public void terminatedEvent(ref string pTerminatedString, int nExceptionCode)
        {
            if (this.m_terminatedEventDelegate != null)
            {
                this.m_terminatedEventDelegate(ref pTerminatedString, nExceptionCode);
            }
        }

        /// <summary>
        /// A handler for this event takes (int, int, ref string). A handler written for the
        /// four-argument X2 txnResultEvent has a different delegate type and does not fit this
        /// field.
        /// </summary>
        public void txnResultEvent(int txnResult, int nRetCode, ref string txnLog)
        {
            if (this.m_txnResultEventDelegate != null)
            {
                this.m_txnResultEventDelegate(txnResult, nRetCode, ref txnLog);
            }
        }

        /// <summary>
        /// The constructor is internal, so only code in this assembly can create sinks. The
        /// assignments set the same 0 and null values the fields would hold by default, which
        /// leaves every event method inert until a handler is stored.
        /// </summary>
        internal ICoObroTiaEvents_SinkHelper()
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
            this.m_terminatedEventDelegate = null;
            this.m_statusChangeEventDelegate = null;
            this.m_paymentCodeEventDelegate = null;
        }
    }
}
