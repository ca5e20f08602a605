using Assets.All_Scripts;
using UnityEngine;
using UnityEngine.UI;
public class Game_Main_Camera_Controller : MonoBehaviour
{
    
    void Awake()
    {
        // Ориентация камеры
        if (!Status_Scene.Inst.MainCamera_orientation)
        {
            this.gameObject.transform.position = new Vector3(0, 0, 10);
            this.gameObject.transform.localRotation = Quaternion.Euler(0,180,0);
        }
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    
}
