/*
 * Tests game scripts that need only the engine classes: spreadsheet row parsing, product
 * identifier lookup, animation-event helpers, a trigger zone, a texture-sheet animator and a level
 * restart. Each test builds its GameObjects by hand, advances time with Host.Run or Host.Frame,
 * and reads results back from engine state such as Debug.errors, material offsets or the loaded
 * level. xUnit creates a new instance of the class for each test, so the constructor's Host.Reset
 * clears the shared static engine state before every test, and errors, objects and levels do not
 * carry over from one test to the next.
 */
using System.Collections.Generic;
using GoogleFu;
using UnityEngine;
using Xunit;

// What needs only the engine: sheet rows, product helpers, animation events, the emitter trigger, the animated
// texture and the restart button.
public class EngineOnlyTests
{
	public EngineOnlyTests ()
	{
		Host.Reset();
	}

	[Fact]
	public void SheetRowsParseCellsAndReadColumnsByName ()
	{
		var achievement = new AchievementIDRow("apple.id", "google.id", "Kill ten", "10");
		Assert.Equal(10, achievement._MAXVALUE);
		// Column names match regardless of case, so "desc" and "MaxValue" find DESC and MAXVALUE,
		// while an unknown name gives an empty string without logging an error.
		Assert.Equal("Kill ten", achievement.GetStringData("desc"));
		Assert.Equal("10", achievement.GetStringData("MaxValue"));
		Assert.Equal("", achievement.GetStringData("unknown"));
		Assert.Equal("{APPLEID : apple.id} {GOOGLEPLAY : google.id} {DESC : Kill ten} {MAXVALUE : 10} ", achievement.ToString());
		Assert.Empty(Debug.errors);
		// A cell that does not parse as a number gives 0 and logs exactly one error, which the
		// Single check right after the valid row pins down.
		Assert.Equal(0, new AchievementIDRow("a", "g", "d", "abc")._MAXVALUE);
		Assert.Single(Debug.errors);

		var product = new INAPPSRow("apple", "bb", "wp8", "google", "True", "maybe", "1.5", "BUCKS");
		Assert.True(product._ACTIVE);
		Assert.False(product._CONSUMAMBLE);
		Assert.Equal(0, product._VALUE);
		// There are three errors in all: the earlier "abc", then "maybe" for the boolean column
		// and "1.5", which the integer column rejects, so both fall back to their defaults.
		Assert.Equal(3, Debug.errors.Count);
		Assert.Equal("google", product.GetStringData("googlePlayId"));
		Assert.Equal("True", product.GetStringData("active"));
		// ToString prints the parsed values rather than the raw cells, so CONSUMAMBLE shows False
		// and VALUE shows 0.
		Assert.Equal("{APPLEID : apple} {BBID : bb} {WP8ID : wp8} {GOOGLEPLAYID : google} {ACTIVE : True} {CONSUMAMBLE : False} {VALUE : 0} {INAPPTYPE : BUCKS} ",
			product.ToString());
	}

	[Fact]
	public void ProductHelpersMapIdentifiers ()
	{
		string[] ids = Configuration.ProductIdentifiers;
		Assert.True(Configuration.IsProductConsumable(ids[0]));
		Assert.True(Configuration.IsProductConsumable(ids[18]));
		// Entries 18 and 19 sit on either side of the consumable boundary, and the non-consumable
		// entry 19 also has no consumable type.
		Assert.False(Configuration.IsProductConsumable(ids[19]));
		Assert.Equal("IGC", Configuration.ConsumambleType("com.galredor.planetdefender.double_igc"));
		Assert.Equal("BUCKS", Configuration.ConsumambleType(ids[0]));
		Assert.Equal("NUKE", Configuration.ConsumambleType(ids[12]));
		Assert.Equal("MEDALS", Configuration.ConsumambleType(ids[15]));
		Assert.Null(Configuration.ConsumambleType(ids[19]));
		Assert.Equal(Configuration.PRODUCTID.DOUBLE_MONEY, Configuration.IdentifierToID(ids[24]));
		Assert.Equal(Configuration.PRODUCTID.STACK_OF_NUKES, Configuration.IdentifierToID(ids[12]));
		Assert.Equal(Configuration.PRODUCTID.NONE, Configuration.IdentifierToID("com.example.unknown"));
	}

	[Fact]
	public void AnimationEventsStartAnimatorsAnimationsEmittersAndToggleObjects ()
	{
		var animatorTarget = new GameObject("Door");
		Animator animator = animatorTarget.AddComponent<Animator>();
		animator.enabled = false;
		var animationTarget = new GameObject("Sign");
		Animation animation = animationTarget.AddComponent<Animation>();
		var emitterTarget = new GameObject("Sparks");
		ParticleSystem sparks = emitterTarget.AddComponent<ParticleSystem>();
		// The emitter's object starts inactive, and ParticleSystem.Play does nothing on an
		// inactive object, so sparks.isPlaying passes only if PlayEmitter activates the object
		// before playing it.
		emitterTarget.SetActive(false);
		var first = new GameObject("Shield");
		var second = new GameObject("shield");
		first.SetActive(false);
		second.SetActive(false);

		var events = new GameObject("Events").AddComponent<AnimationEventScript>();
		events.animators.Add(new AnimationEventScript.Animators { animatorID = "door", animatorTarget = animatorTarget });
		events.animations.Add(new AnimationEventScript.Animations { animationID = "sign", animationTarget = animationTarget });
		events.particles.Add(new AnimationEventScript.Emitters { emitterID = "sparks", emitterTarget = emitterTarget });
		events.objects.AddRange(new[] { first, second });

		events.PlayAnimator("door");
		events.PlayAnimation("sign");
		events.PlayEmitter("sparks");
		// Names match regardless of case, and only the first match is switched on: "SHIELD"
		// activates the first object and leaves "shield" inactive.
		events.ActivateObject("SHIELD");
		Assert.True(animator.enabled);
		Assert.True(animation.isPlaying);
		Assert.True(emitterTarget.activeSelf);
		Assert.True(sparks.isPlaying);
		Assert.True(first.activeSelf);
		Assert.False(second.activeSelf);

		events.DeActivateObject("Shield");
		Assert.False(first.activeSelf);
		Assert.Empty(Debug.errors);
		// An id with no matching animator logs one error.
		events.PlayAnimator("window");
		Assert.Single(Debug.errors);
		events.PlayAnimation("unknown");
		Host.Run(2);
		Assert.False(animation.isPlaying);
	}

