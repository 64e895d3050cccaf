/*
 * Shows a RenderSize window onto one image drawn by a UIButton, scrolling it by resizing the
 * button's quad, offsetting it and cropping its UVs. Setup records the image's full size and UV
 * rect once the button has started. After that, each SetPosition call recomputes the visible part
 * from those values.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class EZGUI_ScrollImage : MonoBehaviour
{
    public Vector2 RenderSize;

    bool mIsSetup = false;
    UIButton mButton;
    Vector2  mImageSize;
    Rect     mImageUVs;
    
    public EZGUI_ScrollImage() {}
    
	public void Setup()
	{
		if (mIsSetup)
		{
			return;
		}
		
		mButton = GetComponent<UIButton>();
		
		mButton.controlIsEnabled = false;
		
		// Returning here leaves mIsSetup false, so a later Setup call, from Start or from the
		// parent list, can try again.
		if (!mButton.Started)
		{
		    return;	
		}
		
		Vector3[] vertices = mButton.GetVertices();
		
		mImageSize.x = vertices[2].x - vertices[0].x;
		mImageSize.y = vertices[0].y - vertices[1].y;
		
		// The full UV rect is kept so that every crop is computed from the whole image, not from
		// the previous crop.
		mImageUVs = mButton.GetUVs();
		
		SetPosition(Vector2.zero);
		
		mIsSetup = true;
	}

	public Vector2 GetImageSize()
	{
	    return mImageSize;
	}
	
    public void SetPosition(Vector2 iPosition)
    {
        if (!mIsSetup)
        {
            return;
        }
        
        Vector2 pos = iPosition;
        
        float xMin = -RenderSize.x;
        float xMax = mImageSize.x;
        float yMin = -RenderSize.y;
        float yMax = mImageSize.y;
        
        pos.x = Mathf.Clamp(pos.x, xMin, xMax);
        pos.y = Mathf.Clamp(pos.y, yMin, yMax);
        
        // This is the visible extent: the image left after pos, or, when pos is negative, the part
        // of the window the image reaches. Example: image (200,400), RenderSize (100,100) and pos
        // (0,350) give size (200,50), clamped to (100,50).
        Vector2 size = mImageSize - pos;
        
        if (pos.x < 0.0f) { size.x = RenderSize.x + pos.x; }
        if (pos.y < 0.0f) { size.y = RenderSize.y + pos.y; }
        
        size.x = Mathf.Clamp(size.x, 0.0f, RenderSize.x);
        size.y = Mathf.Clamp(size.y, 0.0f, RenderSize.y);
        
        Vector2 offset = (RenderSize - size) * 0.5f;
        
        if (pos.x > 0.0f) { offset.x *= -1.0f; }
        if (pos.y < 0.0f) { offset.y *= -1.0f; }
        
        mButton.SetOffset(offset);
        mButton.SetSize(size.x, size.y);
        
        pos.x = Mathf.Max(pos.x, 0.0f);
        
        Rect uvs = mImageUVs;
        
        uvs.width  = mImageUVs.width  * (size.x / mImageSize.x);
        uvs.height = mImageUVs.height * (size.y / mImageSize.y);
        
        // UV y counts from the image bottom. In the example, (400-450)/400 = -0.125, which the Max
        // below lifts to the rect's bottom edge, so the lowest 50 of 400 rows show.
        uvs.x = pos.x / mImageSize.x;
        uvs.y = (mImageSize.y - (pos.y + RenderSize.y)) / mImageSize.y;
        
        uvs.x = Mathf.Min(mImageUVs.x + (mImageUVs.width * uvs.x),  mImageUVs.x + mImageUVs.width);
        uvs.y = Mathf.Max(mImageUVs.y + (mImageUVs.height * uvs.y), mImageUVs.y);
        
        mButton.SetUVs(uvs);
        mButton.UpdateUVs();
    }

    void Awake()
    {
    }

    void Start()
    {
        Setup();

        GetComponent<BoxCollider>().enabled = false;
    }
}
