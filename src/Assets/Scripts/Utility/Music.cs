using UnityEngine;
using System.Collections;

public class Music : MonoBehaviour
{
   public AudioClip[] music;
   private bool restart = true;
   private int currentSong = -1;

   static Music instance = null;	//Singleton

   public static Music Instance
   {
       get { return instance; }
   }

   void Awake()
   {
       //By putting it in Awake, the program will only use one instance of it at a time
       //Other instances of Music will be destroyed
       if (instance != null && instance != this)
       {
           Destroy(this.gameObject);
           return;
       }
       else {
           instance = this;
           DontDestroyOnLoad(this.gameObject);
           //Pick a song out of the music array and set it equal to current audio source
           pickMusic();
       }
   }

   void Update()
   {
       if (MainMenu.getBool(MainMenu.playMusic))
       {
           if (restart)
           {
               //Pick a song to be played next
               pickMusic();
               StartCoroutine("playMusic");
           }
       }
       else
       {
           restart = true;
           audio.Stop();
       }
   }

   //Couroutine that plays music until it's over
   IEnumerator playMusic()
   {
       restart = false;
       audio.Play();
       yield return new WaitForSeconds(audio.clip.length);
       audio.Stop();
       restart = true;
   }

   private void pickMusic()
   {
       while (true)
       {
           //Play random song
           int next = Random.Range(0, music.Length);
           if (next != currentSong || music.Length <= 1)
           {
               currentSong = next;
               break;
           }
       }
       audio.clip = music[currentSong];
   }
	
}
