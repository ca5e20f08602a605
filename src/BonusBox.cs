/*
 * Adds bonus arrows through GameInventoryPanel.instance whenever a trigger collider tagged "Arrow"
 * enters this object.
 */
using UnityEngine;

public class BonusBox : MonoBehaviour
{

	
	void OnTriggerEnter2D (Collider2D other)
	{
		if(other.tag == "Arrow") 
		{
			CollideWithArrow();
			return;
		}			
	}


	void CollideWithArrow ()
	{
        GameInventoryPanel.instance.AddBonusArrows();
	}	
	
	
}
