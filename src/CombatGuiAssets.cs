/*
 * Holds the combat GUI's textures and pixel layout values for health and reload display, result
 * titles, the results table and the name entry box, all set on a prefab in the Inspector;
 * CombatGuiAssetsLoader instantiates one copy per resolution and exposes it.
 */
using UnityEngine;

public class CombatGuiAssets : MonoBehaviour {
	public Texture2D healthBgImage;
	public Texture2D healthFgImage;
	public Texture2D reloadTexture;
	
	public Texture2D loseTitle;
	
	public Texture2D assaultWinTitle;
	public Texture2D assaultWinCompleteTitle;
	
	public int resultsTitleY = 10;
	public int resultsDataY = 65;
	public int resultsLabelsX = 10;
	public int resultsLabelsWidth = 160;
	public int resultsValuesX = 180;
	public int resultsScoresX = 310;
	public int resultsScoresWidth = 110;
	public int resultsDataHeight = 20;
	
	public int submittedNameX = 30;
	public int submittedNameY = 206;
	public int submittedNameHeight = 30;
	public int submittedNameLabelWidth = 70;
	public int submittedNameTextBoxWidth = 335;
}
