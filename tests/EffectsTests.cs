/*
 * Tests of effect components on objects each test builds itself. Each test adds one or more
 * components to new GameObjects, sets their fields directly or through Scenes.Set, runs the frame
 * loop, and checks transforms, material settings or that the object has been destroyed.
 */
using UnityEngine;
using Xunit;

public class EffectsTests : Play
{
	static T Make<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

	[Fact]
	public void EffectControllersChangeTheirObjectsOverFrames()
	{
		var lerp = Make<LerpScale>("Lerp");
		// Scaling from 1 to 3 at speed 1 reaches 2 in half a second.
		Scenes.Set(lerp, "_scaleSequence", new[] { Vector3.one, Vector3.one * 3f });
		Scenes.Set(lerp, "_scaleSpeeds", new[] { 1f });
		var spin = Make<ConstantSpinLocal>("Spin");
		var shrink = Make<EffectMoveTo>("Shrink");
		var scroll = new GameObject("Scroll", typeof(MeshRenderer)).AddComponent<AnimatedScrollingTexture>();
		scroll.columns = 2;
		scroll.framesPerSecond = 10f;
		scroll.scrollPerSecond = new Vector2(0.5f, 0f);

		Engine.Run(0.5f);
		Assert.Equal(2f, lerp.transform.localScale.x, 1);
		// By 0.5 s the spin has turned 1.5 radians, compared here in degrees.
		Assert.Equal(1.5f * Mathf.Rad2Deg, spin.transform.localEulerAngles.z, 0);
		Assert.Equal(0.5f, shrink.transform.localScale.x, 1);
		// Two columns give a texture scale of 0.5 by 1, and the offset has moved to between 0.2
		// and 0.3.
		Assert.Equal(new Vector2(0.5f, 1f), scroll.renderer.sharedMaterial.GetTextureScale("_MainTex"));
		Assert.InRange(scroll.renderer.sharedMaterial.GetTextureOffset("_MainTex").x, 0.2f, 0.3f);

		Engine.Run(0.5f);
		Assert.True(shrink == null);
	}

	[Fact]
	public void DetachedEffectsFollowUntilTheirParentGoesThenStopAndAreDestroyed()
	{
		var parent = new GameObject("Parent");
		E_Control_DetachAndFollow follow = null;
		// The child is built inside Deferred, and by the time Deferred returns the follower has
		// already left its parent.
		Engine.Deferred(() =>
		{
			var child = Scenes.Child(parent, "Trail");
			child.transform.localPosition = new Vector3(0f, 1f, 0f);
			child.AddComponent<ParticleEmitter>().maxEnergy = 0.5f;
			follow = child.AddComponent<E_Control_DetachAndFollow>();
		});
		Assert.Null(follow.transform.parent);
		parent.transform.position = new Vector3(5f, 0f, 0f);
		Engine.Step();
		// It keeps its offset of 1 up as the parent moves to x 5.
		Assert.Equal(new Vector3(5f, 1f, 0f), follow.transform.position);

		Object.Destroy(parent);
		Engine.Run(0.1f);
		// With the parent destroyed, emission stops, and the object goes within the 0.5 s of
		// maxEnergy.
		Assert.False(follow.particleEmitter.emit);
		Engine.Run(0.5f);
		Assert.True(follow == null);
	}

	[Fact]
	public void AnExplosionPushesItsBodiesAwayAndIsDestroyedAfterItsTime()
	{
		var body = new GameObject("Body", typeof(SphereCollider), typeof(Rigidbody));
		// Without gravity only the blast changes the velocity, pushing the body at x 2 away from
		// the blast's own transform.
		body.rigidbody.useGravity = false;
		body.transform.position = new Vector3(2f, 0f, 0f);
		var blast = Make<E_Control_AddExplosiveForce>("Blast");
		blast.explosionPoint = blast.transform;
		blast.objectsToExplode = new Collider[] { body.collider };
		blast.randomPosOffset = Vector3.zero;
		blast.destroyTime = 1f;

		Engine.Step();
		Assert.True(body.rigidbody.velocity.x > 0f);
		Engine.Run(1f);
		Assert.True(blast == null);
	}
}