	[Fact]
	public void AnimationEventSenderForwardsTheMessageToItsTarget ()
	{
		var target = new GameObject("Button").AddComponent<UIBehaviour>();
		int clicks = 0;
		target.OnClickEvent += element => clicks++;
		var sender = new GameObject("Sender").AddComponent<AnimationEventSender>();
		sender.targetObject = target.gameObject;

		sender.DoFuction("OnClick");
		Assert.Equal(1, clicks);
		// With the target cleared, the call must neither reach the old button nor throw.
		sender.targetObject = null;
		sender.DoFuction("OnClick");
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void AColliderEnteringTheTriggerPlaysAnimationEmitterAndAnimator ()
	{
		var animationTarget = new GameObject("Gate");
		Animation animation = animationTarget.AddComponent<Animation>();
		ParticleSystem emitter = new GameObject("Smoke").AddComponent<ParticleSystem>();
		Animator animator = new GameObject("Lamp").AddComponent<Animator>();
		animator.enabled = false;
		var zone = new GameObject("Zone");
		BoxCollider box = zone.AddComponent<BoxCollider>();
		AnimationEmitterTrigger trigger = zone.AddComponent<AnimationEmitterTrigger>();
		trigger.animationTarget = animationTarget;
		trigger.emitter = emitter;
		trigger.animator = animator;
		var visitor = new GameObject("Ship");
		visitor.AddComponent<SphereCollider>();
		// At x = 10 the shapes cannot meet, because the unit box reaches only 0.5 from the origin
		// and the sphere's radius is 0.5.
		visitor.transform.position = new Vector3(10, 0, 0);

		Host.Run(0.1f);
		// The trigger script makes its own collider a trigger on start, before anything has
		// entered.
		Assert.True(box.isTrigger);
		Assert.False(animation.isPlaying || emitter.isPlaying || animator.enabled);

		// At x = 0.8 the sphere's closest point on the box is at x = 0.5, a distance of 0.3, which
		// is inside the 0.5 radius, so the next frame sees the visitor enter the trigger.
		visitor.transform.position = new Vector3(0.8f, 0, 0);
		Host.Run(0.05f);
		Assert.True(animation.isPlaying);
		Assert.True(emitter.isPlaying);
		Assert.True(animator.enabled);
	}

	[Fact]
	public void AnimatedTextureStepsThroughItsCellsWithTime ()
	{
		var go = new GameObject("Flame");
		go.AddComponent<Renderer>();
		AnimatedTextureExtendedUV uv = go.AddComponent<AnimatedTextureExtendedUV>();
		uv.totalCells = 8;

		// At 10 frames per second, 0.65 s reaches cell 6, and with cells a quarter wide and a
		// quarter high, column 2 gives an x offset of 0.5.
		Host.Run(0.65f);    // cell 6 at 10 fps: column 2, row 1
		Material material = go.renderer.material;
		Assert.Equal(0.5f, material.offsets["_MainTex"].x, 4);
		Assert.Equal(0.5f, material.offsets["_MainTex"].y, 4);
		Assert.Equal(0.25f, material.scales["_MainTex"].x, 4);
		Assert.Equal(0.25f, material.scales["_MainTex"].y, 4);

		uv.colNumber = 1;
		// The run reaches 0.85 s in total, which is cell 8 and wraps to 0; colNumber 1 shifts it
		// to column 1 (x offset 0.25), and row 0 lies at y 0.75, above row 1's 0.5.
		Host.Run(0.2f);     // cell 8 wraps to 0, shifted one column
		Assert.Equal(0.25f, material.offsets["_MainTex"].x, 4);
		Assert.Equal(0.75f, material.offsets["_MainTex"].y, 4);
	}

	[Fact]
	public void RestartButtonReloadsTheCurrentLevel ()
	{
		int builds = 0;
		// Levels are numbered in the order they are added, so Mission1 is level 1 once the frame
		// has built it.
		Host.AddLevel("Menu", () => { });
		Host.AddLevel("Mission1", () =>
		{
			builds++;
			new GameObject("Restart").AddComponent<RestartLevelButton>();
		});
		Application.LoadLevel("Mission1");
		Host.Frame();
		GameObject button = GameObject.Find("Restart");
		Assert.Equal(1, Application.loadedLevel);

		button.SendMessage("OnClick");
		Host.Frame();
		Assert.Equal(2, builds);
		// The reload has destroyed the old button, and Object's overloaded == counts a destroyed
		// object as null even though the reference is still held; Find then returns the rebuilt
		// button.
		Assert.True(button == null);
		Assert.NotNull(GameObject.Find("Restart"));
		Assert.Equal("Mission1", Application.loadedLevelName);
	}
}
