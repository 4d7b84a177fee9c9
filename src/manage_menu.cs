using UnityEngine;
using System.Collections;

/// <summary>
/// Screens are cameras kept in screen_list. Slots 0 to 6 are fixed, then one stage camera and one
/// background per world; with 3 worlds the array holds 13 entries, 7 to 9 for stages and 10 to 12
/// for backgrounds.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class manage_menu : MonoBehaviour {
	
	
	
	//-------- view Editor options ---------
	public bool simulate_tap_with_mouse;
	
	//-------- public statics ---------
	public static bool get_input;
	
	//-------- Private inside ---------
	private bool delay_ongoing=false;
	
	/// <summary>
	/// Stays false while the logo is timed in Update; Start_game sets it true and input handling
	/// begins.
	/// </summary>
	private bool initial_loading_end=false;
	
	//-------- Private screens Manege ---------
	public Camera screen_logo;
	private float start_logo;
	
	public Camera screen_home;
	public Camera home_background;
	
	public Camera screen_credits;
	public Camera menu_background;
	
	public Camera screen_loading;
	public Camera screen_world_select;
	
	private Camera[] screen_list;
	private int new_camera;
	private int new_background;
	
	public GameObject ico_sound_on_off;
	public GameObject ico_credits;
	public GameObject ico_start;
	public GameObject select_stage_obj;
	public Camera[] world_background;
	public float select_screens_spacing;
	public Transform stage_screens_pivot;
	
	//-------- Raycaster ---------
	private Ray ray_gui;
	private RaycastHit hit_gui;
	public LayerMask GUI_Layer;
	
	//-------- Camera Control ---------
	private int current_camera_GUI;
	
	//-------- Texts ---------
	private float delay_execution_tap=0.8f; 
	public float screen_logo_time=2f; //Logo time on fisrt load
	
	public float scale_ico=0.5f; //tipycal ico animation on tap
	
	private bool bayrak=true;
	
	public void rklmalt()
	{
				
				AdMob.init("YOUR_ADMOB_PUBLISHER_ID","YOUR_ADMOB_PUBLISHER_ID");
		AdMob.createBanner ("YOUR_BANNER_AD_UNIT_ID",
		                    "YOUR_BANNER_AD_UNIT_ID",
		                    AdMobBanner.BOTTOM_CENTER,
		                    AdMobLocation.@fixed);
				

	}
	
	
	//**************************************
	// Monobehavoir Statndard Functions
	
	void Start () {
		// Both ad calls come before the screen setup, so the full-screen ad request starts polling
		// while the menu builds.
		StartCoroutine(ReklamGetir());
	rklmalt();
		
		// The array must be allocated before Disable_cameras and Generate_select_stage_screens,
		// which both read and write it.
		Put_screens_in_array_list();
		Disable_cameras();
		Generate_select_stage_screens();
		
		
		// Neither flag is set on a fresh launch, so the logo path runs.
		if(game_master.go_to_stage_screen==false  &&  game_master.go_to_home_screen==false){
			
			if(screen_logo){
				Activate_camera(0);
				start_logo=Time.timeSinceLevelLoad;
			}
			else{
				Activate_camera(1);
				current_camera_GUI=1;
				Activate_camera( 2 ); //Search to logo on webplayer
				Start_game();
			}
		}
		//--------- Go to stage --------
		else if(game_master.go_to_stage_screen==true){
			// The flag is cleared so that a later reload of this scene does not jump to the stage
			// list again.
			game_master.go_to_stage_screen=false;
			//Lenght is 1 incase player is gose to Stage from logo! Then goes thrue logo fade and good.
			if(game_master._total_stages_in_world_n.Length>1){
				// For world 2 of 3 this opens stage camera 9 with background 12.
				Change_camera( 7+game_master.current_world, 7+ game_master.current_world+game_master._total_stages_in_world_n.Length ); //Works for webplayer
			}
			else{
				// With one world, slot 6 already holds that world's stage camera.
				Change_camera( 6, 4 );
			}
			Start_game();
		}
		//-------- Go to home --------
		else if(game_master.go_to_home_screen==true){
			game_master.go_to_home_screen=false;

			Activate_camera(1);
			current_camera_GUI=1;
			Activate_camera( 2 ); //Search to logo on webplayer
			Start_game();
		}
	}
	
	private void Update(){	
		if(initial_loading_end==false){
			//Check to see if is time of immage change
			if(start_logo+screen_logo_time < Time.timeSinceLevelLoad)
			{
				Disable_cameras();
				
				Activate_camera(1);
				current_camera_GUI=1;
				Activate_camera( 2 ); //Search to logo on webplayer
				Start_game();
			}
		}
		//----------- Check for input ---------------
		else if( get_input && delay_ongoing==false ){
		
			//-------- Normal mode ---------
			if(!simulate_tap_with_mouse)
				Tap_input();
			//-------- Test modo on editor --------
			else
				Mouse_Inpunt();
				
			// Escape is read only while input is open and no tap delay is running.
			Manage_ESC();
		}
	}
	
	private void Manage_ESC(){
		
		if( Input.GetKeyDown(KeyCode.Escape) ){
			 
			Debug.Log("esc");
			if(game_master._allow_ESC==true){
				
			Debug.Log("game_master._allow_ESC");
				//--------- exit from app ------------
				if(current_camera_GUI==1)
				{
			Debug.Log("Application.Quit()");
					Application.Quit();
				}
				//--------- Go back from menu info ------------
				else{
					ICO_back();
				}
			}	
		}
	
	
	}

	
	private void Start_game(){
		get_input=true;
		initial_loading_end=true;
		
		//-------- Stara music -------
		game_master game_master_obj_c=(game_master)game_master.game_master_obj.GetComponent("game_master");
		game_master_obj_c.Start_music(0);
		
	}
	
	private void Generate_select_stage_screens(){
		
		for( int i=0; i<game_master._total_stages_in_world_n.Length; i++){
			
			Debug.Log("creata select stage for world "+i);			
			// Each world's stage screen sits spacing times its index above the pivot; with spacing
			// 10, world 2 is at pivot y plus 20.
			GameObject stage_screen_n=(GameObject)Instantiate(select_stage_obj, new Vector2(stage_screens_pivot.position.x, stage_screens_pivot.position.y+select_screens_spacing*i), Quaternion.identity);
			
			stage_screen_n.name="stage_screen_world_n."+i;
			stage_screen_n.transform.parent=stage_screens_pivot;
			
			select_stage select_stage_n=(select_stage)stage_screen_n.GetComponent("select_stage");
			select_stage_n.this_world_n=i;
			
			//----------- Link Cameras --------------
			screen_list[6+1+i]=select_stage_n.my_camera;
			
			select_stage_n.manage_menu_obj=this.gameObject;
			
			//-------------- Link backgrounds --------------
			if(world_background.Length >= game_master._total_stages_in_world_n.Length  ){
				
				if(world_background[i]){
					screen_list[6+1+ i + game_master._total_stages_in_world_n.Length ]=world_background[i];
				}
				else{
					screen_list[6+1+ i + game_master._total_stages_in_world_n.Length ]=menu_background;
				}
			}
			else{
				screen_list[6+1+ i +game_master._total_stages_in_world_n.Length ]=menu_background;
			}
		}
		
		//----- Incase theres only one world list is going to fail. -----
		//------------- Link Camera ---------------
		if(game_master._total_stages_in_world_n.Length==1){
			// With one world the world picker is skipped: slot 6 is pointed at that world's stage
			// camera.
			screen_list[6]=screen_list[7];
		}
	}
	//-------------------------------------------
	//--------- Change camera methods -------------
	//-------------------------------------------
		
	private void Put_screens_in_array_list(){
		screen_list=new Camera[7+game_master._total_stages_in_world_n.Length*2];
		
		screen_list[0]=screen_logo;
		screen_list[1]=screen_home;
		screen_list[2]=home_background;
		screen_list[3]=screen_credits;	
		screen_list[4]=menu_background;
		screen_list[5]=screen_loading;
		screen_list[6]=screen_world_select;
		
	}
		
	//---------- Disable all UI cameras ------------
	private void Disable_cameras(){
		for(int i=0; i<screen_list.Length; i++){	
			if(screen_list[i]){
				screen_list[i].enabled=false;
			}
		}
	}
	//--------- Enable camera ------------
	private void Activate_camera(int camera_list_number){
		
		if(screen_list[camera_list_number]){
			if(screen_list[camera_list_number]!=null){

				screen_list[camera_list_number].enabled=true;
			}
		}
		else{	
			Debug.LogError("This camera not exist!");
		}
		// This runs even when the slot is empty, after the error is logged.
		game_master.Link_me_to_camera(screen_list[camera_list_number]);
		
	}
	
	//-------------------------------------------
	//--------- Inputs -------------
	//-------------------------------------------
		//---------- Tap animation method ------------
	private void Tap_on_icon(GameObject icon){
		
			Tap_sfx(game_master._tap_sfx);
		
		// This blocks further input until Change_camera clears it after the delayed switch.
		delay_ongoing=true;
		icon.animation.Play("tap_icon");
	}
	//--------- input in test mode, using the mouse ------------
	private void Mouse_Inpunt(){
		if (Input.GetButtonDown ("Fire1")) {
			//--------- Ray from mouse, diferent Method to ray_gui ----------
			ray_gui = screen_list[current_camera_GUI].ScreenPointToRay(Input.mousePosition);
			Shot_Raycast();	
		}
	}
	//---------- Normal input ------------
	private void Tap_input(){
		if (Input.touchCount > 0){
			if (Input.GetTouch(0).phase == TouchPhase.Ended){
				//--------- Ray from tap, diferent Method to ray_gui ----------
				ray_gui = screen_list[current_camera_GUI].ScreenPointToRay(Input.GetTouch(0).position);
				Shot_Raycast();	
			}
		}	
	}
	//-------- Shot the ray, check form hit collider ------------------
	private void Shot_Raycast(){
		// Only colliders on GUI_Layer within 100 units are hit. Icons are matched by GameObject
		// name.
		if(Physics.Raycast(ray_gui, out hit_gui,100,GUI_Layer)){
			Debug.Log(hit_gui.transform.gameObject);
			//-------- Check for Stage ico -------------
			if(hit_gui.transform.gameObject.name=="Ico_stage" ){
				stage_ico_c des_hit=(stage_ico_c)hit_gui.transform.gameObject.GetComponent("stage_ico_c");
				des_hit.You_tap_me();
				
				if(des_hit.padlock==false){
					if(screen_loading!=null){
						new_camera=5; //Works for webplayer
						new_background=4;//Works for webplayer
						Invoke("Invoke_camera", delay_execution_tap);
					}
				}
			}
			//-------- Check for World ico -------------
			else if(hit_gui.transform.gameObject.name=="world_icon" ){
				
				Debug.Log("tap on world_icon");
					
				//----------- Change camera, Wait for tap sound -------------
				world_icon this_icon=(world_icon)hit_gui.transform.gameObject.GetComponent("world_icon");
				
				//---------- Change if is playable ----------
				if(this_icon.playable==true){
					this_icon.Is_playable();
					delay_ongoing=true;
					Invoke("ICO_world", delay_execution_tap);
				}
				//--------- Not playable, inform user -----------
				else{
					this_icon.Is_locked();
				}
			}
			//-------- Back button ------------
			else if(hit_gui.transform.gameObject.name=="ico_back" ){
				Tap_on_icon(hit_gui.transform.gameObject);
				Invoke("ICO_back", delay_execution_tap);
			}
			//-------- Start button ---------- ico_start
			else if(hit_gui.transform.gameObject.name==ico_start.name){
				Tap_on_icon(hit_gui.transform.gameObject);
				Invoke("ICO_start", delay_execution_tap);
			}
			//------------ Options ico ----------
			else if(hit_gui.transform.gameObject.name=="ico_options"){
				Tap_on_icon(hit_gui.transform.gameObject);
				
				new_camera=2; //Works for webplayer
				new_background=4;//Works for webplayer
				Invoke("Invoke_camera", delay_execution_tap);
			}
			//------------ Credit  ----------
			else if(ico_credits!=null && hit_gui.transform.gameObject.name==ico_credits.name ){
				Tap_on_icon(hit_gui.transform.gameObject);
				new_camera=3; //Works for webplayer
				new_background=4;//Works for webplayer
				Invoke("Invoke_camera", delay_execution_tap);
			}
			//------------ Other apps ----------
			else if(hit_gui.transform.gameObject.name=="ico_social"){
				Tap_on_icon(hit_gui.transform.gameObject);
				
				
				new_camera=5; //Works for webplayer
				new_background=4;//Works for webplayer
				Invoke("Invoke_camera", delay_execution_tap);
				
			}else if(ico_sound_on_off!=null && hit_gui.transform.gameObject.name==ico_sound_on_off.name ){
				//------------ Sound ----------
				Tap_on_icon(hit_gui.transform.gameObject);
				sound_on_off_c ico_script=(sound_on_off_c)ico_sound_on_off.GetComponent("sound_on_off_c");
				ico_script.Tap_me();
				// The sound toggle changes no screen, so input is reopened at once.
				delay_ongoing=false;
			}	
		}
	}
	
	//----------- ico methods -------------
	//World ICO
	private void ICO_world(){
		Debug.Log("execute ICO_world()");
		// Reads the stored hit from the original tap; input stays blocked until then, so hit_gui
		// still holds the world icon.
		world_icon this_icon=(world_icon)hit_gui.transform.gameObject.GetComponent("world_icon");
		Change_camera(7+this_icon.world_n, 7+this_icon.world_n+game_master._total_stages_in_world_n.Length); //Works for webplayer
	}
	
	//-------- Invoke new camera ----------
	private void Invoke_camera(){
		Change_camera(new_camera, new_background);
	}
	
	//---------- Change camera -------------
	private void Change_camera(int n_camera, int n_background){
		Disable_cameras();
		game_master.Unlink_me_to_camera();
		
		Activate_camera(n_camera);
		current_camera_GUI=n_camera;
		
		Activate_camera(n_background);
		// The background is linked last, after the GUI camera was linked in Activate_camera.
		game_master.Link_me_to_camera(screen_list[n_background]);
		
		delay_ongoing=false;
	}
	
	//------- Back from GUI -------
	private void ICO_back(){
		
		// Slots up to 6 are home, credits, options and world picker; higher slots are per-world
		// stage cameras, which go back to the world picker.
		if(current_camera_GUI<=6){	
			//-------- From credit and options ---------
			Change_camera(1, 2);
			
		}
		else{
			//-------- From world select ---------
			Change_camera(6, 4);
		}	
	}
	
	//---------- Go to stage list ------------
	private void ICO_start(){
		Change_camera(6, 4);
		
	}
	
	
	//-------------------------------------------
	//--------- Sfx and Music  -------------
	//-------------------------------------------
	
	public void Tap_sfx(AudioClip tap_sound){
		
		if(game_master.sound && tap_sound!=null){
			if(audio.isPlaying==false){
                audio.PlayOneShot(tap_sound);
				audio.loop=false;
			}
			else{
				// The running sound is stopped so that taps never overlap.
				audio.Stop();
                audio.PlayOneShot(tap_sound);
				audio.loop=false;
			}
		}
	}

IEnumerator ReklamGetir()
	{
		print("iste");
		bool wait = true;
		int cnt = 0;
		
		AdMob.requestInterstital("YOUR_INTERSTITIAL_AD_UNIT_ID","YOUR_INTERSTITIAL_AD_UNIT_ID");
		// Polls up to 15 times, one second apart, so the ad waits at most about 15 seconds and is
		// shown only if it became ready.
		while( wait && cnt < 15 ) //Application loading is in progress ...
		{
			wait = !AdMob.isInterstitalReady();
			yield return new WaitForSeconds(1f);
			cnt++;
		}
		if (!wait) {
			AdMob.displayInterstital();
		}

		print("reklam basti");
	}	
	
	
}
