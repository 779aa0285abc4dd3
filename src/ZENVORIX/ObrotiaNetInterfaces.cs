/*
 * Defines the enums that ObrotiaX2 uses to turn integers from the COM terminal into typed values
 * and to renumber Swish receipt data onto the terminal's receipt item numbers.
 */
namespace ZENVORIX
{
    public enum StatusValues
    {
		svDisconnected = 0,
		svReady = 1,
		svOpened = 2,
		svClosed = 3,
		svTransactionStarted = 4,
		svReadyForNext = 5,
		svSocketConnected = 6,
		svCommThreadTerminated = 7,
		svTransStartInProgress = 8,
		svCardInserted = 20,
		svCardAccepted = 21,
		svCardRemoved = 22,
		svSwishReady = 33,
		svSwishWaiting = 36,
    }


	public enum TransactionTypes
    {
		/// <summary>
		/// ttVOID is what a Swish result reports when its type is neither purchase nor refund.
		/// </summary>
		ttVOID = -1,
		ttSIGNATURESALE = 4000,
		ttPURCHASE = 4352,
		ttREFUND = 4353,
		ttREVERSAL = 4354,
		ttCLOSEBATCH = 4358,
	}


	public enum ResultDataTypes
    {
		/// <summary>
		/// rdCUSTOMERRECEIPT is 1 and each following member counts up by one, so rdUNSENTTRANS is
		/// 8; rdXRECEIPTRESULT jumps to 101.
		/// </summary>
		rdUNDEFINED = -1,
		rdCUSTOMERRECEIPT = 1,
		rdMERCHANTRECEIPT,
		rdCLOSEBATCH,
		rdTRMCONFIG,
		rdCURRENTBATCH,
		rdTRANSLOGDETAILED,
		rdTRANSLOGTOTALS,
		rdUNSENTTRANS,
		rdXRECEIPTRESULT = 101,
	};

	public enum ReceiptItems
	{
		/// <summary>
		/// Members count up from 1, so riAddress is 2 and riAOSAText is 43; riEnd is -1 and marks
		/// the end of a Swish receipt.
		/// </summary>
		riName = 1,
		riAddress,
		riPostAddress,
		riPhone,
		riOrgNbr,
		riBank,
		riMerchantNbr,
		riTrmId,
		riTime,
		riAmount,
		riTotal,
		riVAT,
		riCashBack,
		riCardNo,
		riCardNoMasked,
		riExpDate,
		riCardProduct,
		riAccountType,
		riAuthInfo,
		riReferenceNo,
		riAcceptanceText,
		riSignatureLine,
		riIdLine,
		riRefundAcceptanceText,
		riCashierSignatureText,
		riCashierNameText,
		riTxnType,
		riSaveReceipt,
		riCustomerEx,
		riPinUsed,
		riDenial,
		riDenialReason,
		riAID,
		riTVR,
		riTSI,
		riPaymentCode,
		riOfflineDataTxt,
		riOfflineDataValue,
		ri4CardDigitsLine,
		riExtra,
		riCardIssuer,
		riBatchNbr,
		riAOSAText,
		riEnd = -1,
	};

}
