/*
 * Draws the scrolling credits screen: the menu title at the top, a centered block of credits text
 * below it, and a logo button under the text that opens an external site when clicked. Start sizes
 * the scrolled content from the same asset heights that DrawContents uses to place these three
 * parts, so the content height ends exactly at the bottom of the logo, and it sets the hit area to
 * the drawn area before the base Start runs.
 */
using UnityEngine;

public class ScrollingGuiCredits : ScrollingGui {
	
	private MainMenuAssets	m;
	public Texture2D 		caldafenLogo;
	
	protected override void Start () {
		
		m = MainMenuAssetsLoader.GetMainMenuAssets();
		
		// The sum is title height, plus the extra text gap, plus text height, plus logo height;
		// the first three give the logo's top in DrawContents, so adding the logo height reaches
		// its bottom.
		scrolledRect.height = m.creditsTextHeight + m.titleMainMenu.height + m.creditsTextYAdjust + caldafenLogo.height;
		
		hitRect = drawCoords;
		
		base.Start();
	}
	
	protected override void DrawContents () {
		GUI.DrawTexture(new Rect(m.titleCreditsPos.x, m.titleCreditsPos.y, m.titleMainMenu.width, m.titleMainMenu.height), m.titleMainMenu);
		
		// The text block starts below the title plus the configured gap and spans the full screen
		// width, so the centered style centers each line on screen.
		GUI.Label(new Rect(0, m.titleMainMenu.height + m.creditsTextYAdjust, Screen.width, m.creditsTextHeight), 
			@"Created & Published By
Nightowl Games

Original Concept
Alex Moreno

Concept Development
Alex Moreno
Sam Rivera

Produced By
Sam Rivera
Lena Brooks

Game Design
Alex Moreno
Sam Rivera
Marco Diaz

Creative Direction
Sam Rivera

Programmers
Alex Moreno
Noel Santos

Art (2d & 3d)
Alex Moreno
Sam Rivera
Marco Diaz
Paolo Reyes Jr. ""PIXEL""

Voice Talents
Carla M. Vega
Rico Lim

Sound & Music Editing
Sam Rivera
Alex Moreno

Game Testing & QA
Ben Cruz
Dan Cruz
Mia Flores
Paul Garcia
Leo Ramos

PR & Marketing
Sam Rivera
Lena Brooks
Buzzline Media
Clearpath / Orbit 7

Finance & Accounting
Lena Brooks
Tom Brooks

Line Contributions
Ivan Torres
Nico Aquino
Ray Medina
Gil Navarro
Oscar Tan
Victor Lee
Hugo Lin
Felix Park
Ramon Ortiz

Special thanks to Arthur Bell for the inspiration for Zombie Fields

Thanks to the following free assets, music and resources:

Freesound Project (www.freesound.org)
Pistol Shot, Shotgun Shot by ""Shades""
Remington Gunshot by ""fastson""
Blood Hitting Window by ""Rock Savage""
Molotov by ""Benboncan""
Fire Forest Inferno by ""Dynamicell""
Explosion, m67 Fragmentation by ""qubodup""
Fight Shouts, Man Dying by ""Robinhood76""

Freesound assets are licensed under Creative Commons Sampling Plus (1.0)

Digital Roar Studios (www.digitalroar.net). Copyright (C) Digital Roar Studios Inc. 2008, 2009, 2010

Base 02 Font (www.stereo-type.net). Copyright (C) 2003 by StereoType

Bitstream Vera Sans Font. Copyright (C) 2003 by Bitstream, Inc. All Rights Reserved. Bitstream Vera is a trademark of Bitstream, Inc.

""Kamihamiha Comin' (Instrumental Version)"" by JupiterSkydive (http://ccmixter.org/files/JupiterSkydive/24917). Licensed under Creative Commons Attribution (3.0). Short version remix by Alex Moreno.



Copyright (C) Nightowl Games 2011, All Rights Reserved", GUI.skin.GetStyle("Text-Normal-Center"));
		
		// Centered horizontally, with its top at the same offset Start used before adding the logo
		// height, so the logo is the last thing in the scrolled area.
		if(GUI.Button(new Rect((Screen.width - caldafenLogo.width) / 2, 
								m.creditsTextHeight + m.titleMainMenu.height + m.creditsTextYAdjust, 
								caldafenLogo.width, caldafenLogo.height), 
			caldafenLogo)) {
			Application.OpenURL("http://www.nightowlgames.example/");
		}
			
	}
	
}
