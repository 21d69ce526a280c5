// Stand-in for the store's billing library (Bazaar.Poolakey): no store is reached. Connecting
// succeeds; every purchase answers that it was not paid, so nothing is ever bought through it.
using System.Threading.Tasks;
using Bazaar.Data;
using Bazaar.Poolakey.Data;

namespace Bazaar.Data
{
    public enum Status { Success, Failed, Cancel }

    public class Result<T>
    {
        public Status status;
        public string message = "";
        public string stackTrace = "";
        public T data;
    }
}

namespace Bazaar.Poolakey.Data
{
    public class SecurityCheck
    {
        public static SecurityCheck Disable() { return new SecurityCheck(); }
    }

    public class PaymentConfiguration
    {
        public PaymentConfiguration(SecurityCheck securityCheck) { }
    }

    public class PurchaseInfo
    {
        public string purchaseToken;
    }

    public class SKUDetails
    {
        public enum Type { inApp, subscription }
    }
}

namespace Bazaar.Poolakey
{
    public class Payment
    {
        public Payment(PaymentConfiguration configuration) { }

        public Task<Result<bool>> Connect()
        {
            return Task.FromResult(new Result<bool> { status = Status.Success, message = "Connected to the billing stand-in", data = true });
        }

        /// <summary>
        /// No store is reached: every purchase gives Failed with null data, while the real library
        /// returns the store's answer to the payment.
        /// </summary>
        public Task<Result<PurchaseInfo>> Purchase(string productId, SKUDetails.Type type)
        {
            return Task.FromResult(new Result<PurchaseInfo> { status = Status.Failed, message = "Purchase of " + productId + " was not paid" });
        }

        public void Disconnect() { }
    }
}
