/*
 * Shows a touch-to-close screen: on start it points its own UIButton at OnScreenTouched, sets
 * localized text and plays the text's animation once. A screen touch or the Escape key both
 * restore landscape-left orientation and destroy this object.
 */
using System;
using UnityEngine;
public class FBTWBackButtonController : MonoBehaviour
{
    // Fields
    public const int HIDING_Z_POS = -260;
    public SpriteText touchScreenText;
    private bool isFaceBook;

    // Methods
    private void Start()
    {
        this.init();
    }

    public void init()
    {
        base.GetComponent<UIButton>().scriptWithMethodToInvoke = this;
        base.GetComponent<UIButton>().methodToInvoke = "OnScreenTouched";
        this.localizeText();
        this.touchScreenText.GetComponent<Animation>().wrapMode = WrapMode.Once;
        this.touchScreenText.GetComponent<Animation>().Play();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.switchBack2LandscapeAndDestroy();
        }
    }

    public void OnScreenTouched()
    {
        this.switchBack2LandscapeAndDestroy();
    }

    private void localizeText()
    {
        this.touchScreenText.Text = GameString.GetString("CloseBlackScrnFBTWText");
    }

    public void switchBack2LandscapeAndDestroy()
    {
        // Orientation is set before Destroy, which Unity carries out only after the current frame.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
