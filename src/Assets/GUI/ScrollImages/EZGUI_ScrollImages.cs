/*
 * Stacks numbered child EZGUI_ScrollImage objects vertically and scrolls them as one list. Setup
 * fills mImages from the children, indexing by child name, and sums their heights. SetPosition
 * clamps the shared scroll position and gives each image a position relative to its own top.
 * Update eases the position back into range while no touch is held, then applies it every frame.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UIButton))]
[RequireComponent(typeof(EL_FlickScroll))]
public class EZGUI_ScrollImages : MonoBehaviour
{
    public Vector2 RenderSize;
    public int     MaxImageCount;
    public float   BackSpeed;
    
	EL_FlickScroll mFlickScroll;
	UIButton       mUIButton;
    EZGUI_ScrollImage[] mImages;
    int     mImageCount;
    
    Vector2 mTotalSize;
    Vector2 mPosition;
    
    public EZGUI_ScrollImages() {}
    
	public void Setup()
	{
		mImageCount = 0;
		mTotalSize = Vector2.zero;
		
		foreach (Transform child in transform)
		{
		    EZGUI_ScrollImage e = child.GetComponent<EZGUI_ScrollImage>();
		    
		    if(e == null)
		    {
                continue;
		    }
		    
		    int index;
		    
		    // The child name must parse to an integer in [0, MaxImageCount). Indices should also
		    // run from 0 without gaps, because SetPosition walks mImages only up to mImageCount.
		    if(!Int32.TryParse(e.name, out index))
		    {
		        continue;
		    }
		    
		    // The child takes the list's window size. If the child's button has not started yet,
		    // its Setup returns early and its image size is still zero here.
		    e.RenderSize = RenderSize;
		    
		    e.Setup();
		    
        	Vector2 size = e.GetImageSize();
        	
        	if (size.x > mTotalSize.x) { mTotalSize.x = size.x; }
        	
        	// The total width is the widest image, and the total height is the sum of all the
        	// images' heights.
        	mTotalSize.y += size.y;
        	
            mImages[index] = e;
            
            mImageCount++;
		}
		
        SetPosition(Vector2.zero);
	}

	public Vector2 GetTotalSize()
	{
	    return mTotalSize;
	}
	
    public void SetPosition(Vector2 iPosition)
    {
        mPosition = iPosition;
        
        float xMin = -RenderSize.x;
        float xMax = mTotalSize.x;
        float yMin = -RenderSize.y;
        float yMax = mTotalSize.y;
        
        mPosition.x = Mathf.Clamp(mPosition.x, xMin, xMax);
        mPosition.y = Mathf.Clamp(mPosition.y, yMin, yMax);
        
        Vector2 position = mPosition;
        
        for (int i = 0; i < mImageCount; ++i)
        {
            mImages[i].SetPosition(position);
            
            // Each following image sees the position minus the heights above it. With heights 300
            // and 200 and y 350, the first is clamped out of view and the second gets 50.
            position.y -= mImages[i].GetImageSize().y;
        }
    }

    void OnPressed()
    {
        mFlickScroll.Enable = true;
    }
    
    void OnScroll(float iVelocity)
    {
        mPosition.y += iVelocity;
    }
    
    void Awake()
    {
        mFlickScroll = GetComponent<EL_FlickScroll>();
        mUIButton    = GetComponent<UIButton>();
        mImages      = new EZGUI_ScrollImage[MaxImageCount];
        mImageCount  = 0;
        mTotalSize   = Vector2.zero;
        
        mUIButton.SetSize(RenderSize.x, RenderSize.y);
        mUIButton.whenToInvoke = POINTER_INFO.INPUT_EVENT.PRESS;
        mUIButton.scriptWithMethodToInvoke = this;
        mUIButton.methodToInvoke = "OnPressed";
    }
    
    void Start()
    {
        Setup();
    }
    
    void Update()
    {
        EL_InputManager.Touch touch;
        
        if (!EL_InputManager.GetTouch(out touch))
        {
            mFlickScroll.Enable = false;
            
            if (mPosition.y < 0.0f)
            {
                // Each frame this moves a BackSpeed fraction of the overshoot. With BackSpeed 0.2,
                // y -50 becomes -40, then -32.
                mPosition.y += (0.0f - mPosition.y) * BackSpeed;
            }
            else if (mPosition.y > mTotalSize.y - RenderSize.y)
            {
                mPosition.y += (mTotalSize.y - RenderSize.y - mPosition.y) * BackSpeed;
            }
        }
        
        SetPosition(mPosition);
    }
}
