using UnityEngine;
using UnityEngine.EventSystems;

namespace ZenmerexGames.IAP
{
    /// <summary>
    /// A shop button: a click buys its product through the product manager.
    /// </summary>
    public class vg_IAPProductButton : MonoBehaviour, IPointerClickHandler
    {
        public string productId;

        protected virtual void Awake()
        {
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            vg_IAPManagers.instance.BuyProduct(productId, ProductPurchase);
        }

        protected virtual void ProductPurchase(vg_IAPManagers.IAPProduct product)
        {
        }
    }
}
