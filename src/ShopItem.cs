using UnityEngine;

/// <summary>
/// A car's garage entry: its name, stats and price; a locked car must be bought before it is picked.
/// </summary>
public class ShopItem : MonoBehaviour
{
    public string itemName;
    public float health;
    public float engine;
    public float brake;
    public float steering;
    public int softCost;
    public bool locked;
}
