/*
 * Keeps one parts-data entry and one button for each of the four slots (head, body, arm, leg).
 * Setting a slot stores its data and redraws that slot's button. The button shows one of four
 * states, chosen from the data's collect status. updatePartsButton redraws all four buttons from
 * the stored data, so every slot must have been set before it is called.
 */
using UnityEngine;

public class ScrollListItems : MonoBehaviour {

	public PartsButtonParent headPartsButton;
	public PartsButtonParent bodyPartsButton;
	public PartsButtonParent armPartsButton;
	public PartsButtonParent legPartsButton;

	private AbstractPartsData headPartsData;
	private AbstractPartsData bodyPartsData;
	private AbstractPartsData armPartsData;
	private AbstractPartsData legPartsData;

	public void setHeadParts( AbstractPartsData partsData ) {
		headPartsData = partsData;
		setPartsButton( headPartsButton, headPartsData );
	}

	public void setBodyParts( AbstractPartsData partsData ) {
		bodyPartsData = partsData;
		setPartsButton( bodyPartsButton, bodyPartsData );
	}

	public void setArmParts( AbstractPartsData partsData ) {
		armPartsData = partsData;
		setPartsButton( armPartsButton, armPartsData );
	}

	public void setLegParts( AbstractPartsData partsData ) {
		legPartsData = partsData;
		setPartsButton( legPartsButton, legPartsData );
	}

	/// <summary>
	/// Hands the data to the button, then picks its state. New, equipped and opened each have their
	/// own state. Any other collect status, including an unknown value, shows the locked state.
	/// </summary>
	private void setPartsButton( PartsButtonParent partsButton, AbstractPartsData partsData ) {
		partsButton.setPartsData( partsData );

		int collectStatus = partsData.getCollectStatus();
		switch ( collectStatus ) {
			case AbstractPartsData.COLLECTSTATUS_NEW :
				partsButton.activateNewButton();
				break;
			case AbstractPartsData.COLLECTSTATUS_EQUIPPED :
				partsButton.activateEquippedButton();
				break;
			case AbstractPartsData.COLLECTSTATUS_OPENED :
				partsButton.activateOpenButton();
				break;
			default :
				partsButton.activateLockedButton();
				break;
		}
	}

	/// <summary>
	/// Reads each slot's collect status again rather than reusing the last state. A status that
	/// changed after the set call, such as a part becoming equipped, therefore shows up on its
	/// button.
	/// </summary>
	public void updatePartsButton() {
		setPartsButton( headPartsButton, headPartsData );
		setPartsButton( bodyPartsButton, bodyPartsData );
		setPartsButton( armPartsButton, armPartsData );
		setPartsButton( legPartsButton, legPartsData );
	}

}
