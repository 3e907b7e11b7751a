using UnityEngine;

/// <summary>
/// Drives both heroes' weapon swings and on-screen buttons from touch on Android and from the
/// keyboard elsewhere. In one-button mode each release reverses the swing. In two-button mode the
/// button pressed picks the swing direction.
/// </summary>
public class TouchControl : MonoBehaviour {
	
	public PlayerButton Player1Button;
	public PlayerButton Player2Button;
	
	public PlayerButton Player1ButtonLeft;
	public PlayerButton Player1ButtonRight;
	
	public PlayerButton Player1ButtonLeftHalf;
	public PlayerButton Player1ButtonRightHalf;
	
	public PlayerButton Player2ButtonLeft;
	public PlayerButton Player2ButtonRight;
	
	Vector3 PlayerButtonOriginalSize;
	
	GameObject HeroObject;
	Hero HeroScript;
	GameObject Hero2Object;
	Hero Hero2Script;
	
	bool FirstHeroMovement = true;
	
	bool UsingTwoPlayerControls = false;
	
	GameObject InGameMenuObject;
	InGameMenu InGameMenuScript;
	
	int ScreenShotNumber = 0;
	
	bool RecordingFrames = false;
	int RecordedFrames = 0;
	
	bool P1LeftButtonPressed = false;
	bool P2LeftButtonPressed = false;
	
	bool P1RightButtonPressed = false;
	bool P2RightButtonPressed = false;
	
	int P1LeftButtonTouches = 0;
	int P2LeftButtonTouches = 0;
	
	int P1RightButtonTouches = 0;
	int P2RightButtonTouches = 0;
	
	public Camera UICam;
	
	private RaycastHit hit;
	Ray ray;
	
