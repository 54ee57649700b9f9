/*
 * Handles one mouse or touch press per frame against this button's on-screen rectangle. Start
 * stores the base scale and sprite renderer and forces landscape orientation. Update converts the
 * pointer to top-left-origin coordinates and tests it against createRect. isTouchDown remembers
 * that the press began inside, so a finger dragged off and back still counts. SetActive(false)
 * skips all handling.
 */
using UnityEngine;
using System;

/// <summary>
/// Touch button that scales up while pressed and raises TouchDown_Click_Event when a press that
/// began on it is released inside its bounds.
/// </summary>
public class Button : MonoBehaviour {
	public Sprite texture1;
	public Sprite texture2;
	public bool hasTexture;

	/// <summary>
	/// Set only on a press that begins inside the rectangle and cleared on release, so presses that
	/// start elsewhere never scale the button or fire the event.
	/// </summary>
	private bool isTouchDown;
	private SpriteRenderer render;

	/// <summary>
	/// Base scale read in Start; every tween targets either this value or this value plus 0.05.
	/// </summary>
	private float px;
	private float py;

	private bool isActive = true;

	public event Action TouchDown_Click_Event;

	// Use this for initialization
	void Start () {
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Utils.makeMultiresObject(transform);
		px = this.transform.localScale.x;
		py = this.transform.localScale.y;
		render = this.gameObject.GetComponent<SpriteRenderer>();
	}

	public void SetActive(bool s){
		isActive = s;
	}

	public bool GetActive(){
		return isActive;
	}
	// Update is called once per frame
	void Update () {
		if (isActive) {
			// mousePosition has its origin at the bottom left, so y is flipped to match
			// createRect; with Screen.height 720, a mouse y of 700 becomes 20.
			Vector2 touchPoint = new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			if (Input.GetMouseButtonDown (0)) {
				if (createRect ().Contains (touchPoint)) {
					isTouchDown = true;
					if (hasTexture) {
						render.sprite = texture2;
					}
					iTween.ScaleTo (gameObject, iTween.Hash ("x", px + 0.05f, "y", py + 0.05f, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
				}
			}

			if (Input.GetMouseButton (0)) {
				if (createRect ().Contains (touchPoint) && isTouchDown) {
					if (hasTexture) {
						render.sprite = texture2;
					}

					iTween.ScaleTo (gameObject, iTween.Hash ("x", px + 0.05f, "y", py + 0.05f, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
				} else {
					// Runs on every held frame where the pointer is outside or the press began
					// elsewhere, starting a tween back to base scale.
					iTween.ScaleTo (gameObject, iTween.Hash ("x", px, "y", py, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));

				}
			} else if (Input.GetMouseButtonUp (0)) {
				bool pressedHere = isTouchDown;
				if (hasTexture) {
					render.sprite = texture1;
				}
				if (isTouchDown) {
					isTouchDown = false;
					iTween.ScaleTo (gameObject, iTween.Hash ("x", px, "y", py, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
				}
				if (createRect ().Contains (touchPoint) && pressedHere) {
					if (TouchDown_Click_Event != null)
						TouchDown_Click_Event ();
				}
			}
		}
	}

	private Rect createRect(){
		// The rectangle is centred on the object's screen position, with the sprite's pixel size
		// passed through Utils.getX and getY. For a width of 100 at screen x 400, it spans 350 to
		// 450. The current sprite is used, so texture2's size applies while pressed.
		return new Rect (Camera.main.WorldToScreenPoint(transform.position).x - Utils.getX(render.sprite.rect.width)/2, Screen.height - Camera.main.WorldToScreenPoint(transform.position).y - Utils.getY(render.sprite.rect.height)/2, Utils.getX(render.sprite.rect.width), Utils.getY(render.sprite.rect.height));
	}
}
