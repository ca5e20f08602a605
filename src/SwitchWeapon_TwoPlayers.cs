using UnityEngine;

/// <summary>
/// A weapon slot button of one archer's panel in two-player mode (as SwitchWeapon, but for that archer's panel).
/// </summary>
public class SwitchWeapon_TwoPlayers : MonoBehaviour
{
    public int weapon_id;

    public int slot_id;

    public CurrentWeapon_TwoPlayers current_weapon;

    //переключает слот со оружием
    public void ChangehWeapon()
    {
        current_weapon.ChangeCurrentWeapon(weapon_id, slot_id);
    }
}
