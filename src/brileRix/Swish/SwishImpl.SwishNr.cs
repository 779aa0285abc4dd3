/*
 * Holds transaction data and sets the Swish number sent in requests.
 */
namespace brileRix.Swish
{
    public partial class SwishImpl
    {
        protected TxnData txnData;

        public void SetSwishNr(string nbr)
        {
            swishNr = nbr;
        }
    }
}
