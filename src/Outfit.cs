/*
 * Holds one outfit's data on a component; SkinOutfit extends it with references to a weapon,
 * helmet and armor outfit and a mannequin object.
 */
using UnityEngine;

public class Outfit : MonoBehaviour
{
	public string ID;
	public string Name;
	public string Description;
	public Sprite Icon;
	public OutfitType Type;
	public int Price;
	public int Ads;
	public string ShopId;
	public GameObject Prefab;
}

public class SkinOutfit : Outfit
{
	public Outfit WeaponOutfit;
	public Outfit HelmetOutfit;
	public Outfit ArmorOutfit;
	public GameObject Mannequin;
}
