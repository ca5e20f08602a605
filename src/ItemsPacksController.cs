/*
 * Offers one not-yet-bought item pack at a time from a serialized list of pack views.
 * GetRandomPack filters out packs the manager does not know or that are already bought, selects
 * one, switches its toggle tab on and fills the shortcut button from it. BuyPack maps a clicked
 * content object back to a pack id for PacksManager; the PackBought message then equips the weapon
 * and helmet, spawns their visuals and hides the window, which picks a new pack. Show and Hide
 * also hide and restore the main menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using UniArmy;

public class ItemsPacksController : MonoBehaviour
{
    [SerializeField] private GameObject ContentHolder;
    [SerializeField] private GameObject PacksButton;

    /// <summary>
    /// Each entry pairs a pack id with its icon, toggle tab and content object; the content object
    /// is how BuyPack identifies the pack.
    /// </summary>
    [SerializeField] private List<PackViewInfo> Packs;

    private static EquipOnPlayer _equipper;
    private static PlayerWeaponController_0 _weaponController;

    private void Start()
    {
        if (_equipper == null)
            _equipper = FindObjectOfType<EquipOnPlayer>();

        if (_weaponController == null)
            _weaponController = FindObjectOfType<PlayerWeaponController_0>();

        PacksButton.gameObject.SetActive(false);

        GetRandomPack();

        ContentHolder.SetActive(false);

        // Subscribed last, after the first pack is chosen and the content hidden.
        this.AddListener<PackInfo>(Message.PackBought, OnPackBought);
    }

    [UsedImplicitly]
    public void BuyPack(GameObject holder)
    {
        // A holder that matches no entry's Content is ignored, as is one whose entry is missing.
        var pack = Packs.FirstOrDefault(pack1 => pack1.Content == holder);

        if (pack == null)
            return;

        PacksManager.BuyPack(pack.ID);
    }

    private void OnPackBought(PackInfo pack)
    {
        // Both the weapon and the helmet of the pack are equipped; visuals are spawned only when
        // the equipper and controller were found at Start.
        PlayerInventory.EquipItem(pack.WeaponID);

        if (pack.WeaponID.Contains("bow"))
        {
            if (_equipper != null)
                _equipper.SpawnBow();

            if (_weaponController != null && _weaponController.current_weapon_type == PlayerWeaponController_0.weapons_type.spear)
                _weaponController.ChangeWeaponTypeToBow();
        }
        else if (pack.WeaponID.Contains("spear"))
        {
            if (_equipper != null)
                _equipper.SpawnSpear();

            if (_weaponController != null && _weaponController.current_weapon_type == PlayerWeaponController_0.weapons_type.bow)
                _weaponController.ChangeWeaponTypeToSpear();
        }

        PlayerInventory.EquipItem(pack.HelmetID);
        if (_equipper != null)
            _equipper.SpawnHat();

        // Hide re-runs the selection, so the bought pack is filtered out and the button shows
        // another pack or stays hidden.
        Hide();
    }

    private void GetRandomPack()
    {
        PacksButton.gameObject.SetActive(false);

        // Unavailable or bought packs also get their tab and content hidden as a side effect of
        // the filter.
        var packs = Packs.Where(item =>
        {
            var pack = PacksManager.GetPackByID(item.ID);

            if (pack == null)
            {
                item.ToggleTab.gameObject.SetActive(false);
                item.Content.gameObject.SetActive(false);
                return false;
            }

            if (pack.IsBought)
            {
                item.ToggleTab.gameObject.SetActive(false);
                item.Content.gameObject.SetActive(false);
                return false;
            }

            return true;
        }).ToList();

        // With no pack left the button stays hidden, so the window can no longer be opened from
        // it.
        if (packs.Count == 0)
            return;

        PackViewInfo selectedPack;

        // A single remaining pack needs no tab switching, so its tab is hidden while still turned
        // on below.
        if (packs.Count == 1)
        {
            selectedPack = packs[0];
            selectedPack.ToggleTab.gameObject.SetActive(false);
        }
        else
        {
            selectedPack = packs.RandomListValue(0);

            // Turning off the currently active toggles in the group before turning on the selected
            // one lets the selection stand even in groups that disallow switching off.
            foreach (var toggle in selectedPack.ToggleTab.group.ActiveToggles())
                toggle.isOn = false;
        }

        selectedPack.ToggleTab.isOn = true;

        PacksButton.GetComponentInChildren<Image>(true).sprite = selectedPack.Icon;
        // The boolean argument includes inactive children in the search, so the icon and label are
        // found even while hidden.
        PacksButton.GetComponentInChildren<Text>(true).text = PacksManager.GetPackByID(selectedPack.ID).Name;

        PacksButton.gameObject.SetActive(true);
    }

    public void Show()
    {
        ContentHolder.SetActive(true);
        PacksButton.gameObject.SetActive(false);
        MainMenuHiders.Hide();
    }

    public void Hide()
    {
        GetRandomPack();
        ContentHolder.SetActive(false);
        MainMenuHiders.Show();
    }

    [Serializable]
    private class PackViewInfo
    {
        public string ID;
        public Sprite Icon;
        public Toggle ToggleTab;
        public GameObject Content;
    }
}
