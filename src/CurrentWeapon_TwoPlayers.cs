using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tracks the selected weapon id and slot in two-player mode and keeps highlights, arrow effects
/// and the bow or second-weapon animation in step. Id 0 is the base arrow; ids above 0 use
/// arrow_effects[id - 1].
/// </summary>
public class CurrentWeapon_TwoPlayers : MonoBehaviour
{
	public PlayerWeaponController_TwoPlayers player_weapon_controller;
    public PlayerWeapons_TwoPlayers player_weapons; //ресурсы игрока
        
	[Header("Weapon parameters")]
	public float fire_damage_per_second; 	//количство урона от горения
	public float fire_damage_duration; 		//длительность горения в секундах
	public float freezing_duration; 		//длительность заморозки в секундах
	public float poison_damage_per_second; 	//количество урона от яда
	public float poison_damage_duration; 	//длительность действия яда в секундах

	[Header("Current Weapon ID")]
    public int current_weapon_id; //id текущего оружия
    public int current_weapon_slot;

	public GameObject[] arrow_effects; //эффекты стрел
    public GameObject[] slot_select_imgs; //ресурсы для выбора оружия
    public GameObject second_weapon_select_img;
    public Image second_weapon_slot_img; //спрайт второго оружия
    public Sprite arrow_img; //спрайт стрелы
    private Sprite second_weapon_img; //текущий спрайт оружия
    public GameObject second_weapon; //объект второго оружия

    public Animator weapon_1_anim; //анимации для первого оружия

    void Start()
    {
        // Slot 0's highlight stays on because id 0 is selected at start.
        for (int i = 1; i < 3; i++) //использовать первый слот для первого оружия (id - 0), поэтому не трогаем нулевой слот
            slot_select_imgs[i].SetActive(false); //выключить все картинки при выборе элементов в инвентаре

        current_weapon_id = 0; //текущим оружием поставить первое оружие
        current_weapon_slot = 0;

        // 1 is spear, 2 shuriken, 3 axe. The icon path uses the owned item id, so spear id 4 loads
        // spear_4. Any other value hides the second weapon UI.
        if (PlayerInventory.player_second_weapon == 1) //если дополнительное оружие копья
        {
            second_weapon_slot_img.sprite = Resources.Load<Sprite>("Prefabs/Spears/Icons/spear_" + PlayerInventory.current_spear_id); //загрузить иконку копья из resources
        }
        else if (PlayerInventory.player_second_weapon == 2) //если дополнительное оружие - бластер
        {
            second_weapon_slot_img.sprite = Resources.Load<Sprite>("Prefabs/Shurikens/Icons/shuriken_" + PlayerInventory.current_shuriken_id); //загрузить иконку бластера из resources
        }
        else if (PlayerInventory.player_second_weapon == 3) //если дополнительное оружие - топоры
        {
            second_weapon_slot_img.sprite = Resources.Load<Sprite>("Prefabs/Axes/Icons/axe_" + PlayerInventory.current_axe_id); //загрузить иконку топоров из resources
        } else   //если и копий и бластера нет
            second_weapon.SetActive(false); //отключить видимость бластера в UI
    }

