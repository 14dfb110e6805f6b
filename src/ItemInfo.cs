/*
 * Fills an item panel from a ShopItem: the name text plus the health, engine, brake and steering
 * sliders. Any unassigned UI field is skipped. A null item clears the panel to an empty name and
 * zero values. ItemChanged is virtual and can be overridden.
 */
using UnityEngine;
using UnityEngine.UI;

using WelbeVel;

public class ItemInfo : MonoBehaviour {

    public Text itemName;
    public SliderAnimUI health;
    public SliderAnimUI engine;
    public SliderAnimUI brake;
    public SliderAnimUI steering;
    
    public virtual void ItemChanged(ShopItem shopItem)
    {
        if(itemName != null)
        {
            itemName.text = shopItem == null ? string.Empty : shopItem.itemName;
        }

        if(health != null)
        {
            health.SetValue(shopItem == null ? 0: shopItem.health);
        }

        if(engine != null)
        {
            engine.SetValue(shopItem == null ? 0 : shopItem.engine);
        }

        if(brake != null)
        {
            brake.SetValue(shopItem == null ? 0 : shopItem.brake);
        }

        if(steering != null)
        {
            steering.SetValue(shopItem == null ? 0 : shopItem.steering);
        }
    }

}
