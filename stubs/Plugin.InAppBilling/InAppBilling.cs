// Stand-in for Plugin.InAppBilling: a store that answers unpaid unless a test asks for one paid answer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public static class CrossInAppBilling
    {
        public static bool IsSupported => true;

        public static InAppBillingStandIn Current { get; } = new InAppBillingStandIn();
    }

    public class InAppBillingStandIn
    {
        private static bool _answerPurchased;
        private int _purchases;

        public static void AnswerPurchasedOnce() => _answerPurchased = true;

        public Task<bool> ConnectAsync() => Task.FromResult(true);

        public Task DisconnectAsync() => Task.CompletedTask;

        /// <summary>
        /// Always gives no products here, whatever IDs are asked for, unlike the real plugin, which
        /// queries the store.
        /// </summary>
        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds) =>
            Task.FromResult(Enumerable.Empty<InAppBillingProduct>());

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, IInAppBillingVerifyPurchase verifyPurchase = null, string obfuscatedAccountId = null, string obfuscatedProfileId = null)
        {
            var state = _answerPurchased ? PurchaseState.Purchased : PurchaseState.PaymentPending;
            _answerPurchased = false;
            Console.WriteLine($"store: purchase {productId}: {state}");
            return Task.FromResult(new InAppBillingPurchase { ProductId = productId, State = state, PurchaseToken = "token" + ++_purchases });
        }

        /// <summary>
        /// Reports success for any token without asking the store.
        /// </summary>
        public Task<bool> ConsumePurchaseAsync(string productId, string purchaseToken) => Task.FromResult(true);
    }

    public enum ItemType
    {
        InAppPurchase
    }

    public enum PurchaseState
    {
        Purchased,
        PaymentPending
    }

    public class InAppBillingPurchase
    {
        public PurchaseState State { get; set; }

        public string ProductId { get; set; }

        public string PurchaseToken { get; set; }
    }

    public class InAppBillingProduct
    {
    }

    public class InAppBillingPurchaseException : Exception
    {
    }

    public interface IInAppBillingVerifyPurchase
    {
    }
}
