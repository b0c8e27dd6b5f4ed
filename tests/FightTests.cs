using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : GameTest
{
	static int Layer(string name)
	{
		return LayerMask.NameToLayer(name);
	}

	static void Snipe()
	{
		Get<Player>("Player").SetSpecial(1);
		Run("press Q");
	}

	[Theory]
	[InlineData(0, 1.5f, 180, false, 0.9f)] // lands
	[InlineData(1.5f, 1.5f, 180, false, 1)] // too high
	[InlineData(0, 2.5f, 180, false, 1)] // out of range
	[InlineData(0, 1.5f, 0, false, 1)] // enemy facing away
	[InlineData(0, 1.5f, 180, true, 1)] // blocked in front
	[InlineData(0, -1.5f, 0, true, 0.9f)] // not blocked from behind
	public void PunchesLandByHeightRangeFacingAndBlocking(float height, float z, float turn, bool blocking, float health)
	{
		Level();
		Player player = Get<Player>("Player");
		Transform thug = GameObject.Find("Thug").transform;
		thug.position = new Vector3(0, height, z);
		thug.rotation = Quaternion.Euler(0, turn, 0);
		player.blocking = blocking;
		player.SetSpecial(1);
		player.GetPunched(thug, 1, Player.MaxPunchDistance);
		Assert.Equal(new[] { health, health < 1 ? 0.5f : 1 }, new[] { player.health, player.special });
	}

	[Fact]
	public void ThePlayerDiesDroppingTheWeaponWithScriptsOffAndTheCameraFalling()
	{
		Level();
		Run("press E");
		Player player = Get<Player>("Player");
		player.health = 0.1f;
		EntityManager.EveryoneIsAngry = true;
		Levels.Frame();
		Assert.True(player.IsDead());
		Assert.False(Get<Weapon>("Bat").held || Get<WeaponAttack>("Player").enabled || Get<SimpleMouseRotator>("Camera").enabled);
		Transform camera = GameObject.Find("Camera").transform;
		Assert.True(camera.parent == null && camera.GetComponent<MeshCollider>().enabled && camera.GetComponent<Rigidbody>());
		Assert.True(Get<Text>("DeadText").enabled);
		Assert.EndsWith("GameState Died 0", GoogleAnalyticsHelper.events.Last());
	}

	[Fact]
	public void AFullMeterShowsThePromptAndQSnipesInSlowTimeUntilItDrains()
	{
		Level();
		Player player = Get<Player>("Player");
		Text prompt = Get<Text>("SniperText");
		player.SetSpecial(0.9f);
		Run("press Q");
		Assert.False(player.sniping || prompt.enabled);
		player.AddSpecial(0.1f);
		Assert.True(prompt.enabled);

		Run("press Q", "wait 1");
		Assert.True(player.sniping);
		Assert.Equal(0.1f, Time.timeScale, 3);
		Assert.Equal(1 - 51 * 0.02f * 0.06f, player.special, 3);
		Run("wait 16");
		Assert.False(player.sniping || prompt.enabled);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ThePlayerPicksUpTheNearestWeaponInReachAttacksWithItAndDropsIt()
	{
		Level();
		Weapon bat = Get<Weapon>("Bat");
		Weapon nearer = (Weapon)Object.Instantiate(bat, new Vector3(0.3f, 1.3f, 1), Quaternion.identity);
		WeaponAttack hands = Get<WeaponAttack>("Player");
		Run("press E");
		Assert.Same(nearer, hands.heldWeapon);
		Assert.Equal(hands.hand.position.ToString(), nearer.handHold.position.ToString());
		Assert.Equal(Layer("HeldWeapon"), nearer.rendererObjects[1].layer);

		Run("press Mouse0");
		Assert.True(hands.isSwinging);
		Assert.Equal(Layer("PlayerWeapon"), nearer.rendererObjects[1].layer);
		Run("wait 0.5");
		Assert.Equal(Layer("HeldWeapon"), nearer.gameObject.layer);
		Run("press F");
		Assert.True(hands.isStabbing && nearer.gameObject.layer == Layer("PlayerWeapon"));

		hands.DropWeapon();
		Assert.True(nearer.transform.parent == null && !nearer.held && nearer.gameObject.layer == Layer("UnusedWeapon"));
		Run("move Bat(Clone) 0 0 5", "move Bat 0 0 5", "wait 0.5", "press E");
		Assert.Null(hands.heldWeapon);
	}

	[Fact]
	public void WeaponHitsOnlyOnceEveryoneIsAngryAndOncePerEnemyEveryTenthOfASecond()
	{
		Level();
		Get<Weapon>("Bat").breakChanceOnSwing = 0;
		Enemy thug = Get<Enemy>("Thug");
		Run("press E", "touch Bat Head");
		Assert.Equal(1, thug.health);

		string printed = Printed("press Mouse0", "touch Bat Head", "touch Bat Head");
		float health = thug.health;
		Assert.InRange(health, 0.6f, 0.9f);
		Assert.Contains("sound WoodOnFlesh", printed);
		Assert.Equal("Head", GameObject.Find("BloodSpray(Clone)").transform.parent.name);
		Run("wait 0.12", "touch Bat Head");
		Assert.True(thug.health < health);
	}

	[Fact]
	public void AKillingSwingOrThrowSticksTheWeaponInTheBody()
	{
		foreach (bool thrown in new[] { false, true })
		{
			Level();
			GameObject bat = GameObject.Find("Bat");
			bat.GetComponent<Weapon>().stickInChanceOnSwing = bat.GetComponent<Weapon>().stickInChanceOnThrow = 1;
			Get<Enemy>("Thug").health = 0.1f;
			Run("press E");
			if (thrown) Snipe();
			Run("press Mouse0", "touch Bat Head", "wait 0.1");
			Assert.Equal("Head", bat.transform.parent.name);
			Assert.True(bat.GetComponent<Weapon>() == null && bat.layer == Layer("Default"));
			Assert.Null(Get<WeaponAttack>("Player").heldWeapon);
		}
	}

	[Fact]
	public void ABreakingBlowLeavesLoosePiecesAndABrokenBatInHandAndAThrowBreaksOnTheFloor()
	{
		Level();
		Weapon bat = Get<Weapon>("Bat");
		bat.breakChanceOnSwing = 1;
		Run("press E", "press Mouse0", "touch Bat Head", "wait 0.02");
		Assert.False(bat);
		Weapon broken = Get<WeaponAttack>("Player").heldWeapon;
		Assert.True(broken.name == "BrokenBat(Clone)" && broken.held && broken.transform.parent.name == "Hand");
		Transform handle = GameObject.Find("Handle").transform;
		Assert.True(handle.parent == null && handle.GetComponent<Rigidbody>());
		Run("wait 3");
		Assert.Null(handle.GetComponent<Rigidbody>());
		Assert.Null(handle.GetComponent<Collider>());

		Level();
		bat = Get<Weapon>("Bat");
		bat.breakChanceOnThrow = 1;
		Run("press E");
		Snipe();
		Run("press Mouse0", "touch Bat Floor", "wait 0.02");
		Assert.False(bat);
		Assert.Null(GameObject.Find("Handle").transform.parent);
	}

	[Fact]
	public void WhileSnipingAClickThrowsTheWeaponWhichIsPickableOnceAtRest()
	{
		Level();
		Weapon bat = Get<Weapon>("Bat");
		Run("press E");
		Snipe();
		Run("press Mouse0", "press E");
		Assert.True(bat.thrown && bat.transform.parent == null && bat.gameObject.layer == Layer("PlayerWeapon"));
		Assert.Equal(20, bat.GetComponent<Rigidbody>().velocity.z, 3);
		Assert.Null(Get<WeaponAttack>("Player").heldWeapon);

		Run("move Bat 0.3 1 1", "wait 6");
		Assert.False(bat.thrown);
		Assert.Equal(Layer("UnusedWeapon"), bat.gameObject.layer);
		Run("press E");
		Assert.Same(bat, Get<WeaponAttack>("Player").heldWeapon);
	}

	[Fact]
	public void BarePunchesFillTheMeterOncePerEnemyEveryPointFourSeconds()
	{
		Level();
		Player player = Get<Player>("Player");
		Run("press Mouse0");
		Assert.Equal(Layer("PlayerWeapon"), GameObject.Find("Arms").layer);
		Run("touch Arms Head", "wait 0.2", "touch Arms Head");
		Assert.Equal(0.1f, player.special, 3);
		Run("wait 0.3", "touch Arms Head");
		Assert.Equal(0.2f, player.special, 3);
		Assert.True(Get<Enemy>("Thug").health < 1);
	}

	[Fact]
	public void TheEnemyTurnsAndPunchesOnceAngryAndNotWhenDead()
	{
		Level();
		Player player = Get<Player>("Player");
		Transform thug = GameObject.Find("Thug").transform;
		thug.rotation = Quaternion.identity;
		Run("wait 3");
		Assert.Equal(1, player.health);
		EntityManager.EveryoneIsAngry = true;
		Run("wait 3");
		Assert.Equal(0.8f, player.health, 3);
		Assert.Equal(-1, thug.forward.z, 3);
		Get<Enemy>("Thug").health = 0;
		Run("wait 3");
		Assert.Equal(0.8f, player.health, 3);
	}
}
