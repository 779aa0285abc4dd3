using System;

namespace brileRix.Swish
{
	/// <summary>
	/// Values are fixed at construction. SwishRequestTime is the local time of creation in the same
	/// format as request DateTime, and it stands in as the receipt time when the payment fails.
	/// </summary>
	public class WaitPaymentData
	{
		public String SwishRequestTime { get; }
		public String Amount { get; }
		public String Message { get; }
		public String SwishNr { get; }
		public String RegId { get; }
		public String OrgNr { get; }
		public SwishTxnTypes TxnType { get; }

		/// <summary>
		/// Data exchanger between SwishWait thread and TxnResult class
		/// </summary>
		/// <param name="type"></param>
		/// <param name="swishNr"></param>
		/// <param name="orgnr"></param>
		/// <param name="regId"></param>
		/// <param name="amnt"></param>
		/// <param name="msg"></param>
		public WaitPaymentData(SwishTxnTypes type, String swishNr, String orgnr, String regId, String amnt, String msg)
		{
			SwishRequestTime = DateTime.Now.ToString("yyyyMMdd HH:mm:ss");
			Amount = amnt;
			Message = msg;
			SwishNr = swishNr;
			RegId = regId;
			OrgNr = orgnr;
			TxnType = type;
		}
	}
}
