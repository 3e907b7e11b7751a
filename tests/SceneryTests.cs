/*
 * Runs whole levels frame by frame through the Play helper and checks the scenery around the
 * knights rather than the fight. The first test moves the hero far to the right and reads where
 * the camera, its foreground copy and the horizon settle, then kills the hero to see the
 * end-of-mission zoom. The second compares the sky sprites and particles of a fire level and a
 * calm one. It then starts a mission to check the moving scenery, and sets a tweak slider to read
 * the weapon force back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Job 18: camera and scenery.
public class SceneryTests
{
	[Fact]
	public void TheCameraFollowsTheHeroWithinTheLimitsAndTheBackgroundsFollowIt()
	{
		Play.Level(0);
		Play.StartMission();
		Transform camera = Camera.main.transform;
		// With the hero at x 20 the camera is expected to stop at x 8, so 8 is its right-hand
		// limit on this level.
		Play.Hero.transform.position = new Vector3(20f, 1f, 0f);
		Play.Frames(150);
		Assert.Equal(8f, camera.position.x, 1);
		Assert.Equal(2.5f, camera.position.y, 1);
		Assert.Equal(camera.position.x, GameObject.Find("FGCamera").transform.position.x, 3);
		// The horizon is expected at the camera's x divided by 1.2, about 6.67 here, so it trails
		// the camera as a farther layer.
		Assert.Equal(8f / 1.2f, GameObject.Find("HorizonBG").transform.position.x, 1);
		Assert.Equal(1f, Camera.main.GetComponent<tk2dCamera>().ZoomFactor, 1);

		// the end of the mission: the camera zooms to the last character
		Play.Hero.GetComponent<Hero>().TakeDamage(5000f, 0f, Play.Hero, false);
		Play.Frames(150);
		Assert.True(Camera.main.GetComponent<tk2dCamera>().ZoomFactor > 1.2f);
		Play.NoErrors();
	}

	[Fact]
	public void FireLevelsTurnTheSkyOminousAndTheSceneryRuns()
	{
		Play.Level(45);
		Play.Frames(2);
		FireLevelObjects fire = GameObject.Find("FireLevelObjects").GetComponent<FireLevelObjects>();
		// On level 45 the ominous sprites are at alpha 0.65 and the positive ones are hidden;
		// level 5 below expects the ominous ones hidden instead.
		Assert.Equal(0.65f, fire.OminousSprites[0].color.a, 2);
		Assert.Equal(0f, fire.PositiveSprites[0].color.a);
		// Assert.False on a Unity object passes when the reference is null or destroyed, so this
		// checks that the peaceful particles are absent, not merely stopped.
		Assert.False(fire.PeacefulParticles);
		Assert.True(fire.FireParticles.enableEmission && fire.SmokeParticles.enableEmission);
		Assert.Equal("ForeGround", fire.FireParticles.renderer.sortingLayerName);

		Play.Level(5);
		Play.Frames(2);
		fire = GameObject.Find("FireLevelObjects").GetComponent<FireLevelObjects>();
		Assert.Equal(0f, fire.OminousSprites[0].color.a);
		Assert.False(fire.AshParticles);
		Assert.True(fire.PeacefulParticles.enableEmission);
		Assert.False(fire.FireParticles.enableEmission);

		Transform cloud = GameObject.Find("Cloud").transform;
		float height = cloud.localScale.y;
		Play.StartMission();
		Assert.NotEqual(height, cloud.localScale.y);
		Assert.Contains("FPSDisplay: FPS: 30.00 FPS", Play.Show());
		Rigidbody2D island = GameObject.Find("FloatingIsland").rigidbody2D;
		Assert.True(island.velocity.y > 0f);
		Assert.True(GameObject.Find("RotatingGround").rigidbody2D.angularVelocity < 0f);
		Assert.False(GameObject.Find("Flash").GetComponent<FlashTexture>().FlashTexObject.activeSelf);
		Assert.Equal(4f, GameObject.Find("ScoreUI").transform.position.y, 2);
		Transform electricity = GameObject.Find("EnemiesParent").GetComponentsInChildren<ElectricityAnim>()[0].transform;
		Quaternion turn = electricity.rotation;
		Play.Frames(3);
		Assert.NotEqual(turn.z, electricity.rotation.z);

		// the tweak slider sets the knight's weapon force
		GameObject tweak = GameObject.Find("UI").transform.FindChild("TweakMenu").gameObject;
		// The value is set while the menu is still inactive, and 0.5 is read back as 500 both by
		// the weapon and by the label.
		tweak.GetComponent<TweakMenu>().WeaponRotationSpeedSlider.Value = 0.5f;
		tweak.SetActive(true);
		Play.Frames(2);
		Assert.Equal(500f, tweak.GetComponent<TweakMenu>().WeaponScript.GetRotationForce());
		Assert.Equal("500", tweak.GetComponent<TweakMenu>().WeaponRotOutput.text);
		Play.NoErrors();
	}
}
