// Stand-in for the NGUI widget kit: widgets keep their state (nothing is drawn); UICamera is
// NGUI's event camera, sending OnPress, OnDrag and OnClick to the collider under the pointer;
// UIButtonMessage sends its function to its target on click.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;

    public Vector3 worldCenter { get { return transform.position; } }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget { }

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Material material;
    public Shader shader;
}

public class UIInput : MonoBehaviour
{
    public string value = string.Empty;
}

/// <summary>
/// NGUI's event camera: on the object with the UI's Camera. It sends its events after every
/// script's Update, so they see this frame's pointer.
/// </summary>
public class UICamera : MonoBehaviour
{
    private GameObject pressed;
    private Vector3 lastPosition;

    private GameObject HitUnderPointer()
    {
        RaycastHit hit;
        return Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit) ? hit.collider.gameObject : null;
    }

    private void LateUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
            pressed = HitUnderPointer();
            lastPosition = Input.mousePosition;
            if (pressed != null) pressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }
        else if (Input.GetMouseButton(0) && pressed != null && Input.mousePosition != lastPosition)
        {
            pressed.SendMessage("OnDrag", (Vector2)(Input.mousePosition - lastPosition), SendMessageOptions.DontRequireReceiver);
            lastPosition = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0) && pressed != null)
        {
            GameObject released = pressed;
            pressed = null;
            released.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (released == HitUnderPointer()) released.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    private void OnClick()
    {
        (target == null ? gameObject : target).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
