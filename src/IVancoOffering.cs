/*
 * Public contract for one offering record: seventeen read-write string properties covering fund,
 * customer, payment, transaction and date fields.
 */
namespace BririMex
{
    public interface IVancoOffering
    {
        string AccountType { get; set; }
        string CCAuthDesc { get; set; }
        string CCStatus { get; set; }
        string Credit { get; set; }
        string CustomerID { get; set; }
        string CustomerRef { get; set; }
        string DepositDate { get; set; }
        /// <summary>
        /// Amounts, fees and dates are all declared as strings, so any numeric or date parsing is
        /// left to the caller.
        /// </summary>
        string FundAmount { get; set; }
        string FundID { get; set; }
        string FundName { get; set; }
        string FundNote { get; set; }
        string FundTransactionFee { get; set; }
        string PaymentMethodRef { get; set; }
        string ProcessDate { get; set; }
        string ReturnCode { get; set; }
        string SettlementDate { get; set; }
        string TransactionRef { get; set; }
    }
}
