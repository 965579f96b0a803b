using UnityEngine;

/// <summary>
/// Drop-down list. The owner draws the drop-down button itself and calls Toggle; List draws the
/// open list below that button's rect and returns the selected index.
/// </summary>
public class ComboBox {
	public int selectedItemIndex = 0;
	
	private bool isOpen = false;
	
	public void Toggle(){
		isOpen = !isOpen;
	}
	
	public int List(Rect rect, string buttonText, GUIContent[] listContent, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle){
		if(isOpen){
			// One entry per item, each as tall as the button, starting right under it.
			Rect listRect = new Rect(rect.x, rect.y + rect.height, rect.width, rect.height * listContent.Length);
			GUI.Label(listRect, string.Empty, boxStyle);
			
			for(int i = 0; i < listContent.Length; i++){
				if(GUI.Button(new Rect(rect.x, listRect.y + rect.height * i, rect.width, rect.height), listContent[i].text, listStyle)){
					selectedItemIndex = i;
					isOpen = false;
				}
			}
		}
		
		return selectedItemIndex;
	}
}
