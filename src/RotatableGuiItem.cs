/*
 * Draws an on-screen steering wheel with IMGUI and turns touches on it into steering values. OnGUI
 * follows one steering finger, converts its angle around the wheel centre into angle, jangle and
 * rotateAngle, and draws the texture rotated by jangle. Update eases SrotateAngle back to zero
 * after the finger lifts.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class RotatableGuiItem : MonoBehaviour
{
	public Texture2D texture;

	public float jangle;

	private float angle;

	private Rect rect;

	private Vector2 pivot;

	private bool rotating;

	private float initialMouseAngle;

	private int steeringFinger;

	public float rotateAngle;

	public float SrotateAngle;

	public float steertouch;

	public float throttouch;

	public GUITexture front;

	public GUITexture back;

	public GUITexture wheel;

	public Vector2 size = new Vector2(128f, 128f);

	private Vector2 pos = new Vector2(0f, 0f);

	private void Start()
	{
		this.UpdateSettings();
	}

	private void UpdateSettings()
	{
		// The wheel is a square a quarter of the screen wide, placed 20 pixels in from the
		// bottom-left corner. At 1280x720 it is 320 pixels square, with its pivot at (180, 540).
		this.size.x = Screen.width / 4;
		this.size.y = this.size.x;
		this.pos = new Vector2(this.size.x / 2f + 20f, Screen.height - this.size.y / 2f - 20f);
		this.rect = new Rect(this.pos.x - this.size.x * 0.5f, this.pos.y - this.size.y * 0.5f, this.size.x, this.size.y);
		this.pivot = new Vector2(this.rect.xMin + this.rect.width * 0.5f, this.rect.yMin + this.rect.height * 0.5f);
	}

	private void OnGUI()
	{
		if (Application.isEditor)
		{
			this.UpdateSettings();
		}
		foreach (Touch touch in Input.touches)
		{
			this.steertouch = Input.touchCount;
			Vector2 touchPosition = touch.position;
			// Touch y counts up from the bottom of the screen and GUI y counts down from the top,
			// so y is flipped before the rect test.
			touchPosition.y = Screen.height - touchPosition.y;
			if (touch.phase == TouchPhase.Began && this.rect.Contains(touchPosition))
			{
				Vector2 fromPivot = touchPosition - this.pivot;
				// Subtracting the current angle lets a new grab carry on from the wheel's present
				// rotation instead of jumping to the finger.
				this.initialMouseAngle = Mathf.Atan2(fromPivot.y, fromPivot.x) - this.angle * Mathf.Deg2Rad;
				this.rotating = true;
				this.steeringFinger = touch.fingerId;
			}
			else if (touch.phase == TouchPhase.Moved && this.rotating && touch.fingerId == this.steeringFinger)
			{
				Vector2 fromPivot = touchPosition - this.pivot;
				this.angle = (Mathf.Atan2(fromPivot.y, fromPivot.x) - this.initialMouseAngle) * Mathf.Rad2Deg;
				this.SrotateAngle = this.angle / 60f;
				// jangle and rotateAngle follow the finger only while the wheel is under 60
				// degrees either way. Beyond that they keep their last values, so rotateAngle
				// stays between -1 and 1.
				if (this.SrotateAngle < 1f && this.SrotateAngle > -1f)
				{
					this.jangle = this.angle;
					this.rotateAngle = this.jangle / 60f;
				}
			}
			else if (touch.phase == TouchPhase.Ended && this.rotating && touch.fingerId == this.steeringFinger)
			{
				this.rotating = false;
				this.angle = 0f;
				this.jangle = 0f;
				this.rotateAngle = 0f;
			}
		}
		this.angle = Mathf.Clamp(this.angle, -360f, 360f);
		Matrix4x4 matrix = GUI.matrix;
		GUIUtility.RotateAroundPivot(this.jangle, this.pivot);
		GUI.DrawTexture(this.rect, this.texture);
		GUI.matrix = matrix;
	}

	private void Update()
	{
		if (!this.rotating)
		{
			// Halves each frame until within 0.2 of zero, then snaps to zero. For example, 0.9
			// becomes 0.45, then 0.225, then 0.1125, then 0.
			if (this.SrotateAngle < -0.2)
			{
				this.SrotateAngle -= this.SrotateAngle / 2f;
			}
			else if (this.SrotateAngle > 0.2)
			{
				this.SrotateAngle -= this.SrotateAngle / 2f;
			}
			else
			{
				this.SrotateAngle = 0f;
			}
		}
	}
}
