/*
 * Activates the main panel at scene start; the shop panel is untouched.
 */
using UnityEngine;

public class Scene0Controller : MonoBehaviour {

	public GameObject main_Panel;
	public GameObject shop_panel;


	void Start () {
		main_Panel.SetActive(true);
	}
	
}
