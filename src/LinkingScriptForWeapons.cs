using UnityEngine;

/// <summary>
/// Two-player mode: joins each archer's weapon controller to its own weapon panel and keeps both start shields, which
/// it turns on when the round starts. Wakes before the archers (their Awake reads the instance).
/// </summary>
public class LinkingScriptForWeapons : MonoBehaviour
{
    public static LinkingScriptForWeapons instance;

    public CurrentWeapon_TwoPlayers CurrentWeapon_TwoPlayers_1;
    public CurrentWeapon_TwoPlayers CurrentWeapon_TwoPlayers_2;

    public EnergyShield_TwoPlayers player_1_energy_shield;
    public EnergyShield_TwoPlayers player_2_energy_shield;
    public GameObject player_1_energy_shield_obj;
    public GameObject player_2_energy_shield_obj;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        player_1_energy_shield.ActivateImmediately();
        player_2_energy_shield.ActivateImmediately();
    }

    public void Linking_With_CurrentWeapon_1(PlayerWeaponController_TwoPlayers controller)
    {
        CurrentWeapon_TwoPlayers_1.player_weapon_controller = controller;
    }

    public void Linking_With_CurrentWeapon_2(PlayerWeaponController_TwoPlayers controller)
    {
        CurrentWeapon_TwoPlayers_2.player_weapon_controller = controller;
    }
}
