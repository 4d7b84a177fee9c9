using UnityEngine;

public class stage_master : MonoBehaviour {
	
	public static int star_number;
	
	public string menu_scene="menu"; //the name of the menu scene.
	public float exit_delay=3f; //time to see the result and the ad
	
	private int world_n;
	private int stage_n;
	
	void Start () {
		//------ The scene name is "W"+(world+1)+"_Stage_"+stage, as stage_ico_c loads it ------
		string[] scene_name=Application.loadedLevelName.Substring(1).Split('_');
		world_n=int.Parse(scene_name[0])-1;
		stage_n=int.Parse(scene_name[scene_name.Length-1])-1;
	}
	
	public void Victory(){
		game_master.stage_solved[world_n,stage_n]=true;
		//------ Keep the best score ------
		if(star_number>game_master.stage_stars_score[world_n,stage_n]){
			game_master.stage_stars_score[world_n,stage_n]=star_number;
		}
		//------ Unlock the next stage, after the last one the next world ------
		if(stage_n+1<game_master._total_stages_in_world_n[world_n]){
			game_master.stage_playable[world_n,stage_n+1]=true;
		}
		else if(world_n+1<game_master._total_stages_in_world_n.Length){
			game_master.stage_playable[world_n+1,0]=true;
		}
		game_master.current_world=world_n;
		game_master.go_to_stage_screen=true;
		// The level stays for exit_delay seconds before the menu loads.
		Invoke("Back_to_menu",exit_delay);
	}
	
	public void Defeat(){
		game_master.go_to_home_screen=true;
		Invoke("Back_to_menu",exit_delay);
	}
	
	private void Back_to_menu(){
		Application.LoadLevel(menu_scene);
	}
}
