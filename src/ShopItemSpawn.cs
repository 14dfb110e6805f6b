using UnityEngine;

/// <summary>
/// Holds one car's preview in the garage: the camera that films it and the point it stands on.
/// </summary>
public class ShopItemSpawn : MonoBehaviour
{
    public Camera shopCamera;
    public Transform spawnPoint;
    public ShopItem shopItem;
}
