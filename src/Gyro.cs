using UnityEngine;
using System.Collections;

// Aims the Camera: from the gyroscope when it is on, else from finger drags that no button took.
public class Gyro : MonoBehaviour {
	public static bool UseGyro;
	// Drag speed; the Settings slider gives about 1 to 2.
	public static float SwipeSensitivity;
	
	// The attitude that counts as straight ahead, taken by ReorientGyro.
	Quaternion Reference = Quaternion.identity;
	// Yaw (x) and pitch (y) in degrees from drags.
	Vector2 SwipeAim;
	
	public virtual void Awake () {
		UseGyro = SystemInfo.supportsGyroscope && !Saver.GetBoolean("GyroOff");
		Input.gyro.enabled = UseGyro;
		SwipeSensitivity = Saver.GetFloat("SwipeSensitivity");
		if (SwipeSensitivity == 0) SwipeSensitivity = 1.5f;
	}
	
	public static void ToggleGyro (bool Value) {
		UseGyro = Value;
		Input.gyro.enabled = Value;
		Saver.Set("GyroOff", !Value);
	}
	
	public static void AdjustSwipeSensitivity (float Value) {
		SwipeSensitivity = Value;
		Saver.Set("SwipeSensitivity", Value);
	}
	
	public virtual IEnumerator ReorientGyro () {
		// A gyroscope just switched on reports its first attitude a frame later.
		yield return null;
		Reference = Input.gyro.attitude;
		SwipeAim = Vector2.zero;
	}
	
	public virtual void Update () {
		if (UseGyro && SystemInfo.supportsGyroscope) {
			// The turn since the reference, in the device's right-handed axes (x right and y up
			// when held upright, z out of the screen), becomes a camera rotation for landscape
			// left: camera right is -y, camera up is x, forward is -z.
			Quaternion Turn = Quaternion.Inverse(Reference) * Input.gyro.attitude;
			transform.rotation = new Quaternion(Turn.y, -Turn.x, Turn.z, Turn.w);
		}
		else {
			// A drag across the screen's height turns by the field of view times the sensitivity.
			float DegreesPerPixel = camera.fieldOfView / Screen.height * SwipeSensitivity;
			foreach (CustomTouch Touch in Menus.Touches) {
				if (Menus.Menu.Moved(Touch)) {
					SwipeAim.x += Touch.delta.x * DegreesPerPixel;
					SwipeAim.y = Mathf.Clamp(SwipeAim.y + Touch.delta.y * DegreesPerPixel, -60, 60);
				}
			}
			transform.rotation = Quaternion.Euler(-SwipeAim.y, SwipeAim.x, 0);
		}
	}
}
