// Stand-in for the app store's billing, which the game's in-app purchases ask to take payment. Not
// rebuilt: every purchase answers unpaid, with the store's message.
using System;
using UnityEngine;

namespace Billing
{
    public class Store
    {
        public static Store current = new Store();

        /// <summary>Calls back with whether the product was paid for, and the store's message.</summary>
        public virtual void Purchase(string productId, Action<bool, string> answer)
        {
            Debug.Log("[store] purchase of " + productId + " asked");
            answer(false, "Purchase failed: payment was not completed");
        }
    }
}
