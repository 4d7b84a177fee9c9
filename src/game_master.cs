using UnityEngine;

/// <summary>
/// The master object of the menu scene, kept across scene loads. Its inspector fields are copied to
/// the statics that the other scripts read; it holds the progress and plays the music.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class game_master : MonoBehaviour {
	
	//-------- public statics ---------
	public static GameObject game_master_obj;
	public static bool go_to_stage_screen;
	public static bool go_to_home_screen;
	public static int current_world;
	public static bool sound;
	
	public static int[] _total_stages_in_world_n;
	public static bool _allow_ESC;
	public static AudioClip _tap_sfx;
	public static AudioClip _tap_error_sfx;
	
	//-------- Save state [world, stage] ---------
	public static bool[,] stage_playable;
	public static bool[,] stage_solved;
	public static int[,] stage_stars_score;
	
	//-------- Inspector ---------
	public int[] total_stages_in_world_n; //stages in each world; its Length is the number of worlds
	public bool allow_ESC;
	public AudioClip tap_sfx;
	public AudioClip tap_error_sfx;
	public AudioClip[] music;
	
	void Awake () {
		//------- The menu scene loaded again brings a copy: only the first stays -------
		if(game_master_obj){
			Destroy(gameObject);
			return;
		}
		game_master_obj=gameObject;
		DontDestroyOnLoad(gameObject);
		sound=true;
		
		_total_stages_in_world_n=total_stages_in_world_n;
		_allow_ESC=allow_ESC;
		_tap_sfx=tap_sfx;
		_tap_error_sfx=tap_error_sfx;
		
		int max_stages=0;
		foreach(int n in total_stages_in_world_n){
			if(n>max_stages)
				max_stages=n;
		}
		stage_playable=new bool[total_stages_in_world_n.Length, max_stages];
		stage_solved=new bool[total_stages_in_world_n.Length, max_stages];
		stage_stars_score=new int[total_stages_in_world_n.Length, max_stages];
		stage_playable[0,0]=true;
	}
	
	//--------- Music and camera ----------
	public static void Link_me_to_camera(Camera my_camera){
		if(my_camera){
			game_master_obj.transform.position=my_camera.transform.position;
			game_master_obj.transform.parent=my_camera.transform;
		}
		else{
			Debug.LogError("No camera to link!");
		}
	}
	
	//------ So the master object is not destroyed with the camera on a scene load ------
	public static void Unlink_me_to_camera(){
		game_master_obj.transform.parent=null;
	}
	
	public void Start_music(int music_n){
		if(sound){
			audio.clip=music[music_n];
			audio.loop=true;
			audio.Play();
		}
	}
}
