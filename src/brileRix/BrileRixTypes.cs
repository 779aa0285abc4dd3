/*
 * Declares the shared enums and the small TxnData struct for the Swish side: trace kinds, Swish
 * availability and wait states, Swish actions, error codes, payment direction and receipt item
 * identifiers. ObrotiaX2 translates these into its terminal-facing status, transaction and receipt
 * types.
 */
using System;

namespace brileRix
{
    #region Event Log

    public enum TraceTypes
    {
        Text = 0,
        XMLOut,
        XMLIn
    }

    #endregion

    #region Status Arguments
    /// <summary>
    /// ObrotiaX2 keeps the latest of these in currentSwishStatus; SwishNotAvailable, which is 0, is
    /// the value that makes InitSwish and StartSwish skip Swish.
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
        /// Carries only the payment direction; a default instance has txnType Purchase, because
        /// Purchase is 0.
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

        public enum ReceiptItems
        {
            /// <summary>
            /// Items count up from SwishRegisterId at 0, so SwishText is 13; SwishRcpEnd is -1 and
            /// ObrotiaX2 maps it to riEnd.
            /// </summary>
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
