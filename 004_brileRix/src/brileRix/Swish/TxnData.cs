namespace brileRix.Swish
{
    public class TxnData
    {
        public SwishTxnTypes txnType { get; }
        public string amount { get; set; }
        public string message { get; set; }
        public string txnId { get; set; }

        public TxnData(SwishTxnTypes txnt)
        {
            txnType = txnt;
            txnId = "";
        }


    }
}
