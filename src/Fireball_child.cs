/*
 * Boss attacks built from prefabs: a fireball that arrows can shoot down, a spawner that throws
 * three poison shells, and the shells that poison what they touch. Fireball_child sits on the
 * fireball's hit colliders and, when an arrow touches one, removes the arrow and the object
 * holding its FireballController. Shells poison enemies through E_criticalPoint, and the
 * two-player variant also poisons players through PlayerCriticalPointD.
 */
using UnityEngine;



// アロー キッズだったが、シンプルにしなきゃいけないので、簡素にしまーす

// やっていること、ボスは自分の攻撃を落としているという効果を出し続けているだけ
// プレイヤーはこいつを利用しているだけ
public class Fireball_child : MonoBehaviour {
    //ボス側から知らされること
    public FireballController fireball_controller;
    /// <summary>
    /// Set on the first arrow hit so a second contact in the same frame, from another collider or
    /// from the collision callback, does not spawn a second explosion.
    /// </summary>
    bool isStack;
	
    void OnTriggerEnter2D(Collider2D other){
        if(other.tag == "Arrow"){ //逆にアロー側にボス判定の複数コライダーにぶつけてもらう
            CollideWithArrow(other.transform);
        }
    }
    
    void CollideWithArrow(Transform other){
        if(isStack){return;}
        isStack = true;
        // An arrow with a parent is part of a larger arrow object, so the parent is destroyed to
        // remove all of it.
        if(other.parent == null){//あとから親を持たせられたArrow (つまりそうでないのがシステム上の親arrow)
            Destroy(other.gameObject); 
        }else{ //親を持っていたならば．。。真の親arrowを削除
            Destroy(other.parent.gameObject); 
        }
        
        Instantiate(fireball_controller.explosion, transform.position, transform.rotation);
        // Removes the object the controller sits on, not just this collider.
        Destroy (fireball_controller.gameObject);
    }

	void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.collider.tag == "Arrow"){
            CollideWithArrow(coll.transform);
        }
    }
}




//サッカーボールもどきの玉
public class FireballController : MonoBehaviour {
    
    /// <summary>
    /// Blocks repeated player hits before the deferred Destroy takes effect.
    /// </summary>
    bool isStack;
    public float damage;
    
    public GameObject explosion;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerEnter2D(Collider2D other){
        if(isStack){return;}
        if(other.tag == "Player"){
            CollideWithPlayer(other);
        }
    }

    void CollideWithPlayer(Collider2D other){
        isStack = true;
        Instantiate(explosion, transform.position, transform.rotation);
        Destroy (this.gameObject);
    }
}










//黄緑の毒ビン参考にする
//オブジェクトを落とす本体
public class PoisonBullets : MonoBehaviour {
	public Rigidbody2D poison_shell;
	Transform tr; //rotationに使う
	Vector2 pos; //基本は上でまゆがみ
	Vector2 force; //落とすときの強度
	
	void Start () {
		tr = transform;
		Destroy(gameObject, 4f); //4秒後に削除
		int cnt = 3;
		for(int i = 0; i < cnt; i++){
			// Each shell starts 2.5 units above the spawner with x shifted by up to 1.2 either
			// way.
			pos = new Vector2(tr.position.x + Random.Range(-1.2f, 1.2f),
		                               tr.position.y + 2.5f);
		                               //ちょっと前もランダム
			Rigidbody2D pois = Instantiate (poison_shell, pos, tr.rotation);
			// Force is the offset from the spawner times 300, e.g. an x shift of 0.5 gives (150,
			// 750), so the shells spread outward and upward.
			force = pos - (Vector2)tr.position;//差•ベクトル
			pois.AddForce (force * 300); //勢いつけて落とす
		}
	}
}



//AddForceで上からぶつけた後は下に落ちながらぶつかりつつ消える
public class PoisonedShell : MonoBehaviour {
	public GameObject poison_explosion;
	
	void Start () {
    }
    
    void OnTriggerEnter2D(Collider2D other){
        if(other.tag == "Enemy"){
			CollideWithEnemy(other);
        }
        if(other.tag == "Player"){ //間違って自分に触れても
        	return;
        }
    }
    
    /// <summary>
    /// Expects an E_criticalPoint on the Enemy-tagged collider's object.
    /// </summary>
    void CollideWithEnemy(Collider2D other){
		//BC毒・スロー
		Instantiate (poison_explosion, transform.position, transform.rotation);
		//Update状態異常確認用
		other.GetComponent <E_criticalPoint>().PoisonEnemy ();
		Destroy (this.gameObject);
    }
}



//AddForceで上からぶつけた後は下に落ちながらぶつかりつつ消える
public class PoisonedShell_Two_Players : MonoBehaviour {
	public GameObject poison_explosion;
	
	void Start () {
    }
    
    void OnTriggerEnter2D(Collider2D other){
        if(other.tag == "Enemy"){
			CollideWithEnemy(other);
        }
        if(other.tag == "Player"){
			CollideWithPlayer(other);
        }
    }
    
    void CollideWithEnemy(Collider2D other){
		//BC毒・スロー
		Instantiate (poison_explosion, transform.position, transform.rotation);
		//Update状態異常確認用
		other.GetComponent <E_criticalPoint>().PoisonEnemy ();
		Destroy (this.gameObject);
    }
    
    /// <summary>
    /// Same effect as on enemies, but applied through the player's PlayerCriticalPointD.
    /// </summary>
    void CollideWithPlayer(Collider2D other){
		//BC毒・スロー
		Instantiate (poison_explosion, transform.position, transform.rotation);
		//Update状態異常確認用
		other.GetComponent <PlayerCriticalPointD>().PoisonEnemy ();
		Destroy (this.gameObject);
    }
}
