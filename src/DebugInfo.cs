/*
 * Shows the frame rate as text, so SetFps(60) writes "60fps" to the Fps label. Start caches the
 * GameSystem instance.
 */
using UnityEngine;


public class DebugInfo : MonoBehaviour
{
    
    public SpriteText Fps; 

	private int messageCnt = 0;	
	private GameSystem gs;

    private int frameRate = 0;
    
	void Start () {
		gs = GameSystem.GetInstance();	
	}
	
	public void init () {

	}	

	public void DoUpdate () {
	
	}
	
    public void SetMessage(string str)
    {
    }
	
    public void SetFps(int fps)
    {
		Fps.Text = fps+"fps";
    }
}
