/*
 * Plays three Block spawn patterns in turn as a looping backdrop, each spawning copies of
 * spawnObject[0] at the locations and sharing one spawnTime timer and index cursor. An animation's
 * flag is cleared once its pattern has finished and no Block-tagged objects remain, so the else-if
 * chain falls through to the next one. Once all three are off, a 5-second countdown turns them all
 * back on.
 */
using UnityEngine;

public class MainMenuBackground : MonoBehaviour {

    public GameObject[] locations;
    public GameObject[] spawnObject;

    private float spawnTime = 0;
    private int index = 0;
    private bool playAnimation1 = true;
    private bool playAnimation2 = true;
    private bool playAnimation3 = true;

    private float animation3Runtime = 6.0f;
    private float animation3RuntimeReset = 6.0f;

    private float waitForNextAnimation = 5.0f;
    private float waitForNextAnimationReset = 5.0f;

    private float replayAnimations = 5.0f;
    private float replayAnimationsReset = 5.0f;

    void Start() {
    }

    void Update()
    {
        if(playAnimation1)
        {
            spawnTime -= Time.deltaTime;
            if (index < locations.Length && spawnTime <= 0)
            {
                GameObject temp = (GameObject)Instantiate(spawnObject[0], locations[index].transform.position, Quaternion.identity);
                // Every spawned copy gets velocity 4 and animation on, so spawnObject[0] must
                // carry a Block component.
                temp.GetComponent<Block>().setBlockVelocity(4);
                temp.GetComponent<Block>().setAnimate(true);
                index++;
                spawnTime = 1;
            }
            else if (index >= locations.Length && GameObject.FindGameObjectsWithTag("Block").Length <= 0 && waitForNextAnimation > 0) {
                waitForNextAnimation -= Time.deltaTime;
            }
            else if(waitForNextAnimation <= 0)
            {
                playAnimation1 = false;
                index = 0;
                waitForNextAnimation = waitForNextAnimationReset;
            }
        }
        else if(playAnimation2) {
            // spawnTime carries over from animation 1 without a reset, having kept counting down
            // through that animation's wait.
            spawnTime -= Time.deltaTime;
            if(index <= locations.Length / 2 && spawnTime <= 0)
            {
                // Pairs fill from both ends inward. With 5 locations, Length / 2 = 2: index 0
                // spawns at 0 and 4, index 1 at 1 and 3, and index 2 takes the else branch,
                // spawning at 2 with no delay and leaving index at 3.
                if(index < locations.Length / 2)
                {
                    GameObject temp = (GameObject)Instantiate(spawnObject[0], locations[index].transform.position, Quaternion.identity);
                    temp.GetComponent<Block>().setBlockVelocity(4);
                    temp.GetComponent<Block>().setAnimate(true);
                    temp = (GameObject)Instantiate(spawnObject[0], locations[locations.Length - index - 1].transform.position, Quaternion.identity);
                    temp.GetComponent<Block>().setBlockVelocity(4);
                    temp.GetComponent<Block>().setAnimate(true);
                    index++;
                    spawnTime = 1.0f;
                }
                else
                {
                    GameObject temp = (GameObject)Instantiate(spawnObject[0], locations[index].transform.position, Quaternion.identity);
                    temp.GetComponent<Block>().setBlockVelocity(4);
                    temp.GetComponent<Block>().setAnimate(true);
                    index++;
                }
            }
            else if(index >= locations.Length/2 && GameObject.FindGameObjectsWithTag("Block").Length <= 0 && waitForNextAnimation > 0) {
                waitForNextAnimation -= Time.deltaTime;
            }
            else if (waitForNextAnimation <= 0)
            {
                playAnimation2 = false;
                index = 0;
                waitForNextAnimation = waitForNextAnimationReset;
            }
        }
        else if(playAnimation3)
        {
            animation3Runtime -= Time.deltaTime;
            spawnTime -= Time.deltaTime;
            // spawnTime is reset to 1 but fires at 0.5, so a full row spawns about every half
            // second for the 6-second run.
            if(animation3Runtime > 0 && spawnTime <= 0.5)
            {
                for(int i = 0; i < locations.Length; i++)
                {
                    GameObject temp = (GameObject)Instantiate(spawnObject[0], locations[i].transform.position, Quaternion.identity);
                    temp.GetComponent<Block>().setBlockVelocity(4);
                    temp.GetComponent<Block>().setAnimate(true);
                }
                spawnTime = 1;
            }
            else if(animation3Runtime <= 0 && GameObject.FindGameObjectsWithTag("Block").Length <= 0)
            {
                playAnimation3 = false;
                index = 0;
                animation3Runtime = animation3RuntimeReset;
            }
        }
        else
        {
            // The check comes before the decrement, so the restart happens on the first frame
            // after replayAnimations has fallen to zero or below.
            if(replayAnimations <= 0)
            {
                playAnimation1 = true;
                playAnimation2 = true;
                playAnimation3 = true;
                replayAnimations = replayAnimationsReset;
                index = 0;
            }
            replayAnimations -= Time.deltaTime;
        }
    }
}
