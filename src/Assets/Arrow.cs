using UnityEngine;

public class Arrow : MonoBehaviour
{
	LevelObjectLauncher LauncherParent;
	private int IndexInArray;

	// Use this for initialization
	void Start ()
	{
		// Must be a child of a LevelObjectLauncher object. The parent is resolved only once.
		LauncherParent = transform.parent.GetComponent<LevelObjectLauncher>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		CheckForFall ();
	}

	// Fall Physics

	void CheckForFall()
	{
		// Below y = -10 the arrow counts as fallen and is handed back to the launcher.
		if(transform.position.y <= -10f)
		{
			LauncherParent.DeactivateProjectile(gameObject, IndexInArray);
		}
	}

	// Used by Parent, LevelObjectLauncher, to make this script able to knock itself off the parent list if falled

	public void SetIndexInArray(int Index)
	{
		// Set by the launcher before use. It is passed back when the arrow is deactivated.
		IndexInArray = Index;
	}

	// Can be referenced from ArrowHead script if it hits target

	public void DestroyArrow()
	{
		LauncherParent.DeactivateProjectile(gameObject, IndexInArray);
	}
}
