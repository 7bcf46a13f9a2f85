/*
 * Attaches a DefaultPlatform to this GameObject at Start and, in preview builds, draws a label on
 * screen.
 */
using UnityEngine;

using GameSparks.Core;
using GameSparks.Platforms;

public class GameSparksUnity : MonoBehaviour {
	public GameSparksSettings settings;

	private void Start () {
		gameObject.AddComponent<DefaultPlatform>();
	}

	private void OnGUI () {

		if (GameSparksSettings.PreviewBuild) {
			GUILayout.BeginArea(new Rect(0,0,Screen.width, Screen.height));
			GUILayout.BeginVertical();
			// FlexibleSpace takes the free height of the full-screen area, which pushes the label
			// row to the bottom.
			GUILayout.FlexibleSpace();

			GUILayout.BeginHorizontal();
			GUILayout.Space (10);
			GUILayout.Label("GameSparks Preview mode", GUILayout.Width(200), GUILayout.Height(25) );

			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
	}
}
