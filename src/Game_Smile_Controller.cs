/*
 * Shows a random sprite from mas_smiles on this object's SpriteRenderer together with a particle
 * object, then hides both three seconds later through a coroutine. A win places the particle at
 * local y 520 and a loss at y 230; otherwise both cases behave the same. Awake stores the last
 * awakened instance in the static Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game_Smile_Controller : MonoBehaviour
{
    public Sprite[] mas_smiles;
    public GameObject Particle_for_smile;

    public static Game_Smile_Controller Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }


    public void Show_smile(bool i_won)
    {
        // The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
        // Length - 1.
        int rand_i = Random.Range(0, mas_smiles.Length);

        Particle_for_smile.SetActive(true);

        if (i_won)
        {
            Particle_for_smile.transform.localPosition = new Vector3(
                0,
                520f,
                0
                );
            GetComponent<SpriteRenderer>().sprite = mas_smiles[rand_i];
            GetComponent<SpriteRenderer>().enabled = true;
        }
        else
        {
            Particle_for_smile.transform.localPosition = new Vector3(
                0,
                230f,
                0
                );
            GetComponent<SpriteRenderer>().sprite = mas_smiles[rand_i];
            GetComponent<SpriteRenderer>().enabled = true;
        }


        // Each call starts its own timer, so an earlier timer can hide a smile that a later call
        // showed.
        StartCoroutine(Visible_SpriteRenderer());
    }

    IEnumerator Visible_SpriteRenderer()
    {
        yield return new WaitForSeconds(3f);
        GetComponent<SpriteRenderer>().enabled = false;
        Particle_for_smile.SetActive(false);
    }
}
