/*
 * Builds one level holding each obstacle component, all wired by hand, then checks at set elapsed
 * times what each one has done to the llama or to the bodies placed on it. The helpers make
 * positioned points, trigger bullets with 2D bodies, and small dynamic boxes, while Scenes' Add,
 * Obj and Many and Level.Box create the objects, colliders and layers. Parts are spread far apart
 * so that only the intended pairs touch. The asserts run in time order: after 0.1 seconds, then
 * once the box is back plus 0.1, then 0.3 more, then 0.7, and 1 more after the weight is removed.
 */
using UnityEngine;
using Xunit;
using static Scenes;

public class ObstacleTests {

    /// <summary>
    /// Returns a bare transform at (x, y), optionally parented, for use as a model, check point or
    /// target.
    /// </summary>
    static Transform At(float x, float y, Transform parent = null) {
        Transform t = Obj("Point", parent).transform;
        t.position = new Vector3(x, y, 0);
        return t;
    }

    static Bullet Bullet() {
        // The false flag is the one the later asserts expect to leave an object inactive, so a
        // bullet counts as fired only once it is seen active.
        Bullet bullet = Add<Bullet>("Bullet", null, false);
        bullet.gameObject.AddComponent<Rigidbody2D>();
        bullet.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        return bullet;
    }

    static GameObject Body(float x, float y) {
        // A 0.2 box given a Rigidbody2D, so teleporters and buttons see it as a moving body.
        GameObject body = Level.Box(x, y, 0.2f).gameObject;
        body.AddComponent<Rigidbody2D>();
        return body;
    }

