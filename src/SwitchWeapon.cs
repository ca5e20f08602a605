using UnityEngine;

public class SwitchWeapon : MonoBehaviour
{
    public int weapon_id; //БЕЗ ЭТОГО ОРУЖИЕ НЕ ПЕРЕКЛЮЧАЕТСЯ!!

    public int slot_id;

    //переключает слот со оружием
    public void ChangehWeapon()
    {
        CurrentWeapon.instance.ChangeCurrentWeapon(weapon_id, slot_id);
    }
}
