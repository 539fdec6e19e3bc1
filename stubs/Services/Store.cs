// Plain stand-in for the in-app purchase SDK: no network, no money; a purchase answers unpaid unless a test sets Paying; recorded in ServiceLog.
using System;

namespace Services
{
    public static class Store
    {
        public static bool Paying;

        // state(1): paid, state(0): unpaid.
        public static void Purchase(string productId, Action<int> state)
        {
            ServiceLog.Record("Store purchase " + productId + " -> " + (Paying ? "paid" : "unpaid"));
            state?.Invoke(Paying ? 1 : 0);
        }
    }
}
