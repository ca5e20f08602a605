/*
 * Dresses the single-player character from PlayerInventory's current ids. Awake loads the helmet
 * prefab; Start puts it on the head, sets the bow, spear, shuriken and axe sprites and projectile
 * prefabs, and applies helmet and bow bonuses to SingleGameController_1, PlayerHPD and AimTips.
 * Each current id indexes the sprite arrays directly, so every array must be longer than the
 * largest id that can be equipped. RemoveHelmet undoes the helmet bonuses and leaves the bow's
 * trajectory bonus in place.
 */
using UnityEngine;

public class PlayerEquipment : MonoBehaviour 
{
    public GameObject player_helmet;
    public Vector2 player_helmet_coords;
    public Transform player_head;

    [Header("Bows")]
    public Sprite[] bows;
    public SpriteRenderer player_bow_spr_rnd;

    [Header("Spears")]
    public Sprite[] spears;
    public SpriteRenderer player_spear_spr_rnd;
    public Sprite[] spears_blade;
    public SpriteRenderer player_spears_blade_spr_rnd;

    [Header("Shuriken")]
    public SpriteRenderer player_shuriken_spr_rnd;
    public Sprite[] shurikens;

    [Header("Axes")]
    public Sprite[] axes;
    public SpriteRenderer player_axe_spr_rnd;

    public PlayerHPD player_hp;
    public  PlayerAimingSpear player_aiming_spear;
    public  PlayerAimingShuriken player_aiming_shuriken;

    public static PlayerEquipment instance { get; private set; }

    void Awake()
    {
        // Id 0 means no helmet, so nothing is loaded; otherwise the prefab's own position is kept
        // as its offset from the head.
        if (PlayerInventory.current_helmet_id != 0)
        {
            player_helmet = Resources.Load<GameObject>("Prefabs/Helmets/Helmet_" + PlayerInventory.current_helmet_id);
            player_helmet_coords = player_helmet.transform.position;
        }
        instance = this;
    }

    void Start()
    {
        Init();            
    }

    public void Init()
    {
        if (PlayerInventory.current_helmet_id != 0)
        {
            SpawnHat();
        }
        SpawnBow();
        SpawnSpear();
        SpawnShuriken();
        SpawnAxe();

        AddEquipmentBonus();
    }

    void SpawnHat()
    {
        PutHatOnHead();
    }

    void PutHatOnHead()
    {
        // The helmet is created under the head and then moved to the stored local offset; its
        // HelmetController is handed to PlayerHPD.
        GameObject h = Instantiate(player_helmet, -20 * Vector2.one, transform.rotation, player_head);
        h.transform.localPosition = player_helmet_coords;
        h.GetComponent<HelmetController>().is_on_player = true;
        player_hp.helmet = h.GetComponent<HelmetController>();
    }
    
    public void SpawnBow()
    {
        // Sprites are picked by id, e.g. current_bow_id 3 shows bows[3].
        player_bow_spr_rnd.sprite = bows[PlayerInventory.current_bow_id];
    }

    public void SpawnSpear() 
    {
        // The projectile prefab path is built from the id, e.g. "Prefabs/Spears/spear_2", and
        // handed to the aiming component.
        player_aiming_spear.spear_bullet = Resources.Load<GameObject>("Prefabs/Spears/spear_" + PlayerInventory.current_spear_id);
        player_spear_spr_rnd.sprite = spears[PlayerInventory.current_spear_id];
        player_spears_blade_spr_rnd.sprite = spears_blade[PlayerInventory.current_spear_id];
    }

    public void SpawnShuriken()
    {
        player_aiming_shuriken.shuriken_bullet = Resources.Load<GameObject>("Prefabs/Shurikens/shuriken_" + PlayerInventory.current_shuriken_id);
        player_shuriken_spr_rnd.sprite = shurikens[PlayerInventory.current_shuriken_id];
    }

    public void SpawnAxe()
    {
        player_aiming_shuriken.axe_bullet = Resources.Load<GameObject>("Prefabs/Axes/axe_" + PlayerInventory.current_axe_id);
        player_axe_spr_rnd.sprite = axes[PlayerInventory.current_axe_id];
    }

    void AddEquipmentBonus()
    {
        // The helmet flags, gold bonus and health bonus apply only when a game controller exists;
        // the AimTips part below runs regardless.
        if (SingleGameController_1.instance != null)
        {
            SingleGameController_1.instance.is_helmet_on_player = PlayerInventory.current_helmet_id != 0;

            if (PlayerInventory.current_helmet_id == 16)
            {
                SingleGameController_1.instance.use_helmet_with_gold_bonus = true;
                SingleGameController_1.instance.gold_bonus_count = 1;
            }

            if (PlayerInventory.current_helmet_id == 10 || PlayerInventory.current_helmet_id == 20 ||
                PlayerInventory.current_helmet_id == 21 || PlayerInventory.current_helmet_id == 22)
                player_hp.AddHealth(2);


        }
        // Trajectory bonuses start from off, so the result depends only on the current bow and
        // helmet.
        AimTips.instance.BonusTrajectory_Dectivate();
        if (PlayerInventory.current_bow_id == 7)
        {

            AimTips.instance.BonusTrajectory_Activate(8);
        }
        if (PlayerInventory.current_helmet_id == 33)
        {
            AimTips.instance.BonusTrajectory_Activate(4);
        }
        else if (PlayerInventory.current_helmet_id == 32)
        {

            AimTips.instance.BonusTrajectory_Activate(8);
        }
        // Trace: bow 7 with helmet 33 calls Activate(8), then Activate(4), then red lines and
        // Activate(8), so the last call passes 8.
        if (PlayerInventory.current_bow_id == 7)
        {
            if (PlayerInventory.current_helmet_id == 33 || PlayerInventory.current_helmet_id == 32)
            {
                AimTips.instance.ActivateRedLines();
                AimTips.instance.BonusTrajectory_Activate(8);
            }
        }

        
    }

    /// <summary>
    /// Expects SingleGameController_1.instance to be set. For helmets 32 and 33 it resets the
    /// trajectory and red lines, then restores bow 7's bonus of 8.
    /// </summary>
    public void RemoveHelmet()
    {
        SingleGameController_1.instance.is_helmet_on_player = false;
        SingleGameController_1.instance.use_helmet_with_gold_bonus = false;
        SingleGameController_1.instance.gold_bonus_count = 0;
        if (PlayerInventory.current_helmet_id == 33 || PlayerInventory.current_helmet_id == 32)
        {
            AimTips.instance.BonusTrajectory_Dectivate();
            AimTips.instance.DeactivateRedLines();
            if (PlayerInventory.current_bow_id == 7)
                AimTips.instance.BonusTrajectory_Activate(8);
        }
    }
}