    public void ChangeCurrentWeapon(int id, int slot_id) //сменить текущее оружие
    {
        // Switching is ignored while dead or frozen.
        if (player_weapon_controller.is_Dead || player_weapon_controller.is_frozen) return;

        Debug.Log("ChangeCurrentWeapon");
        // The old highlight is turned off first. If neither branch below matches, the slot stays
        // the same and its highlight is turned back on at the end.
        slot_select_imgs[current_weapon_slot].SetActive(false); //отключить картинку предыдущего слота

        // Slot 0 shares its highlight with the second weapon slot.
        if (current_weapon_slot == 0) //если выбрано оружие под номером 0
            second_weapon_select_img.SetActive(false); //отключить картинку

        if (player_weapons.weapon_counts[id] > 0) //если количество патронов текущего оружия больше 0
        {
            if (player_weapons.player_have_spear || player_weapons.player_have_shuriken || player_weapons.player_have_axe) //если у игрока есть копья или бластер или топоры
            {
                // Picking an arrow with ammo goes back to the bow first when a second weapon is
                // owned.
                player_weapon_controller.SaveFirstWeaponType();
                if (player_weapon_controller.current_weapon_type != PlayerWeaponController_TwoPlayers.Weapon_Type.Bow)
                    player_weapon_controller.ChangeWeaponTypeToBow();
            }

            // This must run before current_weapon_id changes, because SwitchArrowEffects compares
            // against the old id.
            SwitchArrowEffects(id - 1); //сменить эффекты стрел

            current_weapon_id = id; //запомнить ID текущего оружия
            current_weapon_slot = slot_id; //запомнить ID текущего слота
        } else if (id == 0) //если количество стрел текущего оружия = 0 и ID оружия 0 (исключение для самого первого оружия)
        {
            if (player_weapons.player_have_spear || player_weapons.player_have_shuriken || player_weapons.player_have_axe) //если у игрока есть копья или бластер или топоры
            {
                player_weapon_controller.ChangeWeaponType();
                Debug.Log("ChangeWeaponType");
                
                if (player_weapon_controller.current_weapon_type == PlayerWeaponController_TwoPlayers.Weapon_Type.Bow) //если сейчас стрелы
                {
                    // Both triggers are reset before setting one, so a trigger left over from an
                    // earlier switch cannot fire afterwards.
                    weapon_1_anim.ResetTrigger("first_weapon"); //сбросить тригер анимации первого оружия
                    weapon_1_anim.ResetTrigger("second_weapon"); //сбросить тригер анимации второго оружия
                    weapon_1_anim.SetTrigger("first_weapon"); //анимация первого оружия
                } else
                {
                    weapon_1_anim.ResetTrigger("first_weapon"); //сбросить тригер анимации первого оружия
                    weapon_1_anim.ResetTrigger("second_weapon"); //сбросить тригер анимации второго оружия
                    weapon_1_anim.SetTrigger("second_weapon"); //анимация второго оружия
                }
            }
                
            // Here id - 1 is -1, which turns off every arrow effect.
            SwitchArrowEffects(id - 1); //выключить эффекты стрел

            //вернуть ID и номер текущего оружия на значение первого оружия
            current_weapon_id = 0;
            current_weapon_slot = 0;
        }

        slot_select_imgs[current_weapon_slot].SetActive(true); //включить текущий слот картинки выбора
        if (current_weapon_slot == 0) //если выбрано оружие под номером 0
            second_weapon_select_img.SetActive(true); //включить картинку
    }

    /// <summary>
    /// Puts the first-weapon animation back when a second weapon is shown. Leaves the bow
    /// untouched.
    /// </summary>
    public void Reset_Weapon_1_anim()
    {
        if (player_weapon_controller.current_weapon_type != PlayerWeaponController_TwoPlayers.Weapon_Type.Bow)
        {
            weapon_1_anim.ResetTrigger("first_weapon"); //сбросить тригер анимации первого оружия
            weapon_1_anim.ResetTrigger("second_weapon"); //сбросить тригер анимации второго оружия
            weapon_1_anim.SetTrigger("first_weapon"); //анимация первого оружия
        }
    }

    private void SwitchArrowEffects(int effect_id) //активировать эффект выбранного игроком оружия и выключить все остальные
    {
        // Nothing changes when the requested effect already belongs to the current id.
        if (effect_id == current_weapon_id - 1) //если эффект уже включен
            return;

        for (int i = 0; i < arrow_effects.Length; i++)
            arrow_effects[i].SetActive(false); //выключаем все эффекты

        // -1 stands for the base arrow, which has no effect.
        if (effect_id == -1) //если ID эффекта = -1
            return; //выходим из функции

        arrow_effects[effect_id].SetActive(true); //включаем эффект
    }

    public void SetArrowEffect()
    {
        // Only ids above 0 have an effect to switch back on.
        if (current_weapon_id > 0)
            arrow_effects[current_weapon_id - 1].SetActive(true); //включаем эффект текущей стрелы
    }
    
    public void SpendArrow() //потерять стрелу
    {
        player_weapons.SpendArrow(current_weapon_id);
    }
}
