/*
 * Holds inspector references to the player's head, shield components, weapon sprite renderers,
 * arrow effect prefabs and weapon controller for other scripts to read; it has no logic of its
 * own.
 */
using UnityEngine;

public class PlayerParts : MonoBehaviour
{
    public Transform player_head;

    [Header("Shields")]
    public EnergyShield energy_shield;
    public BowShield bow_shield;
    public FlyingShield flying_shield;

    [Header("Weapon Sprites")]
    public SpriteRenderer player_bow_spr_rnd;
    public SpriteRenderer player_spear_spr_rnd;
    public SpriteRenderer player_spears_blade_spr_rnd;
    public SpriteRenderer player_shuriken_spr_rnd;
    public SpriteRenderer player_axe_spr_rnd;

    [Header("Arrow effects")]
    public GameObject[] arrow_effects;

    public PlayerWeaponController player_weapon_controller;
}
