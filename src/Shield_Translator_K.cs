/*
 * Half a second after Start, hands this player's three shield objects to Bonus_K, filling either
 * the player-one or the player-two shield fields.
 */
using DG.Tweening;
using UnityEngine;

public class Shield_Translator_K : MonoBehaviour
{

    public GameObject Energy_Shield;
    public GameObject FLying_Shield;
    public GameObject Bow_Shield;
    // Use this for initialization
    void Start()
    {
        DOVirtual.DelayedCall(0.5f, () =>
        {
            // The Player_Aiming_K check comes first, so an object with both aiming components is
            // registered only as player one. An object with neither registers nothing.
            if (transform.GetComponent<Player_Aiming_K>())
            {
                Bonus_K.Instance.energy_shield_One_Player = Energy_Shield;
                Bonus_K.Instance.flying_shield_One_Player = FLying_Shield;
                Bonus_K.Instance.bow_shield_One_Player = Bow_Shield;

            }
            else if (transform.GetComponent<Player_Two_Aiming_K>())
            {
                Bonus_K.Instance.energy_shield_Two_Player = Energy_Shield;
                Bonus_K.Instance.flying_shield_Two_Player = FLying_Shield;
                Bonus_K.Instance.bow_shield_Two_Player = Bow_Shield;
            }
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
