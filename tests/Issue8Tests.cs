// Issue 8: the single-player arsenal, enemy kinds, bonuses and skills in "level1".
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Issue8Tests : GameTest
{
    // The level as the menu leaves it: the inventory (LoadInventory) read from these PlayerPrefs.
    void Level(params (string key, int value)[] prefs)
    {
        Launch("level1");
        foreach (var (k, v) in prefs) PlayerPrefs.SetInt(k, v);
        PlayerInventory.weapon_slots.AddRange(Enumerable.Range(0, 3).Select(i => PlayerPrefs.GetInt("weapon_slots_" + i)));
        PlayerInventory.weapon_counts.AddRange(Enumerable.Range(0, 7).Select(i => PlayerPrefs.GetInt("weapon_count_" + i)));
        PlayerInventory.player_second_weapon = PlayerPrefs.GetInt("player_second_weapon");
        PlayerInventory.current_helmet_id = PlayerPrefs.GetInt("current_helmet_id");
        PlayerInventory.current_protective_skill = PlayerPrefs.GetInt("current_protective_skill");
        PlayerPrefs.SetInt("Hand", 1);
    }

    static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

    [Fact]
    public void SpearIsThrownFromTheSecondSlot()
    {
        Level(("player_second_weapon", 1));
        Run("wait 1", "tap slot 0", "wait 1", "drag 300 400 100 300", "wait 0.5");
        Assert.Empty(Engine.Errors);
        Assert.Contains(All<ArrowControllerD>(), a => a.isSpear && a.CompareTag("Arrow"));
    }
}
