/*
 * Kill destroys this platform and calls e_dead.DestroyEnemy at most once. Any other destruction,
 * except during exit or reload, calls e_dead.DestroyAfterTime instead.
 */
using UnityEngine;

public class EnemyPlatform : MonoBehaviour
{

    public E_dead e_dead;
    private bool isUsed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Kill(){

        if(isUsed){
            return;
        }

        isUsed = true;

        Destroy(this.gameObject);
        e_dead.DestroyEnemy();
    }
    public void DestroyAfterTime(){
        Destroy(this.gameObject, 4f);
    }

    void OnDestroy(){

        if(GlobalVariables.IsExitOrReload){
            return;
        }

        // Kill sets isUsed before Destroy, so the platform's own OnDestroy skips this call.
        if(!isUsed && e_dead != null){
            e_dead.DestroyAfterTime();
        }
    }


}
