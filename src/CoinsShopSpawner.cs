/*
 * Creates a fresh instance of the shop prefab on every OpenShop call.
 */
using UnityEngine;

public class CoinsShopSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject ShopPrefab;

    public void OpenShop()
    {
        Instantiate(ShopPrefab);
    }
}
