/*
 * Applies the equipment stored in the static PlayerInventory to the player's body and HUD when the
 * scene starts. Start runs the spawn steps one after another. The helmet prefab is loaded from
 * Resources and parented to the head. Bow, spear, shuriken and axe sprites are picked by using the
 * current ids as array indexes, and the projectile prefabs are passed to the aiming components.
 * The icon of the weapon that player_second_weapon selects goes into second_weapon_img. Helmet and
 * bow changes rerun AddEquipmentBonus, which sets AimTips trajectory bonuses, the red lines and
 * the snow object, and LoadWeaponSlots clears stale slots in PlayerInventory.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EquipOnPlayer : MonoBehaviour
{
    [Header ("Helmets")]
    public GameObject player_helmet;
    /// <summary>
    /// Overwritten in PutHatOnHead with the loaded prefab's own position, which is then used as the
    /// hat's local offset under player_head.
    /// </summary>
    public Vector2 player_helmet_coords;
    public Transform player_head;
    /// <summary>
    /// The hat instance now on the head; it is destroyed before another is spawned, so at most one
    /// hat is worn at a time.
    /// </summary>
    GameObject current_hat;

    [Header("Bows")]
    public Sprite[] bows;
    public SpriteRenderer player_bow_spr_rnd;


    [Header("Spears")]
    public Sprite[] spears;
    public SpriteRenderer player_spear_spr_rnd;

    /// <summary>
    /// Parallel to spears: the same current_spear_id picks the shaft sprite and the blade sprite.
    /// </summary>
    public Sprite[] spears_blade;
    public SpriteRenderer player_spears_blade_spr_rnd;

    [Header("Shurikens")]
    public Sprite[] shuriken;
    public SpriteRenderer player_shuriken_spr_rnd;

    [Header("Axes")]
    public Sprite[] axes;
    public SpriteRenderer player_axe_spr_rnd;


    [Header("Skills")]
    public Image current_skill;
    public Sprite[] skill_sprites;

    [Header("Weapon slots")]
    public Sprite[] icons_of_all_weapons;
    public Sprite empty_slot_img;
    /// <summary>
    /// Parallel to delete_buttons, one entry per slot; LoadWeaponSlots touches indexes 0 to 2.
    /// </summary>
    public Image[] weapons_slots_icons;
    public GameObject[] delete_buttons;

    public PlayerAimingSpear_0 player_aiming_spear_0;
    public PlayerAimingShuriken_0 player_aiming_shuriken_0;

    /// <summary>
    /// Shared by the spear, shuriken and axe icon methods, so whichever of them runs last sets the
    /// sprite.
    /// </summary>
    public Image second_weapon_img;


    public GameObject snow;

    void Start()
    {
        // Helmet id 0 means no hat, so nothing is spawned; SpawnBow below still runs
        // AddEquipmentBonus, so the bonuses are set either way.
        if (PlayerInventory.current_helmet_id != 0)
        {
            SpawnHat();
        }

        SpawnBow();

        SpawnSpear();

        SpawnShuriken();

        SpawnAxe();

        EquipSkill();


        LoadWeaponSlots();
    }


    public void SpawnHat()
    {
        // Reads the id from PlayerInventory, so callers must store the new current_helmet_id
        // before calling this.
        PutHatOnHead(PlayerInventory.current_helmet_id);
    }

    void PutHatOnHead (int hat_id)
    {
        // Bonuses are recomputed before the id-0 early return, so taking the hat off also clears
        // any helmet-based bonus.
        AddEquipmentBonus();

        if (hat_id == 0)
        {
            if (current_hat != null)
            {
                Destroy(current_hat);
            }
            
            return;
        }

        hat_id--;

        if (current_hat != null)
        {
            Destroy(current_hat);
        }

        
        // The path is built from the inventory id: id 5 loads "Prefabs/Helmets/Helmet_5".
        player_helmet = Resources.Load<GameObject>("Prefabs/Helmets/Helmet_" + PlayerInventory.current_helmet_id);
        player_helmet_coords = player_helmet.transform.position;

        // The spawn point is off to the side, but the localPosition set next moves the hat onto
        // the head, so that point never shows.
        current_hat = Instantiate(player_helmet, new Vector2(-20, -20), transform.rotation, player_head);
        current_hat.transform.localPosition = player_helmet_coords;
        // A zero local rotation makes the hat match the head's rotation, whatever rotation the
        // prefab has.
        current_hat.transform.localRotation = Quaternion.Euler(0, 0, 0);

        current_hat.GetComponent<HelmetController>().is_on_player = true;

    }


    public void SpawnBow ()
    {
        AddEquipmentBonus();

        // Setting the bow also reruns the bonus check above, because bow id 7 takes part in it.
        player_bow_spr_rnd.sprite = bows[PlayerInventory.current_bow_id];
    }


    public void SpawnSpear ()
    {
        // The prefab name comes from the id (id 2 loads "Prefabs/Spears/spear_2") and becomes the
        // projectile the spear aiming component fires.
        player_aiming_spear_0.spear_bullet = Resources.Load<GameObject>("Prefabs/Spears/spear_" + PlayerInventory.current_spear_id);
        player_spear_spr_rnd.sprite = spears[PlayerInventory.current_spear_id];
        player_spears_blade_spr_rnd.sprite = spears_blade[PlayerInventory.current_spear_id];
        
        // player_second_weapon 1 picks the spear icon; 2 and 3 pick the shuriken and axe icons in
        // the methods below.
        if(PlayerInventory.player_second_weapon == 1)
        {
            SpawnSpearIcon();
        }
    }

    public void SpawnSpearIcon ()
    {
        second_weapon_img.sprite = Resources.Load<Sprite>("Prefabs/Spears/Icons/spear_" + PlayerInventory.current_spear_id);
    }

    public void SpawnShuriken()
    {
        player_aiming_shuriken_0.shuriken_bullet = Resources.Load<GameObject>("Prefabs/Shurikens/shuriken_" + PlayerInventory.current_shuriken_id);
        player_shuriken_spr_rnd.sprite = shuriken[PlayerInventory.current_shuriken_id];

        
        if (PlayerInventory.player_second_weapon == 2)
        {
            SpawnShurikenIcon();
        }
        
    }

    public void SpawnShurikenIcon()
    {
        second_weapon_img.sprite = Resources.Load<Sprite>("Prefabs/Shurikens/Icons/shuriken_" + PlayerInventory.current_shuriken_id);
    }

    public void SpawnAxe()
    {
        // The axe projectile goes to the shuriken aiming component too, which fires axe_bullet
        // instead of shuriken_bullet when the weapon type is axe.
        player_aiming_shuriken_0.axe_bullet = Resources.Load<GameObject>("Prefabs/Axes/axe_" + PlayerInventory.current_axe_id);
        player_axe_spr_rnd.sprite = axes[PlayerInventory.current_axe_id];


        if (PlayerInventory.player_second_weapon == 3)
        {
            SpawnAxeIcon();
        }

    }

    public void SpawnAxeIcon()
    {
        Debug.Log("current_axe_id = " + PlayerInventory.current_axe_id);
        second_weapon_img.sprite = Resources.Load<Sprite>("Prefabs/Axes/Icons/axe_" + PlayerInventory.current_axe_id);
    }

    public void EquipSkill ()
    {
        // -1 means no protective skill; current_skill then keeps whatever sprite it already had.
        if(PlayerInventory.current_protective_skill == -1)
        {
            return;
        }

        current_skill.sprite = skill_sprites[PlayerInventory.current_protective_skill];
    }


    void LoadWeaponSlots ()
    {
        // Slot 0 always shows weapon 0, with no count check, and its delete button is left as it
        // is.
        weapons_slots_icons[0].sprite = icons_of_all_weapons[0];


        for (int i = 1; i < 3; i++)
        {
            // A slot keeps its weapon only if it holds a nonzero id with a positive count. For
            // example, weapon_slots[1] = 4 with weapon_counts[4] = 0 shows the empty image, hides
            // the delete button and resets the slot to 0.
            if(PlayerInventory.weapon_slots[i] != 0 && PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]] > 0)
            {
                weapons_slots_icons[i].sprite = icons_of_all_weapons[PlayerInventory.weapon_slots[i]];
                delete_buttons[i].SetActive(true);
            }
            else
            {
                weapons_slots_icons[i].sprite = empty_slot_img;
                delete_buttons[i].SetActive(false);

                // Writing 0 back clears the spent weapon from the inventory, not just from the
                // display.
                PlayerInventory.weapon_slots[i] = 0;
            }
        }
    }


    void AddEquipmentBonus ()
    {
        // All trajectory bonuses are switched off first, so bonuses from earlier equipment don't
        // stay active; each matching condition below then turns its own bonus on.
        AimTips.instance.BonusTrajectory_Dectivate();

        if (PlayerInventory.current_bow_id == 7)
        {
            AimTips.instance.BonusTrajectory_Activate(8);
        }

        if (PlayerInventory.current_helmet_id == 33)
        {
            AimTips.instance.BonusTrajectory_Activate(4);
        }

        if (PlayerInventory.current_helmet_id == 32)
        {
            AimTips.instance.BonusTrajectory_Activate(8);
        }

        // Red lines show only for bow id 7 worn with helmet id 32 or 33; every other combination
        // turns them off.
        if (PlayerInventory.current_bow_id == 7)
        {
            if(PlayerInventory.current_helmet_id == 33 || PlayerInventory.current_helmet_id == 32)
            {
                AimTips.instance.ActivateRedLines();
                AimTips.instance.BonusTrajectory_Activate(8);
            }
            else
            {
                AimTips.instance.DeactivateRedLines();
            }
        }
        else
        {
            AimTips.instance.DeactivateRedLines();
        }




        // snow
        if(PlayerInventory.current_helmet_id == 35)
        {
            snow.SetActive(true);
        }
        else
        {
            snow.SetActive(false);
        }

    }
}
