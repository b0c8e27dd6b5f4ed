using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PropsTests : GameTest
{
	static Transform[] Decals()
	{
		return Object.FindObjectsOfType<Transform>().Where(t => t.name == "BloodDecal(Clone)").ToArray();
	}

	[Fact]
	public void SpraysLeaveDecalsOnAboutOneHitInThreeWithAtMostOneSplatEachTwentiethOfASecond()
	{
		Level();
		// The splat gap counts from the start of the run, as the engine's real clock does.
		Run("wait 0.06");
		EntityManager.BluntWoundEffect(GameObject.Find("Head").transform, new Vector3(0, 1.6f, 1.35f), Vector3.up);
		string printed = Printed("touch BloodSpray(Clone) Floor", "touch BloodSpray(Clone) Body", "touch BloodSpray(Clone) Floor");
		Transform[] decals = Decals();
		Assert.InRange(decals.Length, 2, 10);
		Assert.Contains(decals, d => d.parent == null);
		Assert.Contains(decals, d => d.parent && d.parent.name == "Body");
		Assert.Single(Regex.Matches(printed, "sound Splat"));
		Assert.Contains("sound Splat", Printed("wait 0.06", "touch BloodSpray(Clone) Floor", "touch BloodSpray(Clone) Floor"));
	}

	[Fact]
	public void ABodyDraggedAlongTheFloorLeavesADecalEachFifthOfAUnit()
	{
		Level();
		Run("touch Body Floor", "move Body 0 1 1.6", "touch Body Floor");
		Assert.Empty(Decals());
		Run("move Body 0 1 1.75", "touch Body Floor", "touch Body Floor");
		Assert.Single(Decals());
		Assert.Null(Decals()[0].parent);
	}

	[Fact]
	public void OSpawnsAHeldObjectSpaceThrowsItAndAClickDoesBoth()
	{
		Level();
		ObjectHold hold = Get<ObjectHold>("Camera");
		Run("press O");
		PhysicsObject held = hold.heldObject;
		Assert.True(held.transform.parent == hold.transform && held.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal("(0.00, 1.60, 1.00)", held.transform.position.ToString());
		Run("press Space");
		Assert.Null(hold.heldObject);
		Assert.True(held.transform.parent == null && !held.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(1, held.GetComponent<Rigidbody>().velocity.z, 3);
		Run("press Mouse0");
		Assert.Null(hold.heldObject);
		Assert.Equal(2, Object.FindObjectsOfType<PhysicsObject>().Count(o => o.GetComponent<Rigidbody>().velocity.z > 0));
	}

	[Fact]
	public void ToneMappingIsReplacedByOneWithTheConfiguredValues()
	{
		Levels.Load("AttackTest");
		Tonemapping old = Get<Tonemapping>("Camera");
		AddToneMapping values = Get<AddToneMapping>("Camera");
		Levels.Frame();
		Assert.False(old);
		Tonemapping tonemapping = Get<Tonemapping>("Camera");
		Assert.False(tonemapping.enabled);
		Run("wait 0.06");
		Assert.True(tonemapping.enabled);
		Assert.Equal(new object[] { values.type, values.adaptiveTextureSize, values.middleGrey, values.white, values.tonemapper },
			new object[] { tonemapping.type, tonemapping.adaptiveTextureSize, tonemapping.middleGrey, tonemapping.white, tonemapping.tonemapper });
	}
}
