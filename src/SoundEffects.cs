/*
 * Holds a scene-wide set of audio clips and plays them on request. Each method checks
 * GlobalVariables.Sound first and plays through AudioSource.PlayClipAtPoint at the world origin.
 * Other scripts reach it through the static instance, which Awake assigns, so calls made before
 * this component's Awake find no instance. Methods that draw from an array pick a random clip on
 * each call.
 */
using UnityEngine;

public class SoundEffects : MonoBehaviour
{
    
    [Header("AudioClips")]
	public AudioClip head_shot_sound;
    public AudioClip[] impact_sounds; //from impaled by projectile

    public AudioClip[] dead_sounds;

    public AudioClip[] ice_dead_sounds;

    public AudioClip freeze_sound; 
    public AudioClip bonus_hp_sound;


    [Header("Explision")]
	public AudioClip Explode_10;
	public AudioClip Explode_07;
    public AudioClip FireHit_01;
    public AudioClip freeze_area_sound;
    public AudioClip black_hole_sound;

    [Header("Explision lightning")]
    public AudioClip WindHit_01;
    public AudioClip EarthMagic_01;
    public AudioClip fireball;
    public AudioClip teleport;

    public AudioClip helmet_sound;

    public AudioClip[] metal_impact_sounds;

    public static SoundEffects instance { get; private set; }

    void Awake()
    {
        // A second SoundEffects in the scene would overwrite this reference, and whichever one
        // wakes last wins.
        instance = this;
    }

    public void PlayDeadSounds()
    {
        if (GlobalVariables.Sound)
        {
            // Random.Range(0, Length) yields 0 to Length - 1. An empty array yields 0, and
            // indexing then fails, so each array needs at least one clip.
            AudioSource.PlayClipAtPoint(dead_sounds[Random.Range(0, dead_sounds.Length)], Vector3.zero);
        }
    }

    public void PlayIceDeadSounds()
    {
        if (GlobalVariables.Sound)
        {
            AudioSource.PlayClipAtPoint(ice_dead_sounds[Random.Range(0, ice_dead_sounds.Length)], Vector3.zero);
        }
    }

    //player hits enemy
	public void PlayImpactSound(string body_part_name)
	{
        if (GlobalVariables.Sound)
        {
            // This is an exact, case-sensitive match: only "head" selects the headshot clip. Any
            // other part name, null included, gets a random impact clip.
            if (body_part_name == "head")
            {
                AudioSource.PlayClipAtPoint(head_shot_sound, Vector3.zero);
            }
            else
            {
                AudioSource.PlayClipAtPoint(impact_sounds[Random.Range(0, impact_sounds.Length)], Vector3.zero);
            }
        }
	}

    public void PlayFreezeSound()
    {
        if (GlobalVariables.Sound)
        {
            AudioSource.PlayClipAtPoint(freeze_sound, Vector3.zero);
        }
    }

    public void PlayFreezeAreaSound()
    {
        if (GlobalVariables.Sound)
        {
            AudioSource.PlayClipAtPoint(freeze_area_sound, Vector3.zero);
        }
    }

    public void PlayBonusHPSound()
    {
        if (GlobalVariables.Sound)
        {
            AudioSource.PlayClipAtPoint(bonus_hp_sound, Vector3.zero);
        }
    }

    //player burn enemy
    public void PlayExplosionSound()
    {
        if (GlobalVariables.Sound)
        {
            // All three clips start at the same moment and layer into one explosion sound.
            AudioSource.PlayClipAtPoint(Explode_10, Vector3.zero);
            AudioSource.PlayClipAtPoint(Explode_07, Vector3.zero);
            AudioSource.PlayClipAtPoint(FireHit_01, Vector3.zero);
        }
    }

    public void PlayExplosionSound_lightning()
    {
        if (GlobalVariables.Sound)
        {
            // Only the wind clip plays here; the other clips under this header are used by the
            // poison, fireball and teleport methods.
            AudioSource.PlayClipAtPoint(WindHit_01, Vector3.zero);
        }
    }

    //player poison enemu
    public void PlayPoisonSound()
    {
        if (GlobalVariables.Sound)
        {
            AudioSource.PlayClipAtPoint(EarthMagic_01, Vector3.zero);
        }
    }

    public void PlayFireballSound()
    {
        if (GlobalVariables.Sound)
        {
            AudioSource.PlayClipAtPoint(fireball, Vector3.zero);
        }
    }

    public void PlayTeleportSound()
    {
        if (GlobalVariables.Sound)
        {
            AudioSource.PlayClipAtPoint(teleport, Vector3.zero);
        }
    }

    public void PlayHelmetSound()
    {
        if (GlobalVariables.Sound)
        {
            AudioSource.PlayClipAtPoint(helmet_sound, Vector3.zero);
        }
    }

    public void PlayMetalImpactSounds()
    {
        if (GlobalVariables.Sound)
        {
            // Uses the same random pick as the other array-based methods, so metal_impact_sounds
            // needs at least one entry.
            AudioSource.PlayClipAtPoint(metal_impact_sounds[Random.Range(0, metal_impact_sounds.Length)], Vector3.zero);
        }
    }

    public void BlackHoleSound()
    {
        if (GlobalVariables.Sound)
        {
            // black_hole_sound is declared under the explosion header.
            AudioSource.PlayClipAtPoint(black_hole_sound, Vector3.zero);
        }
    }
}
