/*
 * Keeps one sound controller: the first instance registers itself and survives scene loads, while
 * later ones destroy their own object.
 */
using UnityEngine;

public class Game_Sound_Controller : MonoBehaviour
{
    public static Game_Sound_Controller Instance { get; private set; }

    private void Awake()
    {
        if (Instance != null) Destroy(gameObject);
        if (Instance == null) Instance = this;
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        
    }
}
