/*
 * Dresses a character in two-player mode from the same PlayerInventory ids as the single-player
 * version. It finds its aiming and health components on its own GameObject and takes the bow,
 * spear and shuriken sprites from EquipmentSprites.instance. The axe sprite still comes from this
 * component's own array. Unlike the single-player version, it sets no game controller or
 * trajectory bonuses.
 */
using UnityEngine;

public class PlayerEquipment_TwoPlayers : MonoBehaviour 
{
    public GameObject player_helmet;
    public Vector2 player_helmet_coords;
    public Transform player_head;

    [Header("Bows")]
    public SpriteRenderer player_bow_spr_rnd;

    [Header("Spears")]
    public SpriteRenderer player_spear_spr_rnd;
    public SpriteRenderer player_spears_blade_spr_rnd;

    [Header("Shuriken")]
    public SpriteRenderer player_shuriken_spr_rnd;

    [Header("Axes")]
    public Sprite[] axes;
    public SpriteRenderer player_axe_spr_rnd;

    PlayerAimingSpear_TwoPlayers player_aiming_spear;
    PlayerAimingShuriken_TwoPLayers player_aiming_shuriken;
    PlayerHPD player_hp;

    void Awake()
    {
        if (PlayerInventory.current_helmet_id != 0)
        {
            player_helmet = Resources.Load<GameObject>("Prefabs/Helmets/Helmet_" + PlayerInventory.current_helmet_id);
            player_helmet_coords = player_helmet.transform.position;
        }

        // These components must sit on the same GameObject as this one, or GetComponent gives null
        // and the spawn methods below fail.
        player_aiming_spear     = GetComponent<PlayerAimingSpear_TwoPlayers>();
        player_aiming_shuriken  = GetComponent<PlayerAimingShuriken_TwoPLayers>();
        player_hp               = GetComponent<PlayerHPD>();
    }

    void Start()
    {
        Init();
        SpawnBow();
        SpawnSpear();
        SpawnShuriken();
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
    }

    void SpawnHat()
    {
        PutHatOnHead();
    }

    void PutHatOnHead()
    {
        // Placement matches the single-player version: created under the head, then moved to the
        // prefab's stored position as a local offset.
        GameObject h = Instantiate(player_helmet, -20 * Vector2.one, transform.rotation, player_head);
        h.transform.localPosition = player_helmet_coords;
        h.GetComponent<HelmetController>().is_on_player = true;
        player_hp.helmet = h.GetComponent<HelmetController>();
    }

    public void SpawnBow()
    {
        // Shared sprite arrays are indexed by id, e.g. current_bow_id 4 shows
        // EquipmentSprites.instance.bows[4].
        player_bow_spr_rnd.sprite = EquipmentSprites.instance.bows[PlayerInventory.current_bow_id];
    }

    public void SpawnSpear()
    {
        player_aiming_spear.spear_bullet = Resources.Load<GameObject>("Prefabs/Spears/spear_" + PlayerInventory.current_spear_id);
        player_spear_spr_rnd.sprite = EquipmentSprites.instance.spears[PlayerInventory.current_spear_id];
        player_spears_blade_spr_rnd.sprite = EquipmentSprites.instance.spears_blade[PlayerInventory.current_spear_id];
    }

    public void SpawnShuriken()
    {
        player_aiming_shuriken.shuriken_bullet = Resources.Load<GameObject>("Prefabs/Shurikens/shuriken_" + PlayerInventory.current_shuriken_id);
        player_shuriken_spr_rnd.sprite = EquipmentSprites.instance.shurikens[PlayerInventory.current_shuriken_id];
    }

    public void SpawnAxe()
    {
        player_aiming_shuriken.axe_bullet = Resources.Load<GameObject>("Prefabs/Axes/axe_" + PlayerInventory.current_axe_id);
        player_axe_spr_rnd.sprite = axes[PlayerInventory.current_axe_id];
    }

    void AddEquipmentBonus()
    {
        // Helmets 10, 20, 21 and 22 give two extra health through PlayerHPD.
        if (PlayerInventory.current_helmet_id == 10 || PlayerInventory.current_helmet_id == 20 ||
            PlayerInventory.current_helmet_id == 21 || PlayerInventory.current_helmet_id == 22)
            player_hp.AddHealth(2);
    }
}
