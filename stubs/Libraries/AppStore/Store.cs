// Stands in for the app store behind IAPUtil: it answers unpaid; no purchase succeeds and no
// product has a store title or price.
using System;
using UnityEngine;

namespace AppStore
{
    /// <summary>
    /// Titles and prices are null and purchases fail, unless a test calls AnswerPaid(true), after
    /// which purchases succeed.
    /// </summary>
    public static class Store
    {
        private static bool paid;

        /// <summary>
        /// For tests: true makes every later purchase succeed, false makes it fail again.
        /// </summary>
        public static void AnswerPaid(bool answerPaid)
        {
            paid = answerPaid;
        }

        public static string GetTitle(string productId)
        {
            return null;
        }

        public static string GetPriceString(string productId)
        {
            return null;
        }

        public static void Purchase(string productId, Action<bool> done)
        {
            Debug.Log("Store: purchase of " + productId + (paid ? " paid" : " not paid"));
            if (done != null)
                done(paid);
        }
    }
}
