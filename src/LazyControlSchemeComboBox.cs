/*
 * Draws a dropdown for choosing the control scheme and stores the choice in preferences. Start
 * fills three labels and selects the saved index. OnGUI then draws the list inside a group offset
 * from the top and saves the current index on every GUI pass.
 */
using UnityEngine;

public class LazyControlSchemeComboBox : MonoBehaviour
{
	private GlobalMenuAssets g;
	
	public int guiDepth;
	public bool forceUseUpperArea = false;
	
	private GUIContent[] controlSchemeLabels;
	private ComboBox controlScheme = new ComboBox();

	/// <summary>
	/// This value indexes controlSchemeLabels, so it must be 0, 1 or 2; the stored preference is
	/// used as it stands.
	/// </summary>
	private int selectedItemIndex = -1;

	void Start()
	{
		g = GlobalMenuAssetsLoader.GetGlobalMenuAssets();	
				
		controlSchemeLabels=new GUIContent[3];
		controlSchemeLabels[0]=new GUIContent("Tap anywhere to shoot");
		controlSchemeLabels[1]=new GUIContent("Stick to shoot Absolute");
		controlSchemeLabels[2]=new GUIContent("Stick to shoot Relative");
		selectedItemIndex = PlayerPrefs.GetInt("ControlScheme", (int)ControlScheme.Tappable);
		controlScheme.selectedItemIndex = selectedItemIndex;
	}
		
	// returns the label of the currently selected item as a string suitable for display
	public string GetSelectedAsString()
	{
		// Only valid after Start has filled the labels.
		return controlSchemeLabels[selectedItemIndex].text;
	}
		
	public void Show()
	{
		controlScheme.Toggle();
	}
		
	void OnGUI()
	{		
		GUI.depth = guiDepth;
		if(g.guiSkin)
		{
			GUI.skin = g.guiSkin;
		}
		else
		{
			Debug.LogError("LazyControlSchemeComboBox: GUI Skin object missing!");
		}
		
		// The vertical offset comes from MainMenuGui.GetUpperAreaUsage, and forceUseUpperArea is
		// passed to it, so the dropdown's y is controlSchemeY plus that offset.
		GUI.BeginGroup(new Rect(0, MainMenuGui.GetUpperAreaUsage(10, forceUseUpperArea), Screen.width, Screen.height));

		selectedItemIndex = controlScheme.List(new Rect(g.optionsX, g.controlSchemeY, g.optionsWidth, g.optionsHeight), controlSchemeLabels[selectedItemIndex].text, controlSchemeLabels, GUI.skin.GetStyle("Dropdown"), GUI.skin.GetStyle("DropdownBg"), GUI.skin.GetStyle("DropdownOption"));
		// The result of List is saved on every GUI pass, so a change of scheme is stored as soon
		// as it is picked.
		PlayerPrefs.SetInt("ControlScheme", selectedItemIndex);

		GUI.EndGroup();
	}
}
