using System;
using System.Runtime.CompilerServices;

namespace brileRix
{
    #region Event Log

    public class TraceEventArgs : EventArgs
    {
        public TraceEventArgs(string msg)
        {
            TraceMsg = msg;
        }

        public string TraceMsg { get; }
    }

    public enum TraceTypes
    {
        Text = 0,
        XMLOut,
        XMLIn
    }

    #endregion

    #region Error Events
    /// <summary>
    /// errCode is derived from the message text's hash masked to 30 bits, so it is never negative;
    /// it is not stable between runtimes, because string hashes may differ.
    /// </summary>
    public class CommandFailedArgs : EventArgs
    {
        public CommandFailedArgs(Swish.SwishErrCodes code, string message)
        {
            command = (int) code;
            errCode = message.GetHashCode();
            errCode = 0x3fffffff & errCode;
            this.message = message;
        }

        /// <summary>
        /// Any exception is reported as ServiceUnavailable.
        /// </summary>
        public CommandFailedArgs(Exception ex)
        {
            command = (int) Swish.SwishErrCodes.ServiceUnavailable;

            message = ex.Message;
            errCode = message.GetHashCode();
            errCode = 0x3fffffff & errCode;
            this.message = message;
        }

        public int command { get; }
        public int errCode { get; }
        public string message { get; }
    }
    #endregion

    #region Status Arguments
    /// <summary>
    /// The caller stores these in currentSwishStatus; only SwishWaiting leads it to call
    /// StopWaiting.
    /// </summary>
    public enum PCXStatuses
    {
        SwishNotAvailable = 0,
        SwishAvailable,
        SwishWaiting,
        SwishNotExpectingResult,
        SwishNotWaiting
    }

    public enum PCXActions
    {
        SwishStatus = 0,
        SwishRegister,
        SwishUnregister,
        SwishListActions,
        SwishWaitPayment,
        SwishListPayments,
        SwishListConfirmed,
        SwishConfirmedPayment,
        SwishInitiatePayment,
        SwishRepostWaitPayment,
        SwishRefund
    }

    public class StatusArgs : EventArgs
    {
        public StatusArgs(PCXStatuses status, string text)
        {
            Status = status;
            Text = text;
        }

        public PCXStatuses Status { get; }
        public string Text { get; }
    }
    #endregion

    #region Swish

    namespace Swish
    {
        public enum SwishErrCodes
        {
            ServiceUnavailable = 2,
            OtherRequestInProgress = 12,
            NoResultAvailable = 13,
            ResponseNotAsExpected = 24
        }

        public enum SwishTxnTypes
        {
            Purchase = 0,
            Refund
        }

        /// <summary>
        /// A value type; a default instance has txnType Purchase.
        /// </summary>
        public struct TxnData
        {
            public SwishTxnTypes txnType;

            public TxnData(SwishTxnTypes type)
            {
                txnType = type;
            }
        }


        public enum ReceiptTypes
        {
            SwishCustomerReceipt = 0,
            SwishMerchantReceipt
        }

        /// <summary>
        /// SwishRcpEnd at -1 matches riEnd, the end-of-receipt marker.
        /// </summary>
        public enum ReceiptItems
        {
            SwishRegisterId = 0,
            SwishOrgNr,
            SwishNr,
            SwishTxnType,
            SwishTime,
            SwishCustName,
            SwishCustMobile,
            SwishTotal,
            SwishTxnId,
            SwishTxnRef,
            SwishUserMsg,
            SwishProduct,
            SwishRspCode,
            SwishText,
            SwishRcpEnd = -1
        }
    }

    #endregion
}
