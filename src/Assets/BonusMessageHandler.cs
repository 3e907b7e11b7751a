/*
 * Shows short floating bonus messages, drawn from a fixed pool of text meshes used in turn.
 * SendNewMessage starts a coroutine on the next mesh and then moves the index on. The coroutine
 * places the text above the given position with a small random tilt. It then moves it up and
 * enlarges it for 0.6 seconds before hiding it again.
 */
using UnityEngine;
using System.Collections;

public class BonusMessageHandler : MonoBehaviour 
{
	public static BonusMessageHandler BMH;

	/// <summary>
	/// Must hold at least one mesh, because Awake reads index 0.
	/// </summary>
	public tk2dTextMesh[] BonusTextMeshes;
	
	private int NextTextMeshIndex;

	private float SecondsBeforeDisappear = 0.6f;

	private Vector3 OriginalScale;

	private Vector3 TextMoveSpeed = new Vector3(0.0f, 3.0f, 0.0f);
	private Vector3 TextScaleSpeed = new Vector3(0.3f, 0.3f, 0.0f);

	void Awake ()
	{
		if(BMH != null){
			Destroy(this); // do not have more than one instance
		}
		else{
			BMH = this; // this script will be the ref
		}

		int Index = 0;
		for(Index = 0; Index < BonusTextMeshes.Length; Index++)
		{
			BonusTextMeshes[Index].gameObject.SetActive(false);
		}

		// Each display restores this scale, so growth from one message never carries into the
		// next.
		OriginalScale = BonusTextMeshes[0].transform.localScale; // will always be the same at index 0
	}

	IEnumerator DisplayTextMesh(string msg, int thisTextMeshIndex, Vector3 position) 
	{
		float StartTime = Time.time;
		
		BonusTextMeshes[thisTextMeshIndex].gameObject.SetActive(true);
		BonusTextMeshes[thisTextMeshIndex].transform.localScale = OriginalScale;
		BonusTextMeshes[thisTextMeshIndex].transform.rotation = Quaternion.identity; // top of head to sky, then tilt however
		BonusTextMeshes[thisTextMeshIndex].transform.Rotate( new Vector3(0.0f, Random.Range(-10.0f, 10.0f), Random.Range(-20.0f, 20.0f)) );

		BonusTextMeshes[thisTextMeshIndex].transform.position = position + new Vector3(0.0f, 0.2f, 0.0f); // spawn over head and ontop of it

		BonusTextMeshes[thisTextMeshIndex].text = msg;
		
		while (Time.time < StartTime + SecondsBeforeDisappear) 
		{
			BonusTextMeshes[thisTextMeshIndex].transform.position += TextMoveSpeed * Time.deltaTime; // Up
			BonusTextMeshes[thisTextMeshIndex].transform.localScale += TextScaleSpeed * Time.deltaTime; // Up
			yield return null;
		}

		BonusTextMeshes[thisTextMeshIndex].gameObject.SetActive(false);
	}

	public void SendNewMessage(string msg, Vector3 position)
	{
		// The pool is reused whether or not a mesh is free: with 3 meshes, a 4th message sent
		// within 0.6 seconds takes mesh 0 while its first message is still showing.
		StartCoroutine (DisplayTextMesh (msg, NextTextMeshIndex, position));
		
		SetNextTextMeshIndex ();
	}

	private void SetNextTextMeshIndex()
	{
		// With 3 meshes the index goes 0, 1, 2, 0.
		if(NextTextMeshIndex >= BonusTextMeshes.Length - 1)
		{
			NextTextMeshIndex = 0;
		}
		else
		{
			NextTextMeshIndex += 1;
		}
	}
}
