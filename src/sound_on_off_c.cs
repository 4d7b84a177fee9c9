/*
 * A tap flips the shared sound flag: on, the master restarts music 0; off, it stops its audio.
 */
using UnityEngine;

public class sound_on_off_c : MonoBehaviour {
	
	public void Tap_me(){
		game_master.sound=!game_master.sound;
		
		game_master game_master_obj_c=(game_master)game_master.game_master_obj.GetComponent("game_master");
		if(game_master.sound){
			game_master_obj_c.Start_music(0);
		}
		else{
			game_master_obj_c.audio.Stop();
		}
	}
}