    // The idle llama stands at x=0 on a breaking platform, touching a box (its wall 0.6 further)
    // and a wall checker; the rest stands apart, high above.
    [Fact]
    public void EachObstacleDoesItsPart() {
        // Level 0 places the llama that the box, the breaking platform and the wall checker below
        // are built around.
        Level.Play(0);
        Character llama = Character._character;
        Enemy_AI ai = null;
        Enemy_Patrol patrol = null;
        Cannon cannon = null;
        Enemy_Lava lava = null;
        Saw saw = null;
        Box box = null;
        BrokenPlatform platform = null;
        Teleporte tele = null;
        GameObject traveller = null, weight = null;
        Door door = null;
        WallButton button = null;
        CrazyFx fx = null;
        Engine.Build(() => {
            ai = Add<Enemy_AI>("Enemy_AI");
            ai.transform.position = new Vector3(0, 10, 0);
            ai.gameObject.AddComponent<Rigidbody2D>();
            ai._model = At(0, 10, ai.transform);
            // Its check point starts inside the wall and stays there for two frames.
            ai.checkCollision = At(0.6f, 10, ai.transform);
            // The wall box at x=0.62 is centred 0.02 from the check point at 0.6 and sits on the
            // layer whose mask is whatIsWall, so the AI reverses to dir -1 and moves left past
            // x=-0.5.
            ai.whatIsWall = 1 << WallLayer;
            ai.dir = 1;
            ai.vel = 3;
            Level.Box(0.62f, 10, 0.1f, WallLayer);

            patrol = Add<Enemy_Patrol>("Enemy_Patrol");
            patrol.transform.position = new Vector3(11, 12, 0);
            patrol._transform = patrol.transform;
            patrol._model = At(11, 12, patrol.transform);
            // The patrol starts at x=11 between targets 10 and 14, heading right at speed 6; by
            // the second check it has turned to dir -1, stays within 10.5 to 14, and its model has
            // rotated.
            patrol.targets = new[] { At(10, 12), At(14, 12) };
            patrol.vel = 6;
            patrol.minDistToTarget = 0.1f;
            patrol.dir = 1;

            cannon = Add<Cannon>("Cannon");
            cannon.transform.position = new Vector3(0, 20, 0);
            cannon.gameObject.AddComponent<Animator>();
            cannon._bullets = Many(2, i => Bullet().gameObject);
            cannon.forceX = 5;
            cannon.delay = 1;
            // A box stands at x=3 in the cannon shot's path; the shot fired rightwards at 5 is
            // inactive again by the last check.
            Level.Box(3, 20, 0.2f);
            lava = Add<Enemy_Lava>("Enemy_Lava");
            lava.transform.position = new Vector3(0, 30, 0);
            // The single lava bullet is expected active and rising at 4 by the third check.
            lava._bullets = new[] { Bullet() };
            lava.forceY = 4;
            lava.delay = 5;

            saw = Add<Saw>("Saw");
            saw.model = Add<Rigidbody>("Model", saw.transform);
            fx = Add<CrazyFx>("CrazyFx");
            fx._mat = new Material();

            box = Level.Box(0.5f, 0.25f, 0.6f, 0, true).gameObject.AddComponent<Box>();
            box.box = box.gameObject;
            box._rigid = box.gameObject.AddComponent<Rigidbody2D>();
            box._particles = Obj("Particles", null, false);
            // The box's wall is on layer 11, so only the layer 11 box at x=1.1 counts for it; the
            // first check finds the box parked at (100, 100, 100) with its particles on, and it is
            // back at (0.5, 0.25, 0) within 0.4 seconds.
            box.walls = 1 << 11;
            Level.Box(1.1f, 0.25f, 0.2f, 11);
            platform = Level.Box(0, -0.1f, 1).gameObject.AddComponent<BrokenPlatform>();
            // The collider is resized to 1 by 0.3 so that it reaches the llama standing on it; its
            // particle shows at the first check and its model is hidden by the third.
            platform.GetComponent<BoxCollider2D>().size = new Vector2(1, 0.3f);
            platform.model = Obj("Model", platform.transform);
            platform.particle = Obj("Particle", platform.transform, false);
            Level.Box(-0.3f, 0.25f, 0.2f, 0, true).gameObject.AddComponent<WallChecker>();

            // Each teleporter names the other, and the body dropped on this one is at (25, 10)
            // after 0.1 seconds and still there after 0.3 more, so arriving does not send it back.
            tele = Level.Box(20, 10, 1, 0, true).gameObject.AddComponent<Teleporte>();
            Teleporte other = Level.Box(25, 10, 1, 0, true).gameObject.AddComponent<Teleporte>();
            tele.otherTele = other.gameObject;
            other.otherTele = tele.gameObject;
            traveller = Body(20, 10);

            door = Add<Door>("Door");
            door.door = At(30, 10);
            door.checkPoint = At(32, 10);
            door.collideWith = 1 << 12;
            door._button = door.gameObject.AddComponent<MeshFilter>();
            door.buttonModels = Many(2, i => new Mesh());
            door.vertical = true;
            // The door is vertical with size 2 and watches layer 12, where the weight sits on its
            // check point at x=32; pressed, the door drops from y=10 to about 8 and shows button
            // mesh 1.
            door.doorSize = 2;
            weight = Level.Box(32, 10, 0.2f, 12).gameObject;

            button = Level.Box(40, 10, 0.5f, 0, true).gameObject.AddComponent<WallButton>();
            // Model 0 starts active and model 1 inactive; the body on the button disables its
            // collider and switches to model 1.
            button._models = Many(2, i => Obj("Model", button.transform, i == 0));
            button._blocks = Many(2, i => Add<WallBlockEngine>("Block"));
            for (int i = 0; i < 2; i++) {
                WallBlockEngine block = button._blocks[i];
                block._transform = block.transform;
                block.transform.position = new Vector3(45 + i, 10, 0);
                block.targets = new[] { At(45 + i, 12) };
                block.vel = 10;
                block.minDistToTarget = 0.05f;
                block.dist = 2;
            }
            // Block 0 hands on to block 1 through nextBlock, and block 1 is at its target (46, 12)
            // by the third check.
            button._blocks[0].nextBlock = button._blocks[1].gameObject;
            Body(40, 10);
        });

        Engine.Run(0.1f);
        Assert.Equal(-1, llama._direction);
        Assert.Equal(new Vector3(100, 100, 100), box.transform.position);
        Assert.True(box._particles.activeSelf);
        Assert.True(platform.particle.activeSelf);
        Assert.Equal(new Vector3(25, 10, 0), traveller.transform.position);
        Assert.False(button.GetComponent<BoxCollider2D>().enabled);
        Assert.True(button._models[1].activeSelf);
        Assert.Equal(new Vector3(0, 0, 22), saw.model.angularVelocity);
        Assert.Equal(new Vector3(0, 35, 0), Host.Find<Objective>().model.angularVelocity);
        // 62 scaled by 720 over 1280 gives the expected field of view of 34.875.
        Assert.Equal(62 * 720 / 1280f, Host.Find<Camera>().fieldOfView, 3);

        // Waits up to 0.4 seconds for the box to return before the next 0.1 second step.
        Host.RunUntil(() => box.transform.position == new Vector3(0.5f, 0.25f, 0), 0.4f);
        Engine.Run(0.1f);
        Assert.Equal(-1, ai.dir);
        Assert.True(ai.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.True(ai.transform.position.x < -0.5f);
        Assert.Equal(-1, patrol.dir);
        Assert.InRange(patrol._transform.position.x, 10.5f, 14);
        Assert.NotEqual(Quaternion.identity, patrol._model.localRotation);
        Assert.InRange(fx._mat.mainTextureOffset.x, 0.4f, 0.7f);

        Engine.Run(0.3f);
        Bullet shot = cannon._bullets[0].GetComponent<Bullet>();
        Assert.True(shot.gameObject.activeSelf);
        Assert.Equal(new Vector2(5, 0), shot._rigid.velocity);
        Assert.Equal("Cannon", cannon.GetComponent<Animator>().state);
        Assert.True(lava._bullets[0].gameObject.activeSelf);
        Assert.Equal(new Vector2(0, 4), lava._bullets[0]._rigid.velocity);
        Assert.False(platform.model.activeSelf);
        Assert.Equal(new Vector3(46, 12, 0), button._blocks[1].transform.position);
        Assert.Equal(new Vector3(25, 10, 0), traveller.transform.position);

        Engine.Run(0.7f);
        Assert.False(shot.gameObject.activeSelf);
        Assert.InRange(door.door.position.y, 8, 8.2f);
        Assert.Same(door.buttonModels[1], door._button.mesh);
        // Removing the weight empties the door's check point, so within a second the door is back
        // near y=10 with mesh 0.
        weight.SetActive(false);
        Engine.Run(1);
        Assert.InRange(door.door.position.y, 9.8f, 10);
        Assert.Same(door.buttonModels[0], door._button.mesh);
    }
}
