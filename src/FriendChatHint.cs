/*
 * Flips a UISprite between two sprite names at mFPS frames per second while mActive is set. Start,
 * deferred through Scheduler, fills the name list only when the sprite and its atlas exist, and
 * Update advances frames, also deferred. StartHint shows the object and loops the animation.
 * StopHint stops it, resets to the first name and hides the object.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;

public class FriendChatHint : MonoBehaviour
{
    UISprite mSprite;
    float mDelta = 0f;
    int mIndex = 0;
    List<string> mSpriteNames = new List<string>();
    public int mFPS = 8;
    bool mLoop = true;
    public bool mActive;

    public bool loop { get { return mLoop; } set { mLoop = value; } }

    void Start()
    {
        Scheduler.Call(delegate() {
            RebuildSpriteList();
        });
    }

    void Update()
    {
        Scheduler.Call(delegate() {
            if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && mFPS > 0)
            {
                mDelta += Time.deltaTime;
                // Seconds per frame. Example: mFPS 8 gives 0.125 s, and once the accumulated delta
                // passes it one frame is stepped and the excess carried over.
                float fps = 1f / mFPS;

                if (fps < mDelta)
                {
                    mDelta = (fps > 0f) ? mDelta - fps : 0f;
                    // On wrapping, mActive takes the loop value; with loop false the animation
                    // stops after one pass and the last frame stays shown.
                    if (++mIndex >= mSpriteNames.Count)
                    {
                        mIndex = 0;
                        mActive = loop;
                    }

                    if (mActive)
                    {
                        mSprite.spriteName = mSpriteNames[mIndex];
                        mSprite.MakePixelPerfect();
                    }
                }
            }
        });
    }

    void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();

        if (mSprite != null && mSprite.atlas != null)
        {
            mSpriteNames.Add("小对白");
            mSpriteNames.Add("大对白");
        }
    }

    public void Reset()
    {
        mActive = true;
        mIndex = 0;

        if (mSprite != null && mSpriteNames.Count > 0)
        {
            mSprite.spriteName = mSpriteNames[mIndex];
            mSprite.MakePixelPerfect();
        }
    }

    public void StartHint()
    {   
        this.gameObject.SetActive(true);
        mActive = true;
        loop = true;
    }

    public void StopHint()
    {
        mActive = false;

        // The list is rebuilt before index 0 is read, so it does not depend on Start having run.
        RebuildSpriteList();
        mSprite.spriteName = mSpriteNames[0];
        this.gameObject.SetActive(false);
    }
}
