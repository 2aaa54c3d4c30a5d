/*
 * Checks that one horizontal press moves Otto one tile onto ground, and that a second press toward
 * the wall leaves him there.
 */
using UnityEngine;
using Xunit;

public class WalkingTests : SceneTest
{
    [Fact]
    public void OttoStepsOneWholeTileOntoGroundAndNoFurther()
    {
        Level level = new Level();
        level.Ground(0, 0);
        level.Ground(1, 0);
        Level.Make("Wall", 2, 0).AddComponent<BoxCollider2D>();
        level.EndIntro();

        Level.Press("Horizontal");
        level.Settle();
        Assert.Equal(new Vector3(1, 0, -1), level.otto.transform.position);

        // The wall at tile 2 has a collider, so this press must not change the position.
        Level.Press("Horizontal");
        level.Settle();
        Assert.Equal(new Vector3(1, 0, -1), level.otto.transform.position);
    }
}
