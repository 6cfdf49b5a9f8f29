/*
 * Plays sprite animations on the owning object. AnimationGroup binds each Animm clip to its
 * GameObject and frame count in Awake, then each frame drives only the current clip, which writes
 * its sprite to the SpriteRenderer and advances on a timer according to its style. Play selects a
 * clip by name and rewinds it, and other scripts can set frames directly through animacije.
 */
using UnityEngine;

public class AnimationGroup : MonoBehaviour
{
    public Animm[] animacije;

    private int currAnim;

    int getAnimId(string name)
    {
        for (int i = 0; i < animacije.Length; i++)
        {
            if (animacije[i].name == name)
                return i;
        }
        return -1;
    }

    void Awake()
    {
        for (int i = 0; i < animacije.Length; i++)
        {
            animacije[i].setGO(gameObject);
            animacije[i].setFrameCount(animacije[i].frames.Length);
        }
    }

    void Update()
    {
        animacije[currAnim].update();
    }

    void Play(string name)
    {
        currAnim = getAnimId(name);
        animacije[currAnim].setFrame(0);
    }
}

[System.Serializable]
public class Animm
{
    private static int count;

    /// <summary>
    /// Field initializers run before the constructor body, so the first instance is named anim0 and
    /// the counter then becomes 1.
    /// </summary>
    public string name = "anim" + count;

    public Sprite[] frames;
    public Color color = Color.white;

    public float frameLengthSecs = 2f;
    public AnimType animStyle;

    private GameObject go;
    private int currFrame;
    private float time;

    private int numFrames = 1;
    private int animDir = 1;

    public Animm() { count++; }

    public void setGO(GameObject owner)
    {
        go = owner;
    }

    public void setFrame(int n)
    {
        currFrame = n;
        // Direction is reset as well, so a clip halted by LOOP_CLAMP or NO (direction 0) moves
        // again; the timer is left as it was.
        animDir = 1;
    }

    public void setFrameCount(int n)
    {
        numFrames = n;
    }

    public void setColor(Color c)
    {
        (go.GetComponent<Renderer>() as SpriteRenderer).color = c;
    }

    private void setSpriteFrame()
    {
        (go.GetComponent<Renderer>() as SpriteRenderer).sprite = frames[currFrame];
    }

    public void update()
    {
        // The sprite is written before advancing, so a frame change only shows on the next call.
        setSpriteFrame();

        time += Time.deltaTime;

        if (time >= frameLengthSecs)
        {
            time = 0;
            currFrame += animDir;

            if (animStyle == AnimType.LOOP)
            {
                currFrame %= numFrames;
            }
            else if (animStyle == AnimType.LOOP_CLAMP)
            {
                if (currFrame == numFrames)
                {
                    currFrame--;
                    animDir = 0;
                }
            }
            else if (animStyle == AnimType.PINGPONG)
            {
                if (currFrame == numFrames || currFrame == -1)
                {
                    animDir *= -1;
                    // With 3 frames the clip plays 0,1,2; reaching 3 turns the direction to -1 and
                    // lands on 1, and reaching -1 turns it back and lands on 1, so end frames are
                    // not shown twice.
                    currFrame += 2 * animDir;
                }
            }
            else if (animStyle == AnimType.NO)
            {
                currFrame = 0;
                animDir = 0;
            }
        }
    }

    public enum AnimType { LOOP, LOOP_CLAMP, PINGPONG, NO }
}
