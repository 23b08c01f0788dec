using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;

public partial class Menus : UnityEngine.MonoBehaviour
{
	public virtual void CheckButtons()
	{
		//	Converts the Unity Touch class into a custom one, so modifications can be made to it
		//	The Unity Touch class is read-only and has no setter functions
		MouseTouched = false;
		if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			// A mouse press counts only when there are no touches this frame and none last frame,
			// so the frame a finger lifts (touchCount already 0) is not also read as a mouse
			// release.
			if (Input.touchCount == 0 && TouchCountLastFrame == 0)
			{
				MouseTouched = true;
			}
		}
		TouchCountLastFrame = Input.touchCount;
		if (MouseTouched == false)
		{
			Touches = new CustomTouch[Input.touchCount];
		}
		else
		{
			Touches = new CustomTouch[Input.touchCount + 1];
		}
		int TouchIndex = 0;
		for (; TouchIndex < Input.touchCount; TouchIndex++)
		{
			Touches[TouchIndex] = new CustomTouch();
			Touches[TouchIndex].fingerId = Input.GetTouch(TouchIndex).fingerId;
			Touches[TouchIndex].position = Input.GetTouch(TouchIndex).position;
			Touches[TouchIndex].phase = Input.GetTouch(TouchIndex).phase;
			Touches[TouchIndex].delta = Input.GetTouch(TouchIndex).deltaPosition;
			Touches[TouchIndex].time = Input.GetTouch(TouchIndex).deltaTime;
		}
		if (MouseTouched == true)
		{
			Touches[TouchIndex] = new CustomTouch();
			Touches[TouchIndex].fingerId = 999;
			Touches[TouchIndex].position = Input.mousePosition;
			Touches[TouchIndex].delta = Touches[TouchIndex].position - MousePositionLastFrame;
			Touches[TouchIndex].time = Time.deltaTime;
			if (Input.GetMouseButtonDown(0))
			{
				Touches[TouchIndex].phase = TouchPhase.Began;
			}
			else if (Input.GetMouseButtonUp(0))
			{
				Touches[TouchIndex].phase = TouchPhase.Ended;
			}
			else if (Input.GetMouseButton(0))
			{
				if (MousePositionLastFrame != (Vector2)Input.mousePosition)
				{
					Touches[TouchIndex].phase = TouchPhase.Moved;
				}
				else
				{
					Touches[TouchIndex].phase = TouchPhase.Stationary;
				}
			}
		}
		MousePositionLastFrame = Input.mousePosition;
		//	We don't want any touches to be processed until all fading has stopped
		if (IsFadingOut == true)
		{
			// Touches are still built while fading, so the last mouse position stays current for
			// the next frame's delta.
			Touches = new CustomTouch[0];
		}
		if (Input.GetKeyDown(KeyCode.Escape) == true)
		{
			// Escape skips all touch and controller handling this frame, after the input snapshot.
			// It goes to the back-key handler instead, which the tutorial refuses like any other button.
			if (IsTutorial == false) SendMessage("EscapeAction");
			return;
		}
		//	We'll check if something is activated
		SelectedButton = string.Empty;
		//	This loop goes through every touch
		foreach (CustomTouch Touch in Touches)
		{
			//	Have to reset this for each touch
			ReleasedTheButton = false;
			// Only the touch that owns the current press is handled; any touch may start a press
			// while TouchOnMenuButton is negative, and ReleaseButton resets it to -1.
			if (TouchOnMenuButton < 0 || TouchOnMenuButton == Touch.fingerId)
			{
				if(TouchOnMenuButton == Touch.fingerId)
				{
					RemoveTouch(Touch);
				}
				if (Touch.phase == TouchPhase.Began)
				{
					//	We'll find out what's the highest button on which the touch is located
					bool FoundScroll = false;
					int FoundCount = 0;
					GameObject[] PossibleButts = new GameObject[10];
					//	We'll check Scrollbars first
					//	(Since Scrollbars are often behind buttons)
					int ScrollIndex = 0;
					for (; ScrollIndex < Scrolls.Length; ScrollIndex++)
					{
						if (Scrolls[ScrollIndex].activeInHierarchy == true && CheckButtonTouch(Scrolls[ScrollIndex].guiTexture, -1, Touch) == true)
						{
							PossibleButts[FoundCount] = Scrolls[ScrollIndex];
							FoundCount++;
							FoundScroll = true;
							break;
						}
					}
					//	Then we check the menu buttons
					for (int i = 0; i < Buttons.Length; i++)
					{
						if (Buttons[i].activeInHierarchy == true && CheckButtonTouch(Buttons[i].guiTexture, i, Touch) == true)
						{
							PossibleButts[FoundCount] = Buttons[i];
							FoundCount++;
						}
					}
					//	Now we loop through all buttons found and find the one that is highest
					if (FoundCount > 0)
					{
						GameObject TheButt = null;
						for (int i = 0; i < FoundCount; i++)
						{
							if (TheButt == null)
							{
								TheButt = PossibleButts[i];
							}
							else
							{
								if (PossibleButts[i].transform.position.z > TheButt.transform.position.z)
								{
									TheButt = PossibleButts[i];
								}
							}
						}
						// FoundScroll must be checked first: when no scroll matched, ScrollIndex
						// equals Scrolls.Length and indexing Scrolls with it would throw. The
						// scroll is grabbed only when nothing in front of it (higher z) was hit.
						if (FoundScroll == true && TheButt == Scrolls[ScrollIndex])
						{
							TouchOnMenuButton = Touch.fingerId;
							RemoveTouch(Touch);
							ActiveScroll = Scrolls[ScrollIndex];
							// The limit list stores boxed values, so it must be unboxed as a
							// float.
							ActiveScrollLimit = RuntimeServices.UnboxSingle(ScrollsLimitArray[ScrollIndex]);
							CurrentScrollHorizontal = ScrollsDirection[ScrollIndex];
							Inertia = 0;
							// The name-based StopCoroutine only stops coroutines started by name,
							// which is why ScrollInertia is always started with a string.
							StopCoroutine("ScrollInertia");
						}
						else
						{
							TouchOnMenuButton = Touch.fingerId;
							RemoveTouch(Touch);
							HighlightedButton = TheButt;
							HighlightedButtonOriginalColor = TheButt.guiTexture.color;
							HighlightedButtonOriginalEnabled = TheButt.guiTexture.enabled;
							// The original colour and enabled state were saved just above for
							// ReleaseButton. Alpha is kept so faded buttons stay faded.
							TheButt.guiTexture.color = new Color(0.25f, 0.25f, 0.25f, TheButt.guiTexture.color.a);
							if (HighlightedButton.name == "EXIT")
							{
								float Alpha = HighlightedButton.guiTexture.color.a + 0.15f;
								Color Final = HighlightedButton.guiTexture.color;
								Final.a = Alpha;
								HighlightedButton.guiTexture.color = Final;
							}
							// Forced on for the press so hidden buttons show while held.
							// ReleaseButton restores the saved state.
							TheButt.guiTexture.enabled = true;
							SendMessage("ButtonWasTouched", HighlightedButton.name, SendMessageOptions.DontRequireReceiver);
							//	We check its children
							foreach (Transform Child in TheButt.transform)
							{
								//	We are only looking for the first Child
								HighlightedText = Child.gameObject;
								HighlightedTextOriginalColor = Child.guiText.material.color;
								Child.guiText.material.color = new Color(0.25f, 0.25f, 0.25f, 0.5f);
								break;
							}
							if (TapSound != null)
							{
								EffectsSource.clip = TapSound;
								EffectsSource.volume = TapVolume;
								EffectsSource.Play();
							}
						}
					}
				}
				else if (Touch.phase == TouchPhase.Moved)
				{
					if (ActiveScroll != null)
					{
						if (CurrentScrollHorizontal == true)
						{
							Vector3 ScrollPosition = ActiveScroll.transform.localPosition;
							ScrollPosition.x += Touch.delta.x / Screen.width;
							ActiveScroll.transform.localPosition = ScrollPosition;
							// Inertia is gathered in DPI-scaled units, so the fling speed does not
							// depend on the screen's pixel density.
							Inertia += ((Touch.delta.x / Settings.DPI) * 3f);
							ScrollPosition = ActiveScroll.transform.localPosition;
							// The drag moves by a fraction of the screen: 96 px on a 960 px wide
							// screen adds 0.1. Example clamp: limit -2, width 960, Scale 1 gives a
							// range of -1 to 0; at width 1920 it becomes -0.5 to 0.
							ScrollPosition.x = Mathf.Clamp(ScrollPosition.x, ((ActiveScrollLimit * 960 / Screen.width) * Settings.Scale / 2), 0f);
							ActiveScroll.transform.localPosition = ScrollPosition;
						}
						else
						{
							Vector3 ScrollPosition = ActiveScroll.transform.localPosition;
							ScrollPosition.y += Touch.delta.y / Screen.height;
							ActiveScroll.transform.localPosition = ScrollPosition;
							Inertia += ((Touch.delta.y / Settings.DPI) * 3f);
							ScrollPosition = ActiveScroll.transform.localPosition;
							ScrollPosition.y = Mathf.Clamp(ScrollPosition.y, 0f, ((ActiveScrollLimit * 640 / Screen.height) * Settings.Scale / 2));
							ActiveScroll.transform.localPosition = ScrollPosition;
						}
					}
				}
				else if (Touch.phase == TouchPhase.Stationary)
				{
					//	If the scroll is stationary we need to brake
					if (ActiveScroll != null)
					{
						// At 60 fps (dt about 0.0167) this keeps about 70% of the inertia per
						// frame, so a held finger stops the fling quickly.
						Inertia -= Inertia * Time.deltaTime * 18f;
					}
				}
				if (Touch.phase == TouchPhase.Ended)
				{
					//	Check if it's the same GameObject we started pressing
					if (HighlightedButton != null)
					{
						for (int i = 0; i < Buttons.Length; i++)
						{
							// Stops at the button the press started on. Other buttons under the
							// release point that come before it in the array get
							// ButtonWasUntouched.
							if (Buttons[i].activeInHierarchy == true && CheckButtonTouch(Buttons[i].guiTexture, i, Touch) == true && HighlightedButton == Buttons[i])
							{
								StartCoroutine(ButtonPress(HighlightedButton));
								break;
							}
							if (Buttons[i].activeInHierarchy == true && CheckButtonTouch(Buttons[i].guiTexture, i, Touch) == true)
							{
								SendMessage("ButtonWasUntouched", Buttons[i].name, SendMessageOptions.DontRequireReceiver);
							}
						}
					}
					if (ActiveScroll != null)
					{
						StartCoroutine("ScrollInertia", ActiveScroll);
					}
					//	Release the button
					//	The reason why we do this is so whatever message the button chosen sends will get registered
					//	Otherwise ButtonPress() would release it immediately
					if (ReleasedTheButton == false)
					{
						ReleaseButton();
					}
				}
			}
		}
		//	We'll check if the stick really presses the button
		if (ControllerButton(6) == 1 && ChosenButton != null)
		{
			if (IsVR == false)
			{
				HighlightButton(ControllerHighestButton());
			}
			StartCoroutine(ButtonPress(ChosenButton));
			//	Resets the back button to its original color
			if (ChosenButton.name == "EXIT" || ChosenButton.guiTexture.texture.name == "Back" + Settings.Suffix)
			{
				for (int i = RecentlyHighlighted.Count - 1; i >= 0; i--)
				{
					if (RecentlyHighlighted[i].activeInHierarchy == true && RecentlyHighlighted[i].guiTexture.enabled == true)
					{
						HighlightButton(RecentlyHighlighted[i]);
						break;
					}
				}
			}
		}
		//	We check the "cancel" button
		if (ControllerButton(7) == 1)
		{
			bool Success = false;
			for (int i = 0; i < Buttons.Length; i++)
			{
				if (Buttons[i].activeInHierarchy && Buttons[i].guiTexture.enabled)
				{
					if (Buttons[i].name == "EXIT")
					{
						HighlightButton(Buttons[i]);
						Success = true;
					}
					else if (Buttons[i].guiTexture.texture.name == "Back" + Settings.Suffix)
					{
						// To pick a Back button it is highlighted for a moment and kept only if
						// nothing sits in front of it. Otherwise the earlier choice, if any, is restored.
						// EXIT matches do not stop the loop.
						GameObject OriginalButton = ChosenButton;
						HighlightButton(Buttons[i]);
						if (ControllerHighestButton() == Buttons[i])
						{
							HighlightButton(Buttons[i]);
							Success = true;
							break;
						}
						if (OriginalButton != null) HighlightButton(OriginalButton);
					}
				}
			}
			if (ChosenButton != null)
			{
				if (Success == true)
				{
					StartCoroutine(ButtonPress(ChosenButton));
					//	Resets the back button to its original color
					for (int i = RecentlyHighlighted.Count - 1; i >= 0; i--)
					{
						if (RecentlyHighlighted[i].activeInHierarchy && RecentlyHighlighted[i].guiTexture.enabled)
						{
							HighlightButton(RecentlyHighlighted[i]);
							break;
						}
					}
				}
			}
		}
	}
	
	public virtual IEnumerator ButtonPress(GameObject TheButt)
	{
		if (TheButt.activeInHierarchy == false)
		{
			yield break;
		}
		SelectedButton = TheButt.name;
		//	Checks if the tutorial allows this button to be pressed
		//	If the Tutorial Variable is empty it means it's not a tutorial
		//	If the "Tutorial Allow" Variable is empty it means the player can press any button
		if (IsTutorial == false || TheButt.name == TutorialAllow || TutorialAllow == string.Empty)
		{
			//	Special Exceptions, we don't want popups to stay on the screen when exited
			if (TheButt.name == "EXIT")
			{
				//	This function should interact with the back button from the Pop-Up window
				TheButt.transform.parent.gameObject.SetActive(false);
				for (int i = RecentlyHighlighted.Count - 1; i >= 0; i--)
				{
					if (RecentlyHighlighted[i].activeInHierarchy == true && RecentlyHighlighted[i].guiTexture.enabled == true)
					{
						HighlightButton(RecentlyHighlighted[i]);
						break;
					}
				}
				if (IsTutorial == true && TheButt.name == TutorialAllow)
				{
					TutorialState++;
				}
				// The parent is hidden once now and again one frame later, so anything that
				// re-enabled it in between is hidden again. The EXIT path sends no
				// ButtonWasPressed.
				yield return null;
				TheButt.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				if (IsTutorial == true && TheButt.name == TutorialAllow)
				{
					TutorialState++;
				}
				ReleasedTheButton = true;
				ReleaseButton();
				SendMessage("ButtonWasPressed", TheButt.name);
			}
		}
	}
	
	public virtual void HighlightButton(GameObject TheButton)
	{
		ChosenButton = TheButton;
		CurrentY = ChosenButton.guiTexture.pixelInset.y;
		CurrentX = ChosenButton.guiTexture.pixelInset.x;
		// THIS NEEDS TO HAPPEN DUE TO MULTIPLE HIGHLIGHTS
		if (ControllerHighlightedButton != null)
		{
			ControllerHighlightedButton.guiTexture.color = ControllerHighlightedButtonOriginalColor;
		}
		// RecentlyHighlighted keeps each button once, most recent last. The fallback loops walk it
		// from the end to find the last still-visible button.
		for (int i = 0; i < RecentlyHighlighted.Count; i++)
		{
			if (RecentlyHighlighted[i] == ChosenButton)
			{
				RecentlyHighlighted.RemoveAt(i);
			}
		}
		RecentlyHighlighted.Add(ChosenButton);
		ControllerHighlightedButtonOriginalColor = ChosenButton.guiTexture.color;
		ChosenButton.guiTexture.color = new Color(1f, 1f, 1f, ChosenButton.guiTexture.color.a);
		ControllerHighlightedButton = ChosenButton;
	}
	
	public virtual void Highlight(string Name)
	{
		if (IsController == true)
		{
			for (int i = 0; i < Buttons.Length; i++)
			{
				if (Buttons[i].activeInHierarchy && Buttons[i].guiTexture.enabled)
				{
					if (Buttons[i].name == Name)
					{
						HighlightButton(Buttons[i]);
						HighlightButton(ControllerHighestButton());
						break;
					}
				}
			}
		}
	}
	
	public virtual IEnumerator ScrollInertia(GameObject Scroll)
	{
		while(Mathf.Abs(Inertia) > 0.02f)
		{
			if (CurrentScrollHorizontal)
			{
				Vector3 ScrollPosition = Scroll.transform.localPosition;
				ScrollPosition.x += (Inertia * Time.deltaTime * 1);
				Scroll.transform.localPosition = ScrollPosition;
				ScrollPosition = Scroll.transform.localPosition;
				ScrollPosition.x = Mathf.Clamp(ScrollPosition.x, ((ActiveScrollLimit * 960 / Screen.width) * Settings.Scale / 2), 0f);
				Scroll.transform.localPosition = ScrollPosition;
			}
			else
			{
				Vector3 ScrollPosition = Scroll.transform.localPosition;
				ScrollPosition.y += (Inertia * Time.deltaTime * 1);
				Scroll.transform.localPosition = ScrollPosition;
				ScrollPosition = Scroll.transform.localPosition;
				ScrollPosition.y = Mathf.Clamp(ScrollPosition.y, 0f, ((ActiveScrollLimit * 640 / Screen.height) * Settings.Scale / 2));
				Scroll.transform.localPosition = ScrollPosition;
			}
			// At 60 fps about 93% of the inertia survives each frame. The loop ends once its
			// magnitude is 0.02 or less.
			Inertia -= (Inertia * Time.deltaTime * 4f);
			yield return null;
		}
	}
	
	public virtual void ReleaseButton()
	{
		TouchOnMenuButton = -1;
		if (HighlightedButton != null)
		{
			HighlightedButton.guiTexture.color = HighlightedButtonOriginalColor;
			HighlightedButton.guiTexture.enabled = HighlightedButtonOriginalEnabled;
			HighlightedButton = null;
		}
		if (HighlightedText != null)
		{
			HighlightedText.guiText.material.color = HighlightedTextOriginalColor;
			HighlightedText = null;
		}
		if (ActiveScroll != null)
		{
			ActiveScroll = null;
		}
	}
	
	public virtual bool CheckButtonTouch(GUITexture TargetButton, int ButtonArraySlot, CustomTouch Touch)
	{
		//	We will check if this is a 2D or a 3D menu!
		if (IsVR == true)
		{
			// In VR the result comes only from whether the matching 3D texture is lit. With no
			// match the 2D test below still runs.
			for (int i = 0; i < GUITextures3D.Length; i++)
			{
				if (TargetButton == GUITextures[i])
				{
					if (LitButton == GUITextures3D[i])
					{
						return true;
					}
					return false;
				}
			}
		}		
		//	Screen size
		Vector2 Screen = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
		//	Button size
		Rect ButtonRect;
		ButtonRect = TargetButton.pixelInset;
		//	Temporarily assigns screen middle point
		Vector2 Middle;
		Middle = new Vector2(0,0);
		//	Get the touch zone (a scroll, slot -1, has none and takes its whole rect)
		Vector2 TouchZone = ButtonArraySlot < 0 ? new Vector2(1f, 1f) : ButtonsTouchZones[ButtonArraySlot];
		//	Gets Button Rect
		ButtonRect = TargetButton.pixelInset;
		// pixelInset is measured from the screen centre, hence the Screen/2 offsets. The negative
		// width or height branches mirror the rect so each test still runs low bound to high
		// bound.
		if (ButtonRect.width > 0 && ButtonRect.height > 0)
		{
			//	Gets Zone rect
			Middle = new Vector2(ButtonRect.width / 2 * (1 - TouchZone.x), ButtonRect.height / 2 * (1 - TouchZone.y));
			if (Touch.position.x > (Screen.x / 2 + ButtonRect.x + Middle.x) && Touch.position.x < (Screen.x / 2 + ButtonRect.x + ButtonRect.width - Middle.x) && Touch.position.y > (Screen.y / 2 + ButtonRect.y + Middle.y) && Touch.position.y < (Screen.y / 2 + ButtonRect.y + ButtonRect.height - Middle.y))
			{
				return true;
			}
		}
		else if (ButtonRect.width > 0 && ButtonRect.height <= 0)
		{
			//	Gets zone rect
			Middle = new Vector2(ButtonRect.width / 2 * (1 - TouchZone.x), -(ButtonRect.height / 2) * (1 - TouchZone.y));
			if (Touch.position.x > (Screen.x / 2 + ButtonRect.x + Middle.x) && Touch.position.x < (Screen.x / 2 + ButtonRect.x + ButtonRect.width - Middle.x) && Touch.position.y > (Screen.y / 2 + ButtonRect.y + Middle.y + ButtonRect.height) && Touch.position.y < (Screen.y / 2 + ButtonRect.y - Middle.y))
			{
				return true;
			}
		}
		else if (ButtonRect.width <= 0 && ButtonRect.height > 0)
		{
			//	Gets zone rect
			Middle = new Vector2(-(ButtonRect.width / 2) * (1 - TouchZone.x), ButtonRect.height / 2 * (1 - TouchZone.y));
			if (Touch.position.x > (Screen.x / 2 + ButtonRect.x + Middle.x + ButtonRect.width) && Touch.position.x < (Screen.x / 2 + ButtonRect.x - Middle.x) && Touch.position.y > (Screen.y / 2 + ButtonRect.y + Middle.y) && Touch.position.y < (Screen.y / 2 + ButtonRect.y + ButtonRect.height - Middle.y))
			{
				return true;
			}
		}
		else
		{
			//	Gets zone rect
			Middle = new Vector2(-(ButtonRect.width / 2) * (1 - TouchZone.x), -(ButtonRect.height / 2) * (1 - TouchZone.y));
			if (Touch.position.x > (Screen.x / 2 + ButtonRect.x + Middle.x + ButtonRect.width) && Touch.position.x < (Screen.x / 2 + ButtonRect.x - Middle.x) && Touch.position.y > (Screen.y / 2 + ButtonRect.y + Middle.y + ButtonRect.height) && Touch.position.y < (Screen.y / 2 + ButtonRect.y - Middle.y))
			{
				return true;
			}
		}
		return false;
	}
	
	public virtual void ButtonWasPressed(string Name)
	{
		//	Lets you pop up information boxes
		if (Begins("Popup"))
		{
			PopupWasPressed(Name);
		}
		else if (CustomKeyboard != null && Begins("Keyboard"))
		{
			KeyboardWasPressed(Name);
		}
		else if (Begins("MORE"))
		{
			MoreWasPressed(Name);
		}
		else if (Begins("Leaderboards"))
		{
			LeaderboardsWasPressed(Name);
		}
		else if (Begins("Login"))
		{
			LoginWasPressed(Name);
		}
		else if (Begins("Friend"))
		{
			FriendsWasPressed(Name);
		}
		else if (Begins("GameOver"))
		{
			RematchWasPressed(Name);
		}
	}
	
	public virtual IEnumerator CheckController()
	{
		// Polled every 0.25 s, so holding a direction moves the highlight at most four times a
		// second. With nothing highlighted, the first active EXIT is picked.
		while(true)
		{
			//	Check if the directional buttons are being held down
			float XAxis = ControllerAxis(0);
			float YAxis = ControllerAxis(1);
			//	Left Stick
			float LeftAxisX = ControllerAxis(2);
			float LeftAxisY = ControllerAxis(3);
			//	Variables for the current Selection in the Y-axis
			if (ChosenButton != null)
			{
				//	Determines choice
				GameObject Highest = null;
				if (LeftAxisX > 0)
				{
					Highest = ControllerHighestButton();
				}
				else if (LeftAxisX < 0)
				{
					Highest = ControllerHighestButton();
				}
				else if (LeftAxisY > 0)
				{
					Highest = ControllerHighestButton();
				}
				else if (LeftAxisY < 0)
				{
					Highest = ControllerHighestButton();
				}
				else if (YAxis > 0)
				{
					Highest = ControllerHighestButton();
				}
				else if (YAxis < 0)
				{
					Highest = ControllerHighestButton();
				}
				else if (XAxis > 0)
				{
					Highest = ControllerHighestButton();
				}
				else if (XAxis < 0)
				{
					Highest = ControllerHighestButton();
				}
				if (Highest != null)
				{
					HighlightButton(Highest);
				}
				else
				{
					//	Just so it doesn't go off the highlight limits
					if (LeftAxisX > 0)
					{
						HighlightButton(ControllerHighestButton());
					}
					else if (LeftAxisX < 0)
					{
						HighlightButton(ControllerHighestButton());
					}
					else if (LeftAxisY > 0)
					{
						HighlightButton(ControllerHighestButton());
					}
					else if (LeftAxisY < 0)
					{
						HighlightButton(ControllerHighestButton());
					}
					else if (YAxis > 0)
					{
						HighlightButton(ControllerHighestButton());
					}
					else if (YAxis < 0)
					{
						HighlightButton(ControllerHighestButton());
					}
					else if (XAxis > 0)
					{
						HighlightButton(ControllerHighestButton());
					}
					else if (XAxis < 0)
					{
						HighlightButton(ControllerHighestButton());
					}
				}
			}
			else
			{
				//	We'll find the first HighlightButton instead in higher Z,
				//	Assuming it is not disabled.
				//	Does nothing if nothing's found
				for (int i = 0; i < Buttons.Length; ++i)
				{
					if (Buttons[i].name == "EXIT" && Buttons[i].activeInHierarchy == true)
					{
						HighlightButton(Buttons[i]);
						break;
					}
				}
			}
			yield return new WaitForSeconds(0.25f);
		}
	}
	
	public virtual GameObject ControllerHighestButton()
	{
		if (ChosenButton != null)
		{
			//	Y-axis
			//	We delcare a test variable that will represent the only button with the choosen Z
			GameObject Highest;
			//	By default, such button will be HighlightedButton
			Highest = ChosenButton;
			//	Here we test the single button that is on top of everything
			for (int i = 0; i < Buttons.Length; i++)
			{
				if (Buttons[i].activeInHierarchy && Buttons[i].guiTexture.enabled)
				{
					//	Checks if curently tested button is higher (Z-axis) than
					//	the HighlightedButton
					if (Buttons[i].transform.position.z > Highest.transform.position.z)
					{
						// The probe point is the centre of the chosen button in screen pixels. The
						// result is the front-most active, enabled button covering it, or
						// ChosenButton itself.
						if (Buttons[i].guiTexture.HitTest(new Vector3((ChosenButton.guiTexture.pixelInset.x + ChosenButton.guiTexture.pixelInset.width/2) + (Screen.width/2), (ChosenButton.guiTexture.pixelInset.y + ChosenButton.guiTexture.pixelInset.height/2) + (Screen.height/2), 0)))
						{
							Highest = Buttons[i];
						}
					}
				}
			}
			return Highest;
		}
		else
		{
			return null;
		}
	}
	
	public static int ControllerButton(int Choice)
	{
		string Button = null;
		// Codes: 1 pressed this frame, 0 held, 2 released this frame, 3 not held or no controller.
		// Choice 6 is confirm and 7 is cancel.
		if (IsController == false)
		{
			return 3;
		}
		else
		{
			if (Choice == 4)
			{
				Button = "Button 5";
			}
			if (Choice == 6)
			{
				Button = "Button 0";
			}
			if (Choice == 7)
			{
				Button = "Button 1";
			}
			if (Input.GetButtonUp(Button) == true)
			{
				return 2;
			}
			else if (Input.GetButton(Button) == true)
			{
				if (Input.GetButtonDown(Button) == true)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}
			else
			{
				return 3;
			}
		}
	}
	
	//	Returns X, Y or Left Stick value
	public static float ControllerAxis(int Choice)
	{
		if (IsController == false)
		{
			return 0;
		}
		else
		{
			if (Choice == 0)
			{
				return Input.GetAxis("X Axis");
			}
			if (Choice == 1)
			{
				return Input.GetAxis("Y Axis");
			}
			// Choices 2 and 3 add the stick axis to the directional axis, so either one drives the
			// selection. Unknown choices return 0.
			if (Choice == 2)
			{
				return Input.GetAxis("X Axis") + Input.GetAxis("3rd Axis");
			}
			if (Choice == 3)
			{
				return Input.GetAxis("Y Axis") + Input.GetAxis("4th Axis");
			}
			if (Choice == 4)
			{
				return Input.GetAxis("9th Axis");
			}
			if (Choice == 5)
			{
				return Input.GetAxis("10th Axis");
			}
		}
		return 0;
	}
	
	public virtual IEnumerator InitializeMenus()
	{
		//	Resizes every GUITexture to match the current Resolution
		//	Resizes every GUIText to match the current Resolution
		//	Adds all buttons to an array
		//	Stores the original Name of each GUITexture object in an array, and appends the proper letters for pixel perfect resizing if needed
		MenusArray = new UnityScript.Lang.Array();
		ParentsArray = new UnityScript.Lang.Array();
		ChildrenArray = new UnityScript.Lang.Array();
		ButtonsArray = new UnityScript.Lang.Array();
		ButtonsTouchZonesArray = new UnityScript.Lang.Array();
		ScrollsArray = new UnityScript.Lang.Array();
		ScrollsDirectionArray = new UnityScript.Lang.Array();
		ScrollsLimitArray = new UnityScript.Lang.Array();
		GUITextsArray = new UnityScript.Lang.Array();
		GUITexturesArray = new UnityScript.Lang.Array();
		OriginalTexturePositions = new UnityScript.Lang.Array();
		OriginalTextPositions = new UnityScript.Lang.Array();
		OriginalTextSizes = new UnityScript.Lang.Array();
		//	EXIT and DARK overlays and the fade use a 1x1 black texture
		DarkTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		DarkTexture.SetPixel(0, 0, new Color(0, 0, 0, 1));
		DarkTexture.Apply();
		TraverseMenuHierarchy(GUI.transform);
		//	Awake goes on into InitializePopup and the rest at once, and they find menus by their bare names, so the lists are built before the wait
		Parents = BuiltinArray<GameObject>(ParentsArray);
		Children = BuiltinArray<GameObject>(ChildrenArray);
		Buttons = BuiltinArray<GameObject>(ButtonsArray);
		ButtonsTouchZones = BuiltinArray<Vector2>(ButtonsTouchZonesArray);
		Scrolls = BuiltinArray<GameObject>(ScrollsArray);
		ScrollsDirection = BuiltinArray<bool>(ScrollsDirectionArray);
		MenuObjects = BuiltinArray<GameObject>(MenusArray);
		OriginalMenuNames = new string[MenuObjects.Length];
		//	RestartMenus puts back the state after this setup: every first level menu hidden, everything inside them as it is now
		OriginalState = new bool[MenuObjects.Length];
		for (int i = 0; i < MenuObjects.Length; i++)
		{
			OriginalMenuNames[i] = MenuObjects[i].name;
			OriginalState[i] = MenuObjects[i].activeSelf && MenuObjects[i].transform.parent != GUI.transform;
			//	Here we remove the tags that follow the first space
			MenuObjects[i].name = MenuObjects[i].name.Split(" "[0])[0];
		}
		//	We wait 1 frame until we finish setting everything up and put everything back in place
		yield return null;
		//	We disable all object in MenusArray besides the first level Children, then:
		//	Go through every object in MenusArray and move them according to screen size and resize them
		//	KEEP IN MIND THAT WE ARE UNABLE TO RESIZE A ROOT OBJECT
		//	What we do is take this object and move (translate) all children so they're positioned accordingly
		//	What this means for you: USE EMPTY GAME OBJECTS IN THE HIERACHY OF EVERY BUTTON YOU WANT TO RESIZE
		FirstTime = true;
		ResizeMenus();
	}
	
	public virtual void ResizeMenus()
	{
		//	The first time, every first level menu is hidden (the code shows the ones it wants) and resolution changes are watched from now on
		if (FirstTime)
		{
			for (int i = 0; i < MenuObjects.Length; i++)
			{
				if (MenuObjects[i].transform.parent == GUI.transform)
				{
					MenuObjects[i].SetActive(false);
				}
			}
			StartCoroutine_Auto(DetectResolutionChanges());
		}
		FirstTime = false;
		//	Later passes restore the recorded positions instead of recording them again
		FirstMenuInitialization = false;
	}
	
	public static T[] BuiltinArray<T>(UnityScript.Lang.Array Source)
	{
		T[] Builtin = new T[Source.length];
		for (int i = 0; i < Builtin.Length; i++)
		{
			Builtin[i] = (T)Source[i];
		}
		return Builtin;
	}
	
	public virtual void ResolutionChanged()
	{
		Settings.GetScale();
		//	Same as above, but it starts with the original names of each GUITexture, because otherwise it would just add more letters
		//	Because it checks the Groups based on its name
		OriginalTextureIndex = 0;
		OriginalTextIndex = 0;
		//	We default the names first
		for (int i = 0; i < MenuObjects.Length; i++)
		{
			MenuObjects[i].name = OriginalMenuNames[i];
		}
		TraverseMenuHierarchy(GUI.transform);
		for (int i = 0; i < MenuObjects.Length; i++)
		{
			//	Here we remove the tags that follow the first space
			MenuObjects[i].name = MenuObjects[i].name.Split(" "[0])[0];
		}
	}
	
	//	Recursive function
	public virtual void TraverseMenuHierarchy(Transform Root)
	{
		foreach(Transform ThisChild in Root)
		{
			// The GUI camera is recorded but neither resized nor searched below.
			if(ThisChild.name == "-GUICamera")
			{
				GUICamera = ThisChild.gameObject;
				continue;
			}
			if(ThisChild.gameObject.GetComponent(typeof(GUITexture)) as GUITexture)
			{
				//	If it's the Fade texture, don't do anything, as it always needs to be the same size!
				//	(Unless it's the first time)
				if(FirstMenuInitialization == false && ThisChild.gameObject.name == "Fade")
				{
					continue;
				}
				ResizeTexture(ThisChild.gameObject.GetComponent(typeof(GUITexture)) as GUITexture);
				ChildrenArray.Add(ThisChild.gameObject);
				// Name tags follow the first space. "B" marks a button, with an optional ",x,y"
				// touch zone that defaults to (1,1). "S,H,limit" marks a scroll: H is horizontal,
				// anything else vertical. A scroll tag must carry both fields, or indexing fails.
				string[] NameArray = ThisChild.name.Split(" "[0]);
				//	Adds button array and sets button touch zone
				if (NameArray.Length > 1)
				{
					for (int i = 1; i < NameArray.Length; i++)
					{
						if (NameArray[i].StartsWith("B") == true)
						{
							ButtonsArray.Add(ThisChild.gameObject);
							NameArray = NameArray[i].Split(","[0]);
							if (NameArray.Length > 1)
							{
								// A zone tag needs both numbers. Example: "Play B,0.8,0.6" gives a
								// zone of (0.8, 0.6).
								ButtonsTouchZonesArray.Add(new Vector2(float.Parse(NameArray[1], CultureInfo.InvariantCulture), float.Parse(NameArray[2], CultureInfo.InvariantCulture)));
							}
							else
							{
								ButtonsTouchZonesArray.Add(new Vector2(1f, 1f));
							}
							if (ThisChild.childCount != 0)
							{
								foreach (Transform Child in ThisChild)
								{
									ChildrenArray.Add(Child.gameObject);
								}
							}
						}
						else if (NameArray[i].StartsWith("S") == true)
						{
							ScrollsArray.Add(ThisChild.gameObject);
							NameArray = NameArray[i].Split(","[0]);
							if (NameArray[1] == "H")
							{
								ScrollsDirectionArray.Add(true);
							}
							else
							{
								ScrollsDirectionArray.Add(false);
							}
							ScrollsLimitArray.Add(float.Parse(NameArray[2], CultureInfo.InvariantCulture));
						}
					}
				}
			}
			else if(ThisChild.gameObject.GetComponent(typeof(GUIText)) as GUIText)
			{
				ResizeText(ThisChild.gameObject.GetComponent(typeof(GUIText)) as GUIText);
				ChildrenArray.Add(ThisChild.gameObject);
			}
			else
			{
				ParentsArray.Add(ThisChild.gameObject);
			}
			MenusArray.Add(ThisChild.gameObject);
			TraverseMenuHierarchy(ThisChild);
		}
	}
	
	public virtual IEnumerator DetectResolutionChanges()
    {
		LastScreenWidth = Screen.width;
		LastScreenHeight = Screen.height;
		while (true)
		{
			// ResolutionChanged is sent once per change, because the stored size is updated every
			// frame.
			if (Screen.width != LastScreenWidth || Screen.height != LastScreenHeight)
			{
				SendMessage("ResolutionChanged", SendMessageOptions.DontRequireReceiver);
			}
			LastScreenWidth = Screen.width;
			LastScreenHeight = Screen.height;
			yield return null;
		}
	}
	
	public virtual bool Begins(string Name)
	{
		// The name must be strictly longer than the prefix, so a button named exactly "Popup" does
		// not match.
		if (SelectedButton.Length > Name.Length && SelectedButton.Substring(0, Name.Length) == Name)
		{
			return true;
		}
		return false;
	}
	
	public virtual bool MenuParentExists(string Name)
	{
		for (int i = 0; i < Parents.Length; ++i)
		{
			if (Parents[i].name == Name)
			{
				return true;
			}
		}
		Debug.Log(Name + "UI not set up");
		return false;
	}
}
