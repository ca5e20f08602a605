/*
 * Keeps player statistics in static fields in two groups: lifetime totals saved in PlayerPrefs,
 * and counters for the current session. Initialize loads the totals, and ResetStatistics clears
 * the session counters when a run starts. ArrowHit updates hits and headshot streaks during play.
 * At game over, SetTotalValues adds the session into the totals and saves them. Accuracy is hits
 * over arrows as a truncated percentage, capped at 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player_statistics : MonoBehaviour 
{
	// Total Statistic
	public static int total_headshots_count;
	/// <summary>
	/// The longest headshot streak, not a sum; ArrowHit raises it directly during a session.
	/// </summary>
	public static int total_headshots_combo;
	public static int total_apples_count;
	public static int total_arrows_count;
	public static int total_number_of_hits;
	/// <summary>
	/// Derived from total hits and total arrows, never summed.
	/// </summary>
	public static int total_accuracy;
	public static int total_kills;
	public static int total_deaths;
	public static int total_money_earned;

	/// <summary>
	/// Loaded from the split b_qar and b_qar_k keys when they exist.
	/// </summary>
	public static int best_score;



	// Total from every Session
	public static int headshots_count;
	public static int headshots_in_row;
	public static int apples_count;
	public static int number_of_hits;
	public static int arrows_count;
	public static int kills_count;

	/// <summary>
	/// PlayerPrefs.GetInt gives 0 for a missing key, so a first launch starts every total at 0.
	/// </summary>
	public static void Initialize()
	{
		// Total Statistic
		total_headshots_count = PlayerPrefs.GetInt ("total_headshots_count");
		total_headshots_combo = PlayerPrefs.GetInt ("total_headshots_combo");
		total_apples_count = PlayerPrefs.GetInt ("total_apples_count");
		total_arrows_count = PlayerPrefs.GetInt ("total_arrows_count");
		total_number_of_hits = PlayerPrefs.GetInt ("total_number_of_hits");
		// Must come after the arrow and hit totals are loaded, because it is computed from them.
		total_accuracy = GetTotalAccuracy();
		total_kills = PlayerPrefs.GetInt ("total_kills");
		total_deaths = PlayerPrefs.GetInt ("total_deaths");
		total_money_earned = PlayerPrefs.GetInt ("total_money_earned");


        best_score = GetBestScore();
	}

    public static void ResetStatistics()
    {
        headshots_count = 0;
        headshots_in_row = 0;
        apples_count = 0;
        number_of_hits = 0;
        arrows_count = 0;
        kills_count = 0;
    }


    // Попадание по Enemy и Apple
    public static void ArrowHit(bool is_hit, bool is_headshot, bool increase_headshot_counter)
	{
		// A miss breaks the headshot streak.
		if (is_hit == true)
		{
			number_of_hits ++;

			if (is_headshot == true)
			{
				// A headshot with the counter flag off neither adds to the streak nor resets it.
				if (increase_headshot_counter == true)
				{
					headshots_in_row ++;
					headshots_count ++;

					// For example, a streak of 4 against a record of 3 raises the record to 4; it
					// is saved only by SaveTotalValues.
					if (total_headshots_combo < headshots_in_row)	total_headshots_combo = headshots_in_row;
				}
					
			}
			else
			{
				headshots_in_row = 0;
			}
		}
        else
        {
            headshots_in_row = 0;
        }
	}

	//  Устанавливаем Статистику

	public static void SetTotalValues (int m, int b_s)
	{
		total_headshots_count += headshots_count;
		total_apples_count += apples_count;
		total_arrows_count += arrows_count;
		total_number_of_hits += number_of_hits;
		// Recomputed after the arrow and hit sums above, so it covers this session.
		total_accuracy = GetTotalAccuracy();
		total_kills += kills_count;
		// Each call counts as one death, so it must run once per finished run.
		total_deaths ++;
		total_money_earned += m;

        // best_score is only held in memory here; SaveTotalValues does not write it.
        best_score = b_s;

		SaveTotalValues ();
	}

	// Сохраняем Статистику

	static void SaveTotalValues()
	{
		PlayerPrefs.SetInt ("total_headshots_count", total_headshots_count);
		PlayerPrefs.SetInt ("total_headshots_combo", total_headshots_combo);
		PlayerPrefs.SetInt ("total_apples_count", total_apples_count);
		PlayerPrefs.SetInt ("total_arrows_count", total_arrows_count);
		PlayerPrefs.SetInt ("total_number_of_hits", total_number_of_hits);
		PlayerPrefs.SetInt ("total_accuracy", total_accuracy);
		PlayerPrefs.SetInt ("total_kills", total_kills);
		PlayerPrefs.SetInt ("total_deaths", total_deaths);
		PlayerPrefs.SetInt ("total_money_earned", total_money_earned);
	}

	// Добавляем деньги из внутриигровых достижений
	public static void AddTotalMoney(int m)
	{
        Debug.Log("AddTotalMoney = " + m);

        total_money_earned += m;
		SaveTotalMoney ();
	}

	public static void SaveTotalMoney()
	{
		PlayerPrefs.SetInt ("total_money_earned", total_money_earned);
	}

	public static int GetAccuracy()
	{
		int value;

		if (arrows_count > 0)
		{
			// 7 hits from 10 arrows gives 70; 2 from 3 gives 66.67, which the cast truncates to
			// 66.
			value =  (int)(((float)number_of_hits / (float)arrows_count) * 100);
		}
		else
		{
			value = 0;
		}

		// The cap keeps the result at 100 when hits outnumber arrows.
		if (value > 100) value = 100;

		return value;
	}

	public static int GetTotalAccuracy()
	{
		if (total_arrows_count > 0)
		{
			// Also overwrites the static total_accuracy field as a side effect.
			total_accuracy = (int)(((float)total_number_of_hits / (float)total_arrows_count) * 100);
		}
		else
		{
			total_accuracy = 0;
		}

		if (total_accuracy > 100) total_accuracy = 100;

		return total_accuracy;
    }

    static int GetBestScore()
    {
        // Without the split keys it reads the plain best_score key, or returns 0 if that is
        // missing too.
        if (!PlayerPrefs.HasKey("b_qar"))
        {
            if (PlayerPrefs.HasKey("best_score"))
            {
                return PlayerPrefs.GetInt("best_score");
            }
            else
            {
                return 0;
            }

        }

        // The best score is stored in two parts whose sum is the real value.
        return PlayerPrefs.GetInt("b_qar") + PlayerPrefs.GetInt("b_qar_k");
    }


}
