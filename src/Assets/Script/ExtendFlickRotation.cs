/*
 * Extends the flick-rotation base with a stored touch rectangle, set from x, y, width and height
 * by setTouchArea, while Update defers entirely to the base class.
 */
using UnityEngine;

public class ExtendFlickRotation : EL_FlickRotation
{
	private Rect touchArea;
	
	public void setTouchArea( float x, float y, float w, float h ) {
		touchArea = new Rect( x , y , w , h); 
	}
	protected void Update() { 
		base.Update();
	}
	
	private bool isInsideTouchArea()
	{
		EL_InputManager.Touch n_touchState;
		if(!EL_InputManager.GetTouch(out n_touchState)){
			return false;
		}
		if(Input.touchCount > 1){
			return false;
		}
		TouchPhase phase = n_touchState.phase;
		if(phase == TouchPhase.Began){
			
		}
		return false;
	}
	
} 
