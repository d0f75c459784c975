/*
 * Plays the frames once, driven by Time.time. It then alternates the last two frames until the
 * timer runs out and loads "Main Menu".
 */
using UnityEngine;

public class IntroCutscene : MonoBehaviour {

    public Texture[] frames;

    private int index;

    public int framesPerSecond = 1;

    private float timer = 2.0f;

    private bool running = true;

    void Update ()
    {
        // The index comes from elapsed time, not a counter. With 1 fps and 5 frames, index 4 at 4
        // seconds ends the first run.
        index = (int)(Time.time * framesPerSecond) % frames.Length;
        if(running)
        {
            guiTexture.texture = (frames[index]);
            if(index == frames.Length-1)
            {
                running = false;
            }
        }
        else
        {
            timer -= Time.deltaTime;
            // The parity of the time-based index picks one of the last two frames, so they swap
            // every 1/framesPerSecond seconds.
            if(index % 2 == 0)
            {
                index = frames.Length - 2;
            }
            else if(index % 2 == 1)
            {
                index = frames.Length - 1;
            }
            guiTexture.texture = (frames[index]);
            if(timer <= 0)
            {
                Application.LoadLevel("Main Menu");
            }
        }
    }
}
