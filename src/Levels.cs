/*
 * Names the build scene indices passed to SelectLevel; Logo and MainMenu share index 0.
 */
using UnityEngine;

public static class Levels 
{
	public const int MainMenu = 0;			// Level 01
	public const int StudyCards = 1;		// Level 02
	public const int Exam 		= 2;		// Level 03
	public const int About 		= 3;		// Level 04
	public const int Settings 	= 4;		// Level 05
	public const int SlideShow 	= 5;		// Level 06

	// Logo
	public const int Logo 		= 0;		// Level 00

	public static void SelectLevel( int level ) {
		// Loads by build index, replacing the current scene.
		UnityEngine.SceneManagement.SceneManager.LoadScene(level);
	}
}
