/*
 * A sword that, when its trigger meets a Player, traces a line from itself to the point transform
 * and hits the first Player collider on that line once, with blood and a short explosion.
 */
using UnityEngine;
using UnityEngine.UI;
    
//正解
public class SwordController : MonoBehaviour {
    
    bool isStack;
    public Rigidbody2D swordRigidbody;
    public Transform point;
    public GameObject mini_explosion;
    public SpriteRenderer blood;
    
	
	void OnTriggerEnter2D(Collider2D other){
        if(isStack){return;}
        if(other.tag == "Player"){
            CollideWithPlayer(other);
        }
    }
    
	///被害者はundead_shotとsword_shotにトリガーが被る
	///両方被害者なので、片方ダメージを与えたら消去して、
	///2つ目はありえない前提イベントreturn。

    void CollideWithPlayer(Collider2D other){
		//LineCast(始点Vector2,終点Vector2)
		//↑スクリプト参考+ゲームオブジェクト参考しないと絶対できなかった。
		//始点transform.position →to→ 終点point.position すれば当たり判定を線引きすDeみたいになる
		var hits = Physics2D.LinecastAll(transform.position, point.position);
		foreach(var hit in hits){
			if(hit.collider == null){continue;}
			if(hit.collider.tag == "Player"){
				// Only the first hit switches blood on and disables a child collider, so later
				// triggers from a second player stop registering.
				if(!isStack){
					isStack = true;
					blood.enabled = true;//ブラッドオン、出なくてもすぐ削除されて見えないので
                	GetComponentInChildren<Collider2D>().enabled = false;
                	
                	//もし執念の1秒2人攻撃すれば先に先に被弾してるのに、差し込まれる。
                	//1つ目判定無効化したところ、実験大勝利。
				}
				hit.collider.GetComponent<PlayerCriticalPointD>().TakeHitFromSword(hit.point, swordRigidbody.rotation);
				GameObject ex = Instantiate(mini_explosion, hit.point, transform.rotation);
				Destroy(ex, 0.04f);//見送り型爆発 パネル
				// Stops after one player so a single swing damages only one target.
				break;
			}
		}
    }
}
