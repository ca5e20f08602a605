// The project's missing kind of an Outfit (src/Outfit.cs), named after the Resources folders ItemsManager loads from
// (Items/Weapons, Items/Helmets, Items/Armor, Items/Skins); no caller names a value.
public enum OutfitType { Weapon, Helmet, Armor, Skin }
