using System;
using UnityEngine;

namespace ZenmerexGames.IAP
{
    /// <summary>
    /// The game's in-app products: asks the store to take payment for one and hands on its answer. Kept
    /// across scene loads.
    /// </summary>
    public class vg_IAPManagers : MonoBehaviour
    {
        [Serializable]
        public class IAPProduct
        {
            public string productId;
        }

        public static vg_IAPManagers instance;

        public IAPProduct[] products;

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
        }

        /// <summary>
        /// On payment the buyer's onPurchased runs first, then this manager's ProductPurchase.
        /// </summary>
        public void BuyProduct(string productId, Action<IAPProduct> onPurchased)
        {
            IAPProduct product = Array.Find(products, p => p.productId == productId);
            Billing.Store.current.Purchase(productId, (paid, message) =>
            {
                if (paid)
                {
                    onPurchased(product);
                    ProductPurchase(product);
                }
                else
                {
                    FailPurchaseProduct(message, product);
                }
            });
        }

        protected virtual void ProductPurchase(IAPProduct product)
        {
            Debug.Log("Purchased " + product.productId);
        }

        protected virtual void FailPurchaseProduct(string errorMessage, IAPProduct product)
        {
            Debug.Log("Purchase of " + product.productId + " failed: " + errorMessage);
        }
    }
}
