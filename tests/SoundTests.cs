/*
 * Checks the sound manager after each test loads a level with Level(): an impact sound is found
 * for a surface pair given in either order, and a one-shot sound beyond the door gets half volume
 * and pitch unless occlusion is turned off.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static JALVIRIOSoundManager.SurfaceType;

public class SoundTests : GameTest
{
	static AudioSource Play(float z, bool occlude)
	{
		JALVIRIOSoundManager.PlayOneShot(new AudioClip { name = "Test", length = 0.5f }, new Vector3(1, 0, z), null, 1, 50, occlude);
		// Takes the last AudioSource found to be the one PlayOneShot just created.
		return Object.FindObjectsOfType<AudioSource>().Last();
	}

	[Fact]
	public void ImpactSoundIsPickedForThePairInEitherOrder()
	{
		Level();
		Assert.Equal("WoodOnFlesh", JALVIRIOSoundManager.GetRandomImpactSound(Wood, Flesh).audioClip.name);
		Assert.Equal("WoodOnFlesh", JALVIRIOSoundManager.GetRandomImpactSound(Flesh, Wood).audioClip.name);
		Assert.Null(JALVIRIOSoundManager.GetRandomImpactSound(Flesh, Concrete));
	}

	[Fact]
	public void SoundThroughTheDoorIsQuieterAndLowerUnlessNotOccluded()
	{
		Level();
		Assert.Equal(new[] { "RoomA", "RoomB" }, Get<SoundOcclusionPortal>("Door").touchingZones.Select(z => z.name));
		AudioSource sameRoom = Play(2, true), nextRoom = Play(10, true), notOccluded = Play(10, false);
		Assert.Equal(new[] { 1f, 1f }, new[] { sameRoom.volume, sameRoom.pitch });
		Assert.Equal(new[] { 0.5f, 0.5f }, new[] { nextRoom.volume, nextRoom.pitch });
		Assert.Equal(new[] { 1f, 1f }, new[] { notOccluded.volume, notOccluded.pitch });

		// The test clip lasts 0.5 seconds, so its source still exists after 0.48 seconds and is
		// destroyed once 0.5 seconds have passed.
		Levels.Run("wait 0.48");
		Assert.True(sameRoom);
		Levels.Run("wait 0.02");
		Assert.False(sameRoom);
	}
}
