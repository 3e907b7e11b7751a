/*
 * Moves and zooms a tk2d camera so that it follows the heroes inside a rectangle set by two limit
 * objects. Update gives priority to the end-of-level zoom set up by StartEndOfLevelZoom.
 * Otherwise, while the game is not paused and at least one player lives, it follows one hero or
 * the midpoint of both. SetPlayerOneDead and SetPlayerTwoDead switch off two-player following,
 * after which only a single hero is tracked. Position and zoom each use SmoothDamp with velocity
 * fields that persist across frames.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {

	private GameObject HeroObject;
	private GameObject Hero2Object;
	
	private tk2dCamera CamScript;
	
	private GameObject CameraLimitUpRight;
	private GameObject CameraLimitDownLeft;
	
	private Vector3 OriginalPos;
	
	private bool FollowTwoPlayers;
	
	private bool PlayerOneDead = false;
	private bool PlayerTwoDead = false;
	
	private bool LevelEndingZoomActivated = false;
	private GameObject LevelEndZoomTarget;

    /// <summary>
    /// Clamp range for the zoom factor when both heroes are framed.
    /// </summary>
    private float MinZoomFactor = 0.7f;
    private float MaxZoomFactor = 1f;
    private float ZoomDampTime = 0.5f;
    /// <summary>
    /// Shared as SmoothDamp state by every zoom path, so switching modes carries the current zoom
    /// speed along.
    /// </summary>
    private float ZoomVelocity = 0.1f;
    private float ZoomFactorOnLevelStart = 0.85f;
	
	//These variables control for how long we want our lerp to take place.
	public float dampTime = 0.5f;
	/// <summary>
	/// Shared SmoothDamp state for position in every follow and zoom mode.
	/// </summary>
	private Vector3 velocity = Vector3.zero;
	
	/// <summary>
	/// Aims the camera 1.5 units above the target instead of at its pivot.
	/// </summary>
	private Vector3 CamFollowOffset = new Vector3(0f, 1.5f, 0f);
	
	private float LevelEndTargetZoomFactor = 1.5f;
	
	void Start ()
	{	
		SetStartVars();
	}
	
	void Update () 
	{	
		if(GameMaster.GM != null)
		{
			if(LevelEndingZoomActivated)
			{
				LevelEndingZoom();
			}
			else if(GameMaster.GM.GetGameSupposedToBePaused() == false)
			{
				// When both players are dead, the camera stops moving and keeps its last position.
				if(PlayerOneDead == false || PlayerTwoDead == false)
				{
					FollowHeroMovement();
				}
			}
		}
	}
	
	public void StartEndOfLevelZoom(GameObject characterToZoomToInTheEnd)
	{
		LevelEndingZoomActivated = true;
		LevelEndZoomTarget = characterToZoomToInTheEnd;
	}
	
	/// <summary>
	/// Two-player framing is turned off even when the value passed is false.
	/// </summary>
	public void SetPlayerTwoDead(bool playerTwoDead)
	{
		PlayerTwoDead = playerTwoDead;
		FollowTwoPlayers = false;
	}
	
	public void SetPlayerOneDead(bool playerOneDead)
	{
		PlayerOneDead = playerOneDead;
		FollowTwoPlayers = false;
	}
	
	void FollowHeroMovement()
	{
		// In a two-player game with player one dead, the camera follows Hero2. In every other
		// single-follow case it follows Hero.
		if(!FollowTwoPlayers && PlayerOneDead && GameMaster.GM.GetGameMode() != "1p")
		{
			// Works out how far the target (plus offset) lies from the world point at the viewport
			// centre, then shifts the camera by that amount in x and y only.
			Vector3 point = camera.WorldToViewportPoint(Hero2Object.transform.position + CamFollowOffset);
			Vector3 delta = Hero2Object.transform.position + CamFollowOffset - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
			Vector3 destination = transform.position + new Vector3(delta.x, delta.y, 0);
			
			// Each axis is clamped to the limit objects' coordinates, which keeps the camera's own
			// position inside the rectangle.
			if(destination.x > CameraLimitUpRight.transform.position.x)
			{
				destination.x = CameraLimitUpRight.transform.position.x;
			}
			else if(destination.x < CameraLimitDownLeft.transform.position.x)
			{
				destination.x = CameraLimitDownLeft.transform.position.x;
			}
			
			if(destination.y > CameraLimitUpRight.transform.position.y)
			{
				destination.y = CameraLimitUpRight.transform.position.y;
			}
			else if(destination.y < CameraLimitDownLeft.transform.position.y)
			{
				destination.y = CameraLimitDownLeft.transform.position.y;
			}
			
			transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
			
			// With a single hero, the zoom eases back toward 1.
			if(CamScript.ZoomFactor != 1f)
			{
				CamScript.ZoomFactor = Mathf.SmoothDamp(CamScript.ZoomFactor, 1f, ref ZoomVelocity, ZoomDampTime);
			}
		}
		else if(!FollowTwoPlayers)
		{
			// Same follow as the Hero2 branch, aimed at the first hero.
			Vector3 point = camera.WorldToViewportPoint(HeroObject.transform.position + CamFollowOffset);
			Vector3 delta = HeroObject.transform.position + CamFollowOffset - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
			Vector3 destination = transform.position + new Vector3(delta.x, delta.y, 0);
			
			if(destination.x > CameraLimitUpRight.transform.position.x)
			{
				destination.x = CameraLimitUpRight.transform.position.x;
			}
			else if(destination.x < CameraLimitDownLeft.transform.position.x)
			{
				destination.x = CameraLimitDownLeft.transform.position.x;
			}
			
			if(destination.y > CameraLimitUpRight.transform.position.y)
			{
				destination.y = CameraLimitUpRight.transform.position.y;
			}
			else if(destination.y < CameraLimitDownLeft.transform.position.y)
			{
				destination.y = CameraLimitDownLeft.transform.position.y;
			}
			
			transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
			
			if(CamScript.ZoomFactor != 1f)
			{
				CamScript.ZoomFactor = Mathf.SmoothDamp(CamScript.ZoomFactor, 1f, ref ZoomVelocity, ZoomDampTime);
			}
		}
		else
		{
			float DistanceBetweenHeroes = Vector3.Distance(HeroObject.transform.position, Hero2Object.transform.position);
			Vector3 DirHeroesToCurrentHero = Vector3.Normalize(Hero2Object.transform.position - HeroObject.transform.position);
			
			// This works out to the midpoint of the two heroes. For heroes at x 0 and x 8 it gives
			// x 4. If they coincide, the direction is zero and the result is Hero's position.
			Vector3 DestinationOfCamera = DistanceBetweenHeroes*DirHeroesToCurrentHero/2 + HeroObject.transform.position;
			
			Vector3 point = camera.WorldToViewportPoint(DestinationOfCamera + CamFollowOffset);
			Vector3 delta = DestinationOfCamera + CamFollowOffset - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
			// Unlike the single-target branches, the whole delta is added here, z included.
			Vector3 destination = transform.position + delta;
			
			if(destination.x > CameraLimitUpRight.transform.position.x)
			{
				destination.x = CameraLimitUpRight.transform.position.x;
			}
			else if(destination.x < CameraLimitDownLeft.transform.position.x)
			{
				destination.x = CameraLimitDownLeft.transform.position.x;
			}
			
			if(destination.y > CameraLimitUpRight.transform.position.y)
			{
				destination.y = CameraLimitUpRight.transform.position.y;
			}
			else if(destination.y < CameraLimitDownLeft.transform.position.y)
			{
				destination.y = CameraLimitDownLeft.transform.position.y;
			}
			
			transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
			
			// Zoom is inversely proportional to the gap between the heroes. A distance of 8 gives
			// 1.25, clamped to 1. A distance of 12.5 gives 0.8. A distance of 20 gives 0.5,
			// clamped to 0.7. A distance of 0 gives infinity, clamped to 1.
			float TargetZoomFactor = (10f/DistanceBetweenHeroes);
				
			float ZoomLimited;
				
			if(TargetZoomFactor > MaxZoomFactor)
			{
				ZoomLimited = MaxZoomFactor;
			}
			else if(TargetZoomFactor < MinZoomFactor)
			{
				ZoomLimited = MinZoomFactor;
			}
			else
			{
				ZoomLimited = TargetZoomFactor;
			}
				
			CamScript.ZoomFactor = Mathf.SmoothDamp(CamScript.ZoomFactor,
							ZoomLimited,
							ref ZoomVelocity,
							ZoomDampTime);
		}
	}
	
	void LevelEndingZoom()
	{
		// While the target has no renderer or is off screen, the end zoom leaves the camera where
		// it is.
		if(LevelEndZoomTarget.renderer && LevelEndZoomTarget.renderer.isVisible)
		{
			Vector3 point = camera.WorldToViewportPoint(LevelEndZoomTarget.transform.position + CamFollowOffset);
			Vector3 delta = LevelEndZoomTarget.transform.position + CamFollowOffset - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
			Vector3 destination = transform.position + new Vector3(delta.x, delta.y, 0);
			
			if(destination.x > CameraLimitUpRight.transform.position.x)
			{
				destination.x = CameraLimitUpRight.transform.position.x;
			}
			else if(destination.x < CameraLimitDownLeft.transform.position.x)
			{
				destination.x = CameraLimitDownLeft.transform.position.x;
			}
			
			// The y test fires one unit inside each limit but snaps to the limit itself. For
			// example, with a top limit of 10, a destination of 9.5 becomes 10.
			if(destination.y > CameraLimitUpRight.transform.position.y-1)
			{
				destination.y = CameraLimitUpRight.transform.position.y;
			}
			else if(destination.y < CameraLimitDownLeft.transform.position.y+1)
			{
				destination.y = CameraLimitDownLeft.transform.position.y;
			}
			
			transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
			
			// Eases toward a close-up zoom of 1.5.
			if(CamScript.ZoomFactor != LevelEndTargetZoomFactor)
			{
				CamScript.ZoomFactor = Mathf.SmoothDamp(CamScript.ZoomFactor, LevelEndTargetZoomFactor, ref ZoomVelocity, ZoomDampTime);
			}
		}
	}
	
	void SetStartVars()
	{
		CamScript = GetComponent<tk2dCamera>();
		CamScript.forceResolutionInEditor = false;
		
		// Needs objects tagged Player and Player2. Hero2Object is read only outside "1p" mode.
		HeroObject = GameObject.FindWithTag("Player");
		Hero2Object = GameObject.FindWithTag("Player2");
		CameraLimitUpRight = GameObject.Find("CameraLimitUpRight");
		CameraLimitDownLeft = GameObject.Find("CameraLimitDownLeft");
		
		OriginalPos = transform.position;
		
		// "1p" follows a single hero. Every other mode starts by framing both heroes.
		if(GameMaster.GM.GetGameMode() == "1p")
		{
			FollowTwoPlayers = false;
		}
		else
		{
			FollowTwoPlayers = true;
		}
		
		GameMaster.GM.SetCamMovementScript(this);
		
		// The level opens slightly zoomed out at 0.85, then the follow logic eases the zoom toward
		// its target.
		CamScript.ZoomFactor = ZoomFactorOnLevelStart;
	}
}
