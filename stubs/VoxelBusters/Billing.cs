// Stand-in for the billing service of the native-plugins package (a store is not rebuilt). It answers a
// second later, as a store does, and answers unpaid: a purchase fails and a restore finds nothing.
// Only a test's own call of AnswerPaid makes it answer paid.
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eBillingTransactionState { PURCHASED, FAILED, RESTORED }

    public enum eBillingTransactionVerificationState { NOT_CHECKED, SUCCESS, FAILED }

    public class BillingProduct
    {
        public string ProductIdentifier;
        public override string ToString() => "Billing product " + ProductIdentifier;
    }

    public class BillingTransaction
    {
        public eBillingTransactionState TransactionState;
        public eBillingTransactionVerificationState VerificationState;
    }

    public class BillingSettings { public BillingProduct[] Products; }

    public static class NPSettings { public static BillingSettings Billing { get; } = new BillingSettings(); }

    public static class NPBinding { public static Billing Billing { get; } = new Billing(); }

    public class Billing
    {
        static bool paid;
        public static event Action<BillingProduct[], string> DidFinishRequestForBillingProductsEvent;
        public static event Action<BillingTransaction> DidFinishProductPurchaseEvent;
        public static event Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;

        public static void AnswerPaid(bool value) => paid = value;

        public void RequestForBillingProducts(BillingProduct[] products) =>
            Player.After(1, () => DidFinishRequestForBillingProductsEvent?.Invoke(products, null));

        public void BuyProduct(BillingProduct product) =>
            Player.After(1, () => DidFinishProductPurchaseEvent?.Invoke(Answer(eBillingTransactionState.PURCHASED)));

        public void RestorePurchases() =>
            Player.After(1, () => DidFinishRestoringPurchasesEvent?.Invoke(paid ? new[] { Answer(eBillingTransactionState.RESTORED) } : new BillingTransaction[0], null));

        static BillingTransaction Answer(eBillingTransactionState state) => new BillingTransaction
        {
            TransactionState = paid ? state : eBillingTransactionState.FAILED,
            VerificationState = paid ? eBillingTransactionVerificationState.SUCCESS : eBillingTransactionVerificationState.NOT_CHECKED
        };
    }
}
