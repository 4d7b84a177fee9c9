/*
 * A world button: Start reads whether the world's first stage is playable, and the tap handlers
 * play a sound through manage_menu and an animation, the locked one only once the last animation
 * has ended.
 */
using UnityEngine;

public class world_icon : MonoBehaviour {
	
	public int world_n;
	public bool playable;
	public GameObject manage_menu_obj;
	
	void Start () {
		//------ A world is open when its first stage is playable ------
		playable=game_master.stage_playable[world_n,0];
	}
	
	public void Is_playable(){
		Tap(game_master._tap_sfx, "tap_icon");
	}
	
	public void Is_locked(){
		//-------- Out animation crtl ---------
		if(animation.isPlaying==false){
			Tap(game_master._tap_error_sfx, "tap_icon_error");
		}
	}
	
	private void Tap(AudioClip sfx, string animation_name){
		manage_menu manage_menu_obj_c=(manage_menu)manage_menu_obj.GetComponent("manage_menu");
		manage_menu_obj_c.Tap_sfx(sfx);
		animation.Play(animation_name);
	}
}
