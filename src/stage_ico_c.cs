using UnityEngine;

public class stage_ico_c : MonoBehaviour {
	
	public string stage_prefix="_Stage_"; //the name of the scene.
	
	public int world_number;
	public int stage_number;
	public bool padlock;
	
	public int star_number;
	public GameObject[] star_on;
	public GameObject[] star_off;
	
	public GameObject padlock_ico;
	public GameObject number_text;
	
	public GameObject manage_menu_obj;
	
	
	public void rklmdestroy()
	{
		AdMob.destroyBanner();

	}
	
	void Start () {
	
		Read_savestate();
		
		//---------------- Number icon ----------------
		TextMesh des_text=(TextMesh)number_text.GetComponent("TextMesh");
		des_text.text=""+stage_number;
		
		//---------------- Unlocked  ----------------		
		if(padlock==false){
			padlock_ico.renderer.enabled=false;
			
			for(int i=0; i<star_off.Length; i++){
				
				// With star_number 2 and three stars, stars 0 and 1 show as earned and star 2 as
				// empty. star_on must be at least as long as star_off.
				if(star_number-1 >=i){
					star_on[i].renderer.enabled=true;
					star_off[i].renderer.enabled=false;
				}
				else{
					star_on[i].renderer.enabled=false;
					star_off[i].renderer.enabled=true;
				}	
			}	
		}
		//---------------- Padlocked  ----------------		
		else{
			// Locked stages hide both star sets.
			padlock_ico.renderer.enabled=true;
			
			for(int i=0; i<star_off.Length; i++){
				star_on[i].renderer.enabled=false;
				star_off[i].renderer.enabled=false;			
			}		
		}	
	}
	
	//----------- Tap in the stage --------------
	public void You_tap_me(){
		
		if(manage_menu.get_input==true){
			//---------- Prevent user to go in locked stage ----------
			if(padlock==true){
				//-------- Out animation crtl ---------
				if(animation.isPlaying==false){
					//-------- Play sfx ---------
					manage_menu manage_menu_obj_c=(manage_menu)manage_menu_obj.GetComponent("manage_menu");
					manage_menu_obj_c.Tap_sfx(game_master._tap_error_sfx);
					
					//-------- Play animation ---------
					animation.Play("tap_icon_error");
				}
			}
			//--------- Go to level --------
			else{
				
				//-------- Play sfx ---------
				manage_menu manage_menu_obj_c=(manage_menu)manage_menu_obj.GetComponent("manage_menu");
				manage_menu_obj_c.Tap_sfx(game_master._tap_sfx);
				
				//-------- Play animation ---------
				animation.Play("tap_icon_stage");
				//------------- Wait for sound to end -------------
				Invoke("Load_stage",0.5f);
			}
		}
	}
	
	//--------- Method that sotre level to load ----------
	private void Load_stage(){
		// The banner and camera link are released before the scene is replaced.
		rklmdestroy();
		game_master.Unlink_me_to_camera();
		Debug.Log("Load: W"+world_number +stage_prefix+stage_number);
		Application.LoadLevel( "W"+world_number +stage_prefix+stage_number );
		
	}
		
	//--------------------------------
	//------------ Save State methods --------
	//--------------------------------
	
	private void Read_savestate(){
		//------ is playable--------
		if(game_master.stage_playable[world_number, stage_number-1]){
			padlock=false;
		}
		else{
			padlock=true;
		}
		//-------- already solved = star -------
		if(game_master.stage_solved[world_number, stage_number-1]){
			// Unsolved stages keep the star_number set on the component.
			star_number=game_master.stage_stars_score[world_number, stage_number-1];
		}
		
		//---------- change variable to pmanage playerprefs name -------------
		world_number++;
	}
}
