// Stand-in for the 2D Toolkit plug-in (tk2d): sprites, text meshes, the tk2d camera and the UI items
// the game's scripts touch. They hold their values; a sprite or text mesh brings its Renderer.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public string spriteName = "";

	internal override void OnAdded() { if (GetComponent<Renderer>() == null) gameObject.AddComponent<Renderer>(); }

	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	internal override void OnAdded() { if (GetComponent<Renderer>() == null) gameObject.AddComponent<Renderer>(); }

	public void Commit() { }
}

public class tk2dCamera : MonoBehaviour
{
	public float ZoomFactor = 1f;
	public bool forceResolutionInEditor;
}

public class tk2dUISoundItem : MonoBehaviour { }

public class tk2dUIScrollbar : MonoBehaviour
{
	public float Value;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	// Frames of the playing clip and their rate.
	public int FrameCount = 4;
	public float FramesPerSecond = 15f;
	float clipTime;

	public int CurrentFrame { get { return (int)(clipTime * FramesPerSecond) % FrameCount; } }

	void Update() { clipTime += Time.deltaTime; }
}