	void Start () {
		
		// Multi-touch must be on so both players, or both buttons of one player, can be held at
		// once.
		Input.multiTouchEnabled = true;
		
		// This needs GameMaster.GM and objects tagged "Player" and "Player2" plus one named
		// "InGameMenu", or the lookups below throw.
		SetStartVars();
		
		// The heroes must not collide with their own weapons
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("HeroWeapon"));
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2"), LayerMask.NameToLayer("Hero2Weapon"));
		
	}
	
	void Update () {
		
		// No input is read until GameMaster.GM exists.
		if(GameMaster.GM){
			if(Application.platform == RuntimePlatform.Android){
				if(!GameMaster.GM.GetUsingTwoButtonControls()){
					TouchHandler();
				}else{
					TouchHandlerTwoBttonControls();
				}
			}else{
				KeyboardTesting();
			}
		}
		
		if(RecordingFrames){
			// Anything % 1 is 0, so while recording a screenshot is saved every frame.
			if(RecordedFrames % 1 == 0) {
				Application.CaptureScreenshot("ck_screenshot" + ScreenShotNumber + ".png");
				ScreenShotNumber++;
			}
			RecordedFrames++;
		}
		
	}
	
	void SetStartVars () {
		
		HeroObject = GameObject.FindWithTag("Player");
		HeroScript = HeroObject.GetComponent<Hero>();
		
		Hero2Object = GameObject.FindWithTag("Player2");
		Hero2Script = Hero2Object.GetComponent<Hero>();
		
		// Every button's pressed and released scale is based on Player1Button's starting scale.
		PlayerButtonOriginalSize = Player1Button.transform.localScale;
		
		
		// Check if it's one player or two player mode
		if(GameMaster.GM.GetGameMode() == "1p" || (GameMaster.GM.GetGameMode() == "vs" && PlayerPrefsX.GetBool("Vs1p"))){
			
			
			// Check if we are using one hand controls
			if(PlayerPrefsX.GetBool("OneHandControlsOn")){
				
				// From here on the Half buttons are the ones animated for player one's left and
				// right presses.
				Player1ButtonLeft = Player1ButtonLeftHalf;
				Player1ButtonRight = Player1ButtonRightHalf;
				
			}
			
			UsingTwoPlayerControls = false;
			
		}else{
			
			UsingTwoPlayerControls = true;
			
			// With two players on screen, player one always uses the Half buttons.
			Player1ButtonLeft = Player1ButtonLeftHalf;
			Player1ButtonRight = Player1ButtonRightHalf;
			
		}
		
		
		InGameMenuObject = GameObject.Find("InGameMenu");
		InGameMenuScript = InGameMenuObject.GetComponent<InGameMenu>();
		
	}
	
	/// <summary>
	/// The touched flags are rebuilt from nothing each frame, so a button counts as held only while
	/// a touch is on it this frame. Screen y starts at the bottom, so only the lower two thirds
	/// count. On a 1920 pixel high screen only touches below y 1280 count.
	/// </summary>
	void TouchHandlerTwoBttonControls () {
		
		// Start the damn vars that might not be true over the next loop
		bool P1LeftButtonTouchedThisFrame = false;
		bool P1RightButtonTouchedThisFrame = false;
		bool P2LeftButtonTouchedThisFrame = false;
		bool P2RightButtonTouchedThisFrame = false;
		
		
		foreach (Touch touch in Input.touches) {
			
			// Ended and Canceled touches set no flag, so lifting a finger releases its button in
			// the same frame.
			if(touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
					// Construct a ray from the current touch coordinates
	            	Ray ray = UICam.ScreenPointToRay(touch.position);
					
					// Check if one hand controls is enabled
					// Also check if this is in 1p or 2p vs mode
					if(GameMaster.GM.GetGameMode() == "1p" || (GameMaster.GM.GetGameMode() == "vs" && PlayerPrefsX.GetBool("Vs1p"))){
						
						// If one hand controls are active use the different button setup
						if(PlayerPrefsX.GetBool("OneHandControlsOn")){
							
							// In this case we need to split the left and right buttons of player one to be able to have separated controls on each side of the screen.
							// We need to check if the screen is in left or right control mode
							if(touch.position.y < (Screen.height / 1.5)){
								
								
								// In one-hand mode only touches on the chosen half of the screen
								// count. A touch exactly at Screen.width / 2 (integer division)
								// matches neither branch. Left and right are then split by the
								// world x of Player1ButtonLeftHalf.
								if(touch.position.x < Screen.width / 2 && PlayerPrefsX.GetBool("OneHandControlsOnLeft")){
									// Check if the touch was on the control area
									if(ray.origin.x < Player1ButtonLeftHalf.transform.position.x){
									
										P1LeftButtonTouchedThisFrame = true;
										
									}else{
										
										P1RightButtonTouchedThisFrame = true;
										
									}
								}else if(touch.position.x > Screen.width / 2 && !PlayerPrefsX.GetBool("OneHandControlsOnLeft")){
									if(ray.origin.x < Player1ButtonLeftHalf.transform.position.x){
									
										P1LeftButtonTouchedThisFrame = true;
										
									}else{
										
										P1RightButtonTouchedThisFrame = true;
										
									}
								}
								
							}
							
						}else{
							
							if(touch.position.y < (Screen.height / 1.5)){
								if(touch.position.x < Screen.width / 2){
									
									P1LeftButtonTouchedThisFrame = true;
									
								}else{
									
									P1RightButtonTouchedThisFrame = true;
									
								}
							}
						
						}
						
					}else{
						
						if(touch.position.y < (Screen.height / 1.5)){
							// We first check what side of the screen the touch is if they where in left or right seperated or even in one hand controls modes
							if(touch.position.x < Screen.width / 2){
								
								// This has to be checked with the new button vars as it includes the one hand controls
								if(ray.origin.x < Player1ButtonLeftHalf.transform.position.x){
									
									P1LeftButtonTouchedThisFrame = true;
									
								}else{
									
									P1RightButtonTouchedThisFrame = true;
									
								}
								
							}else{
								
								// Player two's left and right are split by the world x of
								// Player2ButtonLeft.
								if(ray.origin.x < Player2ButtonLeft.transform.position.x){
									
									P2LeftButtonTouchedThisFrame = true;
									
								}else{
									
									P2RightButtonTouchedThisFrame = true;
									
								}
								
							}
						}
					}
				
			}
		}
		
		// Now we chek what we need to start or stop
		
		// P1 Left button
		if(P1LeftButtonTouchedThisFrame && !P1LeftButtonPressed || (P1LeftButtonTouchedThisFrame && !P1RightButtonPressed && P1LeftButtonPressed)){
			
			P1LeftButtonPress();
			
		}else if(!P1LeftButtonTouchedThisFrame && P1LeftButtonPressed){
			
			P1LeftButtonUp();
			
		}
		
		// P1 Right button
		
		if(P1RightButtonTouchedThisFrame && !P1RightButtonPressed || (P1RightButtonTouchedThisFrame && !P1LeftButtonPressed && P1RightButtonPressed)){
			
			P1RightButtonPress();
			
		}else if(!P1RightButtonTouchedThisFrame && P1RightButtonPressed){
			
			P1RightButtonUp();
			
		}
		
		
		// P2 Left button
		if(P2LeftButtonTouchedThisFrame && !P2LeftButtonPressed || (P2LeftButtonTouchedThisFrame && !P2RightButtonPressed && P2LeftButtonPressed)){
			
			P2LeftButtonPress();
			
		}else if(!P2LeftButtonTouchedThisFrame && P2LeftButtonPressed){
			
			P2LeftButtonUp();
			
		}
		
		// P2 Right button
		
		if(P2RightButtonTouchedThisFrame && !P2RightButtonPressed || (P2RightButtonTouchedThisFrame && !P2LeftButtonPressed && P2RightButtonPressed)){
			
			P2RightButtonPress();
			
		}else if(!P2RightButtonTouchedThisFrame && P2RightButtonPressed){
			
			P2RightButtonUp();
			
		}
		
		
	}
	
	/// <summary>
	/// One-button mode. A touch beginning starts the swing. Its end reverses the swing direction,
	/// flips the sprite and stops. With one player any touch anywhere counts. With two players the
	/// screen is split at half of this object's camera pixel width, and a touch exactly on the
	/// middle is ignored.
	/// </summary>
	void TouchHandler () {
		
		foreach (Touch touch in Input.touches) {
			
			if(!InGameMenuScript.GetInGameMenuActive()){
				if(!GameMaster.GM.GetGameSupposedToBePaused()){
					
					if(!UsingTwoPlayerControls){
						
						if(!HeroScript.GetIsDead()){
							if(touch.phase == TouchPhase.Began && !GameMaster.GM.GetGameSupposedToBePaused()) {
								
								HeroScript.GetWeaponWieldedByHeroScript().StartSwinging(); 
								
								Player1Button.StartRotating();
								Player1Button.PressedFXOn();
								
								
							}
							
							if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
								HeroScript.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
								
								HeroScript.SwitchSpriteDirection();
								
								HeroScript.GetWeaponWieldedByHeroScript().StopSwinging();
								
								Player1Button.StopRotating();
								Player1Button.PressedFXOff();
								Player1Button.SwitchRotationDirection();
							}
						}
							
					}else{
						
						if(touch.position.x < camera.pixelWidth/2 && !HeroScript.GetIsDead()) {
							
							
							
							if(touch.phase == TouchPhase.Began && !GameMaster.GM.GetGameSupposedToBePaused()) {
								
								HeroScript.GetWeaponWieldedByHeroScript().StartSwinging(); 
								
								Player1Button.StartRotating();
								Player1Button.PressedFXOn();
								
								
							}
							
							if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
								HeroScript.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
								
								HeroScript.SwitchSpriteDirection();
								
								HeroScript.GetWeaponWieldedByHeroScript().StopSwinging();
								
								Player1Button.StopRotating();
								Player1Button.PressedFXOff();
								Player1Button.SwitchRotationDirection();
							}
						}
						
						if(touch.position.x > camera.pixelWidth/2 && !Hero2Script.GetIsDead()) {
							
							
							
							if(touch.phase == TouchPhase.Began && !GameMaster.GM.GetGameSupposedToBePaused()) {
								
								Hero2Script.GetWeaponWieldedByHeroScript().StartSwinging(); 
								
								Player2Button.StartRotating();
								Player2Button.PressedFXOn();
								
								
							}
							
							if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
								Hero2Script.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
								
								Hero2Script.SwitchSpriteDirection();
								
								Hero2Script.GetWeaponWieldedByHeroScript().StopSwinging();
								
								Player2Button.StopRotating();
								Player2Button.PressedFXOff();
								Player2Button.SwitchRotationDirection();
							}
						}
						
					}
					
				}else{
					// While paused, swinging weapons are stopped. This is only reached while at
					// least one touch exists, because it sits inside the touch loop.
					if(HeroScript.GetWeaponWieldedByHeroScript().GetIsSwinging()){
						HeroScript.GetWeaponWieldedByHeroScript().StopSwinging();
					}
					
					if(Hero2Script.GetWeaponWieldedByHeroScript().GetIsSwinging()){
						Hero2Script.GetWeaponWieldedByHeroScript().StopSwinging();
					}
				}
				
			}
		}
		
	}
	
	/// <summary>
	/// Left swinging needs a multiplier of zero or above and right needs zero or below. While
	/// paused nothing changes and the pressed flag stays false, so the touch handler tries the
	/// press again next frame.
	/// </summary>
	public void P1LeftButtonPress () {
		if(!GameMaster.GM.GetGameSupposedToBePaused()){
			
			// Make sure the weapon is swinging the right way, if not change it
			if(HeroScript.GetWeaponWieldedByHeroScript().GetAngVelDirectionMultiplier() < 0){
				HeroScript.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
				
				HeroScript.SwitchSpriteDirection();
						
			}
			
			HeroScript.GetWeaponWieldedByHeroScript().StartSwinging();
			
			Player1ButtonLeft.StartRotating();
			Player1ButtonLeft.PressedFXOn();
			
			// Make Button look like its pressed
			Player1ButtonLeft.transform.localScale = PlayerButtonOriginalSize * 0.95f;
			
			P1LeftButtonPressed = true;
		}
	}
	
	public void P1RightButtonPress () {
		if(!GameMaster.GM.GetGameSupposedToBePaused()){
			
			// Make sure the weapon is swinging the right way, if not change it
			if(HeroScript.GetWeaponWieldedByHeroScript().GetAngVelDirectionMultiplier() > 0){
				HeroScript.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
				
				HeroScript.SwitchSpriteDirection();
						
			}
			
			HeroScript.GetWeaponWieldedByHeroScript().StartSwinging();
			
			Player1ButtonRight.StartRotating();
			Player1ButtonRight.PressedFXOn();
			
			// Make Button look like its pressed
			Player1ButtonRight.transform.localScale = PlayerButtonOriginalSize * 0.95f;
			
			P1RightButtonPressed = true;
		}
	}
	
	/// <summary>
	/// While paused nothing changes and the flag stays true, so the touch handler tries the release
	/// again each frame until it goes through.
	/// </summary>
	public void P1LeftButtonUp () {
		if(!GameMaster.GM.GetGameSupposedToBePaused()){
			
			// Only stop swinging, if the right button isn't pressed at the same time
			if(P1RightButtonPressed == false){
				// The weapon keeps swinging if the other button of the same player is still held.
				HeroScript.GetWeaponWieldedByHeroScript().StopSwinging();
			}
			
			
			// Make Button look normal
			Player1ButtonLeft.transform.localScale = PlayerButtonOriginalSize;
			
			Player1ButtonLeft.StopRotating();
			Player1ButtonLeft.PressedFXOff();
			
			P1LeftButtonPressed = false;
		}
	}
	
	public void P1RightButtonUp () {
		if(!GameMaster.GM.GetGameSupposedToBePaused()){
			
			// Only stop swinging, if the left button isn't pressed at the same time
			if(P1LeftButtonPressed == false){
				HeroScript.GetWeaponWieldedByHeroScript().StopSwinging();
			}
			
			
			// Make Button look normal
			Player1ButtonRight.transform.localScale = PlayerButtonOriginalSize;
			
			Player1ButtonRight.StopRotating();
			Player1ButtonRight.PressedFXOff();
			
			P1RightButtonPressed = false;
		}
	}
	
	public void P2LeftButtonPress () {
		if(!GameMaster.GM.GetGameSupposedToBePaused()){
			
			// Make sure the weapon is swinging the right way, if not change it
			if(Hero2Script.GetWeaponWieldedByHeroScript().GetAngVelDirectionMultiplier() < 0){
				Hero2Script.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
				
				Hero2Script.SwitchSpriteDirection();
						
			}
			
			Hero2Script.GetWeaponWieldedByHeroScript().StartSwinging();
			
			Player2ButtonLeft.StartRotating();
			Player2ButtonLeft.PressedFXOn();
			
			// Make Button look like its pressed
			Player2ButtonLeft.transform.localScale = PlayerButtonOriginalSize * 0.95f;
			
			P2LeftButtonPressed = true;
		}
	}
	
	public void P2RightButtonPress () {
		if(!GameMaster.GM.GetGameSupposedToBePaused()){
			
			// Make sure the weapon is swinging the right way, if not change it
			if(Hero2Script.GetWeaponWieldedByHeroScript().GetAngVelDirectionMultiplier() > 0){
				Hero2Script.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
				
				Hero2Script.SwitchSpriteDirection();
						
			}
			
			Hero2Script.GetWeaponWieldedByHeroScript().StartSwinging();
			
			Player2ButtonRight.StartRotating();
			Player2ButtonRight.PressedFXOn();
			
			// Make Button look like its pressed
			Player2ButtonRight.transform.localScale = PlayerButtonOriginalSize * 0.95f;
			
			P2RightButtonPressed = true;
		}
	}
	
	public void P2LeftButtonUp () {
		if(!GameMaster.GM.GetGameSupposedToBePaused()){
			
			// Only stop swinging, if the right button isn't pressed at the same time
			if(P2RightButtonPressed == false){
				Hero2Script.GetWeaponWieldedByHeroScript().StopSwinging();
			}
			
			
			// Make Button look normal
			Player2ButtonLeft.transform.localScale = PlayerButtonOriginalSize;
			
			Player2ButtonLeft.StopRotating();
			Player2ButtonLeft.PressedFXOff();
			
			P2LeftButtonPressed = false;
		}
	}
	
	public void P2RightButtonUp () {
		if(!GameMaster.GM.GetGameSupposedToBePaused()){
			
			// Only stop swinging, if the left button isn't pressed at the same time
			if(P2LeftButtonPressed == false){
				Hero2Script.GetWeaponWieldedByHeroScript().StopSwinging();
			}
			
			
			// Make Button look normal
			Player2ButtonRight.transform.localScale = PlayerButtonOriginalSize;
			
			Player2ButtonRight.StopRotating();
			Player2ButtonRight.PressedFXOff();
			
			P2RightButtonPressed = false;
		}
	}
	
	/// <summary>
	/// Desktop controls. A and D are player one's buttons and the arrow keys are player two's in
	/// two-button mode. Z and Up are the single buttons otherwise. R, P, G and Q work in every
	/// mode.
	/// </summary>
	void KeyboardTesting () {
		
		if(GameMaster.GM.GetUsingTwoButtonControls()){
			// P1 Left button
			if(Input.GetKeyDown(KeyCode.A) && !HeroScript.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused()) {
				
				// Make sure the weapon is swinging the right way, if not change it
				if(HeroScript.GetWeaponWieldedByHeroScript().GetAngVelDirectionMultiplier() < 0){
					HeroScript.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
					
					HeroScript.SwitchSpriteDirection();
							
				}
				
				HeroScript.GetWeaponWieldedByHeroScript().StartSwinging();
				
				Player1ButtonLeft.StartRotating();
				Player1ButtonLeft.PressedFXOn();
				
				// Make Button look like its pressed
				Player1ButtonLeft.transform.localScale = PlayerButtonOriginalSize * 0.95f;
				
				P1LeftButtonPressed = true;
				
			}
			
			// P1 Right button
			if(Input.GetKeyDown(KeyCode.D) && !HeroScript.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused()) {
				
				// Make sure the weapon is swinging the right way, if not change it
				if(HeroScript.GetWeaponWieldedByHeroScript().GetAngVelDirectionMultiplier() > 0){
					HeroScript.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
					
					HeroScript.SwitchSpriteDirection();
							
				}
				
				HeroScript.GetWeaponWieldedByHeroScript().StartSwinging();
				
				Player1ButtonRight.StartRotating();
				Player1ButtonRight.PressedFXOn();
				
				// Make Button look like its pressed
				Player1ButtonRight.transform.localScale = PlayerButtonOriginalSize * 0.95f;
				
				P1RightButtonPressed = true;
				
			}
			
			// Key releases are not handled while the hero is dead or the game is paused.
			if(Input.GetKeyUp(KeyCode.A) && !HeroScript.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused()) {
				
				// Only stop swinging, if the right button isn't pressed at the same time
				if(P1RightButtonPressed == false){
					HeroScript.GetWeaponWieldedByHeroScript().StopSwinging();
				}
				
				
				// Make Button look normal
				Player1ButtonLeft.transform.localScale = PlayerButtonOriginalSize;
				
				Player1ButtonLeft.StopRotating();
				Player1ButtonLeft.PressedFXOff();
				
				P1LeftButtonPressed = false;
				
			}
			
			if(Input.GetKeyUp(KeyCode.D) && !HeroScript.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused()) {
				
				// Only stop swinging, if the left button isn't pressed at the same time
				if(P1LeftButtonPressed == false){
					HeroScript.GetWeaponWieldedByHeroScript().StopSwinging();
				}
				
				
				// Make Button look normal
				Player1ButtonRight.transform.localScale = PlayerButtonOriginalSize;
				
				Player1ButtonRight.StopRotating();
				Player1ButtonRight.PressedFXOff();
				
				P1RightButtonPressed = false;
				
			}
			
			// Player two's keys work only when two players share the screen.
			if(UsingTwoPlayerControls) {
				//Player 2 through Key
				// P2 Left button
				if(Input.GetKeyDown(KeyCode.LeftArrow) && !Hero2Script.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused()) {
					
					if(Hero2Script.GetWeaponWieldedByHeroScript().GetAngVelDirectionMultiplier() < 0){
						Hero2Script.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
						
						Hero2Script.SwitchSpriteDirection();
							
					}
					
					Hero2Script.GetWeaponWieldedByHeroScript().StartSwinging();
					
					Player2ButtonLeft.StartRotating();
					Player2ButtonLeft.PressedFXOn();
					
					// Make Button look like its pressed
					Player2ButtonLeft.transform.localScale = PlayerButtonOriginalSize * 0.95f;
					
					P2LeftButtonPressed = true;
				}
				 
				// P2 Right button
				if(Input.GetKeyDown(KeyCode.RightArrow) && !Hero2Script.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused()) {
					
					if(Hero2Script.GetWeaponWieldedByHeroScript().GetAngVelDirectionMultiplier() > 0){
						Hero2Script.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
						
						Hero2Script.SwitchSpriteDirection();
							
					}
					
					Hero2Script.GetWeaponWieldedByHeroScript().StartSwinging();
					
					Player2ButtonRight.StartRotating();
					Player2ButtonRight.PressedFXOn();
					
					// Make Button look like its pressed
					Player2ButtonRight.transform.localScale = PlayerButtonOriginalSize * 0.95f;
					
					P2RightButtonPressed = true;
				}
				
				if(Input.GetKeyUp(KeyCode.LeftArrow) && !Hero2Script.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused()) {
					
					// Only stop swinging, if the right button isn't pressed at the same time
					if(P2RightButtonPressed == false){
						Hero2Script.GetWeaponWieldedByHeroScript().StopSwinging();
					}
					
					
					// Make Button look normal
					Player2ButtonLeft.transform.localScale = PlayerButtonOriginalSize;
					
					Player2ButtonLeft.StopRotating();
					Player2ButtonLeft.PressedFXOff();
					
					P2LeftButtonPressed = false;
				}
				
				if(Input.GetKeyUp(KeyCode.RightArrow) && !Hero2Script.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused()) {
					
					// Only stop swinging, if the left button isn't pressed at the same time
					if(P2LeftButtonPressed == false){
						Hero2Script.GetWeaponWieldedByHeroScript().StopSwinging();
					}
					
					
					// Make Button look normal
					Player2ButtonRight.transform.localScale = PlayerButtonOriginalSize;
					
					Player2ButtonRight.StopRotating();
					Player2ButtonRight.PressedFXOff();
					
					P2RightButtonPressed = false;
				}
			}
		}else{
			if(!GameMaster.GM.GetGameSupposedToBePaused()){
				if(Input.GetKeyDown(KeyCode.Z) && !HeroScript.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused()) {
					HeroScript.GetWeaponWieldedByHeroScript().StartSwinging(); 
					
					Player1Button.StartRotating();
					Player1Button.PressedFXOn();
					
					// Make Player1Button look like its pressed
					Player1Button.transform.localScale = PlayerButtonOriginalSize * 0.95f;
				}
			
			 
			
				// Unlike the press, this release is not checked against pause.
				if(Input.GetKeyUp(KeyCode.Z)  && !HeroScript.GetIsDead()) {
					HeroScript.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
					
					HeroScript.SwitchSpriteDirection();
					
					HeroScript.GetWeaponWieldedByHeroScript().StopSwinging();
					
					Player1Button.StopRotating();
					Player1Button.PressedFXOff();
					Player1Button.SwitchRotationDirection();
					
					// Make Player1Button look normal
					Player1Button.transform.localScale = PlayerButtonOriginalSize;
				}
				
				
				// Player two's single button works only in "vs" or "2p" mode.
				if(GameMaster.GM.GetGameMode() == "vs" || GameMaster.GM.GetGameMode() == "2p") {
					//Player 2 through Key
					if(Input.GetKeyDown(KeyCode.UpArrow) && !Hero2Script.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused()) {
						
						Hero2Script.GetWeaponWieldedByHeroScript().StartSwinging();
						
						Player2Button.StartRotating();
						Player2Button.PressedFXOn();
						
						// Make Player2Button look like its pressed
						Player2Button.transform.localScale = PlayerButtonOriginalSize * 0.95f;
						
					}
					 
					if(Input.GetKeyUp(KeyCode.UpArrow)  && !Hero2Script.GetIsDead()) {
						Hero2Script.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
						
						Hero2Script.SwitchSpriteDirection();
						
						Hero2Script.GetWeaponWieldedByHeroScript().StopSwinging();
						
						Player2Button.StopRotating();
						Player2Button.PressedFXOff();
						Player2Button.SwitchRotationDirection();
						
						// Make Player2Button look normal
						Player2Button.transform.localScale = PlayerButtonOriginalSize;
					}
				}
			}
		}
		if(Input.GetKeyDown(KeyCode.R)) {
			// Reloads the scene currently running.
			Application.LoadLevel(Application.loadedLevelName);
		}
		if(Input.GetKeyDown(KeyCode.P)) {
			InGameMenuScript.OpenOrCloseInGameMenu();
		}
		if(Input.GetKeyDown(KeyCode.G)) {
			
			RecordingFrames = !RecordingFrames;
		}
		if(Input.GetKeyDown(KeyCode.Q)) {
			// Shares its counter with frame recording, so file names keep counting up across both.
			Application.CaptureScreenshot("ck_screenshot" + ScreenShotNumber + ".png");
			ScreenShotNumber++;
		}
		
	}

}
