/*
 * Checks three menu components by their effects. The turntable advances its z angle by 72 degrees
 * in 0.2 seconds, which is 360 per second, wrapped by Mathf.Repeat. The flare's rigidbody moves
 * straight up. The flare rig copies the camera's y rotation within one short frame.
 */
using UnityEngine;
using Xunit;

public class ComponentTests
{
    [Fact]
    public void MenuComponentsTurnPullAndCopyRotation()
    {
        Play.FirstLaunch();
        Transform turntable = GameObject.Find("Turntable").transform;
        float before = turntable.localEulerAngles.z;
        Play.Lines("wait 0.2");
        Assert.Equal(Mathf.Repeat(before + 72f, 360f), turntable.localEulerAngles.z, 1);

        Rigidbody flare = GameObject.Find("Flare").GetComponent<Rigidbody>();
        Assert.True(flare.velocity.y > 0f);
        Assert.Equal(0f, flare.velocity.x);

        Transform camera = GameObject.Find("Main Camera").transform;
        camera.eulerAngles = new Vector3(10f, 20f, 0f);
        Play.Lines("wait 0.02");
        Assert.Equal(20f, GameObject.Find("FlareRig").transform.localEulerAngles.y, 2);
    }
}
