// Stand-ins for Unity's sample car and camera scripts and the cubemap reflection script, which
// can't be had here: they keep what they were given; nothing is driven, filmed or rendered.
using UnityEngine;

public class CarController : MonoBehaviour
{
    public float Steer, Accel, Footbrake, Handbrake;

    public void Move(float steering, float accel, float footbrake, float handbrake)
    {
        Steer = steering;
        Accel = accel;
        Footbrake = footbrake;
        Handbrake = handbrake;
    }
}

public class CarAudio : MonoBehaviour { }

public class AutoCam : MonoBehaviour
{
    public Transform Target;

    public void SetTarget(Transform newTransform) { Target = newTransform; }
}

public class ProtectCameraFromWallClip : MonoBehaviour
{
    public float originalDist;
}

public class RenderCubemapReflection : MonoBehaviour
{
    public int TimesRendered;

    public void Regenerate() { TimesRendered++; }
}
