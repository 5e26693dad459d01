// Stand-in for 2D Toolkit's text mesh: a script that holds its text; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text;
}
