/*
 * Lays out one stage icon per stage of its world from the prefab, in rows of five, as children of
 * this list. It gives each icon its world, its stage number counted from 1 and the menu object.
 */
using UnityEngine;

public class select_stage : MonoBehaviour {
	
	//-------- Set by manage_menu ---------
	public int this_world_n;
	public Camera my_camera;
	public GameObject manage_menu_obj;
	
	//-------- Icons layout ---------
	public GameObject ico_stage_obj; //stage icon prefab
	public int icons_in_a_row=5;
	public float ico_spacing=1.2f;
	public float first_ico_x=-2.4f; //from the screen center
	public float first_ico_y=1f;
	
	void Start () {
		for(int i=0; i<game_master._total_stages_in_world_n[this_world_n]; i++){
			
			// Icon 0 sits 2.4 left of and 1 above the list's centre, at (160 340) on its screen,
			// and icon 7 is in column 2 of row 1.
			Vector2 ico_position=new Vector2(transform.position.x+first_ico_x+ico_spacing*(i%icons_in_a_row), transform.position.y+first_ico_y-ico_spacing*(i/icons_in_a_row));
			GameObject ico_n=(GameObject)Instantiate(ico_stage_obj, ico_position, Quaternion.identity);
			//------ manage_menu finds the icon by this name ------
			ico_n.name="Ico_stage";
			ico_n.transform.parent=transform;
			
			stage_ico_c ico_c=(stage_ico_c)ico_n.GetComponent("stage_ico_c");
			ico_c.world_number=this_world_n;
			ico_c.stage_number=i+1;
			ico_c.manage_menu_obj=manage_menu_obj;
		}
	}
}
