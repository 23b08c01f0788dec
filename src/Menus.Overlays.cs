using UnityEngine;
using System.Collections;

public partial class Menus : MonoBehaviour
{
	/// <summary>
	/// Builds only while FirstMenuInitialization is set. Every object gets layer 7 and is parented
	/// to GUI3D, and LateUpdate then drives it.
	/// </summary>
	public virtual void VRCreateGUI(GameObject Target, bool IsTexture, bool IsDarkOrExit)
	{
		// If VR isn't active, don't bother.
		if (!IsVR) { return; }

		// This converts the image located at the wanted position into a 3D GUITexture.
		GameObject NewObject;
		TextMesh NewTextMesh = null;
		if (FirstMenuInitialization)
		{
			// If it's a texture,
			if (IsTexture)
			{
				// If it's not a special textured cube,
				if (!IsDarkOrExit)
				{
					// Initialize a basic quad
					NewObject = GameObject.CreatePrimitive(PrimitiveType.Quad);
				}
				else
				{
					// Otherwise, it is a darkened or exit cube, change it accordingly
					NewObject = (GameObject)(Instantiate (
						(GameObject)Resources.Load("VR/VRDarkCube", typeof(GameObject))));
				}

				// This object doesn't need a collider
				Destroy(NewObject.collider);

				// Add a collider from settings
				var TargetSplit = Target.name.Split(" "[0]);
				// Only the space-separated name tokens after the first are checked. A token
				// starting with "B" makes the quad a gaze target for the raycast in LateUpdate.
				if (TargetSplit.Length > 1) for(var IndexB = 1; IndexB < TargetSplit.Length; IndexB++)
				{
					var Tail = TargetSplit[IndexB].ToString();
					if (Tail.StartsWith("B"))
					{
						// Give it a collider
						var NewBoxCollider = (BoxCollider)NewObject.AddComponent("BoxCollider");
						NewBoxCollider.center = new Vector3(0, 0, 0);
						// The collider is almost flat so that the gaze ray hits the face of the
						// quad.
						NewBoxCollider.size = new Vector3(1, 1, 0.000001f);

						// Add a RigidBody
						var NewRigidBody = (Rigidbody)NewObject.AddComponent("Rigidbody");
						// Kinematic with no gravity, so the body stays exactly where LateUpdate
						// places it each frame.
						NewRigidBody.isKinematic = true;
						NewRigidBody.useGravity = false;
					}
				}
			}
			// It's a text
			else
			{
				NewObject = new GameObject();

				// Create a TextMesh with the same data as the GUIText
				NewObject.AddComponent("MeshRenderer");
				NewTextMesh = (TextMesh)NewObject.AddComponent("TextMesh");
				NewTextMesh.font = Target.guiText.font;
				NewTextMesh.anchor = Target.guiText.anchor;
			}
			NewObject.name = Target.name;

			// Set it's layer
			NewObject.layer = 7;

			// Set the parent
			NewObject.transform.parent = GUI3D.transform;

			// Apply the correct shader
			if (IsTexture) {NewObject.renderer.material = new Material(VRTextureShader);}
			else { NewObject.renderer.material = new Material(VRTextShader); }
			
			// Lastly, fix the renderQueue
			NewObject.renderer.sharedMaterial.renderQueue = (int)(3000 + Target.transform.localPosition.z + 10);

			// Add it to the appropriate array
			// Remember mainTexture is used for both textures and GUITexts so that's how it knows
			if (IsTexture) { GUITexturesArray3D.Add(NewObject); }
			else { NewObject.renderer.sharedMaterial.mainTexture = NewTextMesh.font.material.mainTexture; GUITextsArray3D.Add(NewObject); }
		}
	}

	// Fix GUI for VR
	public virtual void LateUpdate()
	{
		// Do stuff if VR is active
		if (IsVR)
		{
			//Activate everything needed for VR overlay
			if (Input.anyKeyDown) { Screen.lockCursor = true; }
			// The flat GUI camera is switched off so that only the 3D overlay is drawn.
			GUI3D.SetActive(true); GUICamera.SetActive(false);
			OVRCameraController.transform.position = transform.position + new Vector3(0, 0.15f, 0);
			GUI3D.transform.position = transform.position;
			transform.rotation = OVRCameraLeft.rotation;

			// Re-size everything based on scale
			var TheScale = 2.0f / Settings.Scale;

			// GUITextures, GUITextureParents and GUITextures3D must stay the same length and
			// order, since one index walks all three.
			int IndexTexture;
			// For each GUITexture...
			for (IndexTexture = 0; IndexTexture < GUITextures.Length; IndexTexture++)
			{
				// If the GUITexture and GUITextureParent are active...
				if (GUITextureParents[IndexTexture].active &&
					GUITextures[IndexTexture].gameObject.activeInHierarchy)
				{
					if (!GUITextures3D[IndexTexture].active) { GUITextures3D[IndexTexture].SetActive(true); }
					// Position it the same on the GUI3D overlay as it does on the GUI.  Yay for PixelInsets!
					var TextureBounds = GUITextures[IndexTexture].pixelInset;
					// Pixel insets are measured from the bottom-left corner but a quad pivots on
					// its centre, so half the width and height is added. For example, an inset of
					// (100, 50, 200, 100) with TheScale 2 lands at (0.4, 0.2). A GUI depth of 10
					// pulls the item 0.0005 nearer than VRMenuDistance.
					GUITextures3D[IndexTexture].transform.localPosition =
						new Vector3(TextureBounds.x, TextureBounds.y, 0.0f) * 0.001f * TheScale +
							((new Vector3(TextureBounds.width, TextureBounds.height, 0.0f) * 0.5f) * 0.001f * TheScale) +
								new Vector3(0, 0, VRMenuDistance - (GUITextures[IndexTexture].transform.localPosition.z / 20000));
					var CubeRenderer = GUITextures3D[IndexTexture].renderer;
					var CubeMaterial = GUITextures3D[IndexTexture].renderer.sharedMaterial;

					// If the GUITexture is enabled,
					if (GUITextures[IndexTexture].enabled)
					{
						// Make sure the Cube is enabled
						if (!CubeRenderer.enabled) { CubeRenderer.enabled = true; }
						// Make sure the textures are the same
						CubeMaterial.mainTexture = GUITextures[IndexTexture].texture;
						// And make sure the colors match too
						CubeMaterial.color = GUITextures[IndexTexture].color;
						// We must double the alpha as it only goes up to 0.5F for better transparency
						var Alpha = CubeMaterial.color.a * 2;
						// I'm not supposed to do it with the property I guess, so here:
						CubeMaterial.color = new Color(CubeMaterial.color.r, CubeMaterial.color.g,
							CubeMaterial.color.b, Alpha); 
					}
					// Otherwise, disable the Cube
					else
					{
						if (CubeRenderer.enabled) { CubeRenderer.enabled = false; }
					}
					// Re-scale
					// The Dark / Exit Cube & Light cube uses different scaling querks
					if (CubeMaterial.mainTexture == DarkTexture || CubeMaterial.mainTexture == LightTexture)
					{
						// The dark and light textures cover the whole view, so they get a fixed
						// size instead of one from their pixel inset.
						GUITextures3D[IndexTexture].transform.localScale = Vector3.one * 2;
					}
					// Everything else follows this procedure
					else
					{
						GUITextures3D[IndexTexture].transform.localScale = new Vector3(
							GUITextures[IndexTexture].pixelInset.width, GUITextures[IndexTexture].pixelInset.height, 1)
								* 0.001f * TheScale;
					}
					// If that didn't work... Disable the Cube
					if (CubeMaterial.mainTexture == null) { CubeRenderer.enabled = false; }
				}
				else
				{ 
					// Otherwise make sure the Cube is disabled
					if (GUITextures3D[IndexTexture].active) { GUITextures3D[IndexTexture].SetActive(false); }
				}
			}

			// GUITexts, GUITextParents, GUITexts3D and GUITextsMeshes3D share one index in the
			// same way.
			int IndexText;
			// For each GUIText...
			for (IndexText = 0; IndexText < GUITexts.Length; IndexText++)
			{
				// If the GUIText and GUITextParent are active and the GUIText is enabled...
				if (GUITextParents[IndexText].active &&
					GUITexts[IndexText].gameObject.activeInHierarchy && GUITexts[IndexText].enabled)
				{
					if (!GUITexts3D[IndexText].active) { GUITexts3D[IndexText].SetActive(true); }
					
					// Set the color same as in GUIText
					GUITexts3D[IndexText].renderer.sharedMaterial.color = GUITexts[IndexText].material.color;

					// Set line spacing same as GUIText
					GUITextsMeshes3D[IndexText].lineSpacing = GUITexts[IndexText].lineSpacing;
					// Set the Text same as GUIText
					GUITextsMeshes3D[IndexText].text = GUITexts[IndexText].text;

					// Position it just like the GUIText
					GUITexts3D[IndexText].transform.localPosition =
						new Vector3(GUITexts[IndexText].pixelOffset.x,
						            GUITexts[IndexText].pixelOffset.y, 0.0f) * 0.001f * TheScale + 
							new Vector3(0, 0, VRMenuDistance - (GUITexts[IndexText].transform.localPosition.z / 20000));

					// Set font sizes the same
					GUITextsMeshes3D[IndexText].fontSize = GUITexts[IndexText].fontSize;

					// Update the scale based on scale
					GUITexts3D[IndexText].transform.localScale = Vector3.one * 0.01f * TheScale;
				}
				else
				{
					// Otherwise, make sure this is turned off
					if (GUITexts3D[IndexText].active) { GUITexts3D[IndexText].SetActive(false); }
				}
			}

			// If the FadeTexture is on...
			if (FadeTexture.enabled)
			{
				// Turn on VRFade and set appropriate parameters
				VRFade.renderer.enabled = true;
				VRFade.transform.localScale = Vector3.one * 2;
				VRFade.transform.rotation = transform.rotation;
				VRFade.transform.localPosition =
					new Vector3(0, 0, VRMenuDistance - (FadeTexture.transform.localPosition.z / 20000));
				VRFade.renderer.sharedMaterial.color = FadeTexture.color;
				// FadeInOut never sets more than 0.5 alpha, so doubling it here gives a range of 0
				// to 1.
				var FadeAlpha = VRFade.renderer.sharedMaterial.color.a * 2;
				VRFade.renderer.sharedMaterial.color = new Color(VRFade.renderer.sharedMaterial.color.r,
                                    VRFade.renderer.sharedMaterial.color.g, VRFade.renderer.sharedMaterial.color.b, FadeAlpha); 
			}
			// Otherwise, turn VRFade off
			else
			{
				VRFade.renderer.enabled = false;
			}
			
			// CROSSHAIRS
			var RaycastGood = false;
			var RaycastButton = false;

			// Perform a Raycast in the center of the screen
			var ray = new Ray((OVRCameraLeft.position + OVRCameraRight.position) / 2,
				(GunsModulePresent && !VRDot.activeInHierarchy && GunsCrosshairH1.enabled &&
					GunsCrosshairH1.gameObject.activeInHierarchy && IsController && VRGamepadAiming) ?
						VRCrosshairParent.transform.forward : OVRCameraLeft.forward);
			var hit = new RaycastHit();
			// With the dot, items further than 12 units are not hit.
			if (Physics.Raycast(ray, out hit, (UseVRDot) ? 12 : Mathf.Infinity))
			{
				// Layer 7 is the layer VRCreateGUI gives every 3D overlay object, so only overlay
				// items that got a collider count as buttons.
				if (hit.collider.gameObject.layer == 7)
				{
					RaycastButton = true;
				}
				else
				{
					RaycastGood = true;
				}
			}

			// If we're using the VRDot,
			if (UseVRDot || RaycastButton)
			{
				// Turn on the VRDot and adjust its scale
				VRCrosshairParent.SetActive(false);
				VRDot.SetActive(true);
				VRDot.transform.localScale =
					new Vector3(4 * Settings.Scale, 4 * Settings.Scale, 1.0f) * 0.001f * TheScale;
				VRDot.transform.position =
					(OVRCameraLeft.position + OVRCameraRight.position) / 2;
				VRDot.transform.rotation = transform.rotation;
				if (!RaycastButton)
				{
					// Keep moving the VRDot forward until it meets the old VRMenuDistance
					VRDot.transform.Translate(new Vector3(0,0,VRMenuDistance));
					// Each step moves the dot 0.01 along its own forward, for at most 30 steps
					// (0.3 in all). Only the world z is compared with transform.z +
					// VRMenuDistance.
					for (var Attempts = 0; Attempts < 30 &&
					     VRDot.transform.position.z < transform.position.z + VRMenuDistance;
					     VRDot.transform.Translate(0, 0, 0.01f)) { Attempts++; }
				}
				else
				{
					VRDot.transform.position = hit.point;
				}

				// If we hit a button, let it know the hit has been made
				if (RaycastButton)
				{
					LitButton = hit.collider.gameObject;
					// GUITextures3D and GUITextures are parallel arrays, so the same index reaches
					// the flat GUITexture that gets highlighted.
					for (IndexText = 0; IndexText < GUITextures3D.Length; IndexText++)
					{
						if (GUITextures3D[IndexText] == LitButton)
						{
							HighlightButton(GUITextures[IndexText].gameObject);
						}
					}
				}
				else { LitButton = null; }
			}
			// If we're not using the VRDot, turn it off
			else
			{
				VRDot.SetActive(false);
				LitButton = null;
			}
			
			if (GunsModulePresent && !VRDot.activeInHierarchy)
			{
				if (GunsCrosshairH1.enabled && GunsCrosshairH1.gameObject.activeInHierarchy)
				{
					// When the first raycast missed, hit.point is still the zero vector from its
					// default construction.
					var Distance = Vector3.Distance(transform.position, hit.point);
					VRCrosshairParent.SetActive(true);
					if (!IsController || !VRGamepadAiming)
					{
						VRCrosshairParent.transform.rotation = transform.rotation;
						if (RaycastGood)
						{
							// Position everything
							VRCrosshairParent.transform.position = hit.point;
							// Scaling by distance keeps the crosshair at the same apparent size
							// wherever the ray lands.
							VRCrosshairParent.transform.localScale = Vector3.one * Distance;
							VRCrosshairH1.transform.localPosition = 
								new Vector3(VRCrosshairH1.transform.localPosition.x,
                                            VRCrosshairH1.transform.localPosition.y, 0);
							VRCrosshairH2.transform.localPosition =
								new Vector3(VRCrosshairH2.transform.localPosition.x,
								            VRCrosshairH2.transform.localPosition.y, 0);
							VRCrosshairV1.transform.localPosition =
								new Vector3(VRCrosshairV1.transform.localPosition.x,
								            VRCrosshairV1.transform.localPosition.y, 0);
							VRCrosshairV2.transform.localPosition =
								new Vector3(VRCrosshairV2.transform.localPosition.x,
								            VRCrosshairV2.transform.localPosition.y, 0);
							// The texture loop above set this scale from the pixel inset this frame,
							// so it does not compound. The factor is 2 / Distance^0.2, which is
							// exactly 1 at a distance of 32 and greater than 1 at nearer hits.
							VRCrosshairH1.transform.localScale =
								(2*VRCrosshairH1.transform.localScale) / Mathf.Pow(Distance, 0.2F);
							VRCrosshairH2.transform.localScale =
								(2*VRCrosshairH2.transform.localScale) / Mathf.Pow(Distance, 0.2F);
							VRCrosshairV1.transform.localScale =
								(2*VRCrosshairV1.transform.localScale) / Mathf.Pow(Distance, 0.2F);
							VRCrosshairV2.transform.localScale =
								(2*VRCrosshairV2.transform.localScale) / Mathf.Pow(Distance, 0.2F);
							VRCrosshairH1.renderer.sharedMaterial.mainTexture = VRCrosshairH;
							VRCrosshairH2.renderer.sharedMaterial.mainTexture = VRCrosshairH;
							VRCrosshairV1.renderer.sharedMaterial.mainTexture = VRCrosshairV;
							VRCrosshairV2.renderer.sharedMaterial.mainTexture = VRCrosshairV;
						}
					}
					else
					{
						VRCrosshairParent.transform.localPosition = Vector3.zero;
						VRCrosshairParent.transform.rotation = transform.rotation;
						// Keeps the gamepad crosshair within 31 degrees of the head direction. The
						// crosshair rotation from the last frame is the goal.
						VRCrosshairParent.transform.rotation = Quaternion.RotateTowards(
                            transform.rotation, CrosshairRotationLastFrame, 31);
						var RevisedRay = new Ray((OVRCameraLeft.position + OVRCameraRight.position) / 2,
                                            VRCrosshairParent.transform.forward);
						var RevisedHit = new RaycastHit();
						// The revised aim is used only when the revised ray did not hit a button.
						if (Physics.Raycast(RevisedRay, out RevisedHit, Mathf.Infinity) &&
						    RevisedHit.collider.gameObject.layer != 7)
						{
							// Position everything
							Distance = Vector3.Distance(transform.position, RevisedHit.point);
							VRCrosshairParent.transform.localScale = Vector3.one * Distance;
							VRCrosshairH1.transform.localPosition =
								new Vector3(VRCrosshairH1.transform.localPosition.x,
								            VRCrosshairH1.transform.localPosition.y, 0);
							VRCrosshairH2.transform.localPosition =
								new Vector3(VRCrosshairH2.transform.localPosition.x,
								            VRCrosshairH2.transform.localPosition.y, 0);
							VRCrosshairV1.transform.localPosition =
								new Vector3(VRCrosshairV1.transform.localPosition.x,
								            VRCrosshairV1.transform.localPosition.y, 0);
							VRCrosshairV2.transform.localPosition =
								new Vector3(VRCrosshairV2.transform.localPosition.x,
								            VRCrosshairV2.transform.localPosition.y, 0);
							
							VRCrosshairH1.transform.position = VRCrosshairH1.transform.position +
								(RevisedHit.point - transform.position);
							VRCrosshairH2.transform.position = VRCrosshairH2.transform.position +
								(RevisedHit.point - transform.position);
							VRCrosshairV1.transform.position = VRCrosshairV1.transform.position +
								(RevisedHit.point - transform.position);
							VRCrosshairV2.transform.position = VRCrosshairV2.transform.position +
								(RevisedHit.point - transform.position);

							VRCrosshairH1.transform.localScale =
								(2*VRCrosshairH1.transform.localScale) / Mathf.Pow(Distance, 0.2F);
							VRCrosshairH2.transform.localScale =
								(2*VRCrosshairH2.transform.localScale) / Mathf.Pow(Distance, 0.2F);
							VRCrosshairV1.transform.localScale =
								(2*VRCrosshairV1.transform.localScale) / Mathf.Pow(Distance, 0.2F);
							VRCrosshairV2.transform.localScale =
								(2*VRCrosshairV2.transform.localScale) / Mathf.Pow(Distance, 0.2F);
							VRCrosshairH1.renderer.sharedMaterial.mainTexture = VRCrosshairH;
							VRCrosshairH2.renderer.sharedMaterial.mainTexture = VRCrosshairH;
							VRCrosshairV1.renderer.sharedMaterial.mainTexture = VRCrosshairV;
							VRCrosshairV2.renderer.sharedMaterial.mainTexture = VRCrosshairV;
						}
						
						// Finally, perform the rotation of the crosshair relative to the camera
						// (little built-in aim assist to keep crosshair in screen)
						var AdditionalRotationTargetX = 1;
						// Squaring the axis loses its sign, so the direction is kept separately.
						// Squaring gives fine control near the centre: an axis of 0.5 turns 0.175
						// degrees per frame, and full deflection turns 0.7 degrees.
						if (!(ControllerAxis(3) >= 0))
							AdditionalRotationTargetX = -1;
						var AdditionalRotationTargetY = 1;
						if (!(ControllerAxis(2) >= 0))
							AdditionalRotationTargetY = -1;
						// Stored here and used as the target of RotateTowards on the next frame.
						CrosshairRotationLastFrame = VRCrosshairParent.transform.rotation *
							Quaternion.Euler(Mathf.Pow(ControllerAxis(3), 2) * AdditionalRotationTargetX * 0.7F,
								             Mathf.Pow(ControllerAxis(2), 2) * AdditionalRotationTargetY * 0.7F, 0);
						if (RevisedHit.collider != null) VRCrosshairParent.transform.LookAt(RevisedHit.point, transform.up);
					}
				}

				// Re-position the Points Font and Shadow
				VRPointFont1.transform.position = VRPointFontPosition1;
				VRPointFontShadow1.transform.position = VRPointFontPosition1;
				VRPointFont2.transform.position = VRPointFontPosition2;
				VRPointFontShadow2.transform.position = VRPointFontPosition2; 
				
				// Animate it back to the user
				VRPointFontPosition1.y += Time.deltaTime * 3.5F;
				VRPointFontPosition2.y += Time.deltaTime * 3.5F;

				VRPointFont1.transform.localScale = Vector3.one * 
					Vector3.Distance(transform.position, VRPointFontPosition1) * 0.01F * TheScale;
				VRPointFontShadow1.transform.localScale = Vector3.one * 
					Vector3.Distance(transform.position, VRPointFontPosition1) * 0.01F * TheScale;
				VRPointFont2.transform.localScale = Vector3.one * 
					Vector3.Distance(transform.position, VRPointFontPosition2) * 0.01F * TheScale;
				VRPointFontShadow2.transform.localScale = Vector3.one *
					Vector3.Distance(transform.position, VRPointFontPosition2) * 0.01F * TheScale;

				// Check if the reload prefab and/or the look down prefab are enabled, and position them accordingly
				// With nothing hit they stay where the overlay put them, in view
				if (RaycastGood && VRGunsReloadShoot.gameObject.activeInHierarchy)
				{
					VRGunsReloadShoot.transform.position = hit.point;
					VRGunsReloadShoot.transform.rotation = transform.rotation;
					// Raising the distance to the power 1 is the distance itself. The texture
					// loop above set the base scale this frame.
					VRGunsReloadShoot.transform.localScale = 1.3f * VRGunsReloadShoot.transform.localScale *
						Mathf.Pow(Vector3.Distance(transform.position, hit.point), 1);
				}
				else if (RaycastGood && VRGunsReloadLookDown.gameObject.activeInHierarchy)
				{
					VRGunsReloadLookDown.transform.position = hit.point;
					VRGunsReloadLookDown.transform.rotation = transform.rotation;
					VRGunsReloadLookDown.transform.localScale = 1.3f * VRGunsReloadLookDown.transform.localScale *
						Mathf.Pow(Vector3.Distance(transform.position, hit.point), 1);
				}
			}
		}
	}

	// Assign Loading Variables
	public virtual void InitializeLoading()
	{ // The presence of the Loading menu dictates the need to assign variables.
		// Without a Loading menu these fields stay unassigned, and the Loading calls below would
		// have nothing to act on.
		if (MenuParentExists("Loading"))
		{
			LoadingMenu = Get("Loading").gameObject;
			LoadingWheel = Get("LoadingWheel").guiTexture;
			LoadingText = Get("LoadingText").guiText;
			LoadingMatchText = Get("LoadingMatchText").guiText;
			LoadingExitButton = GUI.transform.Find("Loading").transform.Find("EXIT").gameObject;
			LoadingDarkButton = GUI.transform.Find("Loading").transform.Find("DARK").gameObject;
		}
	}
	// Initiate Loading
	public virtual void Loading(string TheText) // If we didn't exit, we need to be able to update the "Loading" text.
	{ // Change the text, as well as begin the wheel spinning animation.
		// Every call starts another CycleWheel coroutine.
		LoadingExitButton.SetActive(false);
		LoadingDarkButton.SetActive(false);
		LoadingText.text = TheText.ToUpper();
		StartCoroutine(CycleWheel());
	}
	public virtual void LoadingDark(string TheText)
	{ // Change the text, as well as begin the wheel spinning animation.
		LoadingExitButton.SetActive(false);
		LoadingDarkButton.SetActive(true);
		LoadingText.text = TheText.ToUpper();
		StartCoroutine(CycleWheel());
	}
	public virtual void LoadingExit(string TheText)
	{ // Change the text, as well as begin the wheel spinning animation.
		LoadingExitButton.SetActive(true);
		LoadingDarkButton.SetActive(false);
		LoadingText.text = TheText.ToUpper();
		StartCoroutine(CycleWheel());
	}
	public virtual void LoadingExit(string TheText, string MatchText)
	{ // Change the text, as well as begin the wheel spinning animation.
		LoadingExitButton.SetActive(true);
		LoadingDarkButton.SetActive(false);
		LoadingText.text = TheText.ToUpper();
		LoadingMatchText.text = MatchText.ToUpper();
		StartCoroutine(CycleWheel()); 
	}
	// Spinning wheel Animation
	public virtual IEnumerator CycleWheel()
	{
		Sho("Loading"); // Show the Loading menu
		float Counter = 0;
		// The coroutine ends on its own once the Loading menu is hidden.
		while (LoadingMenu.activeInHierarchy) // If the Loading menu is active...
		{
			// At 4 radians per second, one pulse takes about 1.57 s. The wheel ranges from 0.25 to
			// 0.75 grey, and the text ranges from 0.55 to 1.05.
			Counter += Time.deltaTime * 4; // Apply a sine wave to the wheel color each frame.
			float ColValue = (0.5F) + (Mathf.Sin(Counter) * 0.25F);
			LoadingWheel.color = new Color(ColValue, ColValue, ColValue, 0.5F);
			LoadingText.material.color = new Color(ColValue+0.3F, ColValue+0.3F, ColValue+0.3F, 0.75F);
			yield return null; // End the coroutine until the next frame.
		}
	}

	// Assign Popup Variables
	public virtual void InitializePopup()
	{ // Assign Popup Image and Text variables from both GameObject->GUITexture and GameObject->GUIText Parents.
		PopupImage = Get("PopupImage").guiTexture;
		PopupHeadText = Get("PopupHeadText").guiText;
		PopupText = Get("PopupText").guiText;
		Popup1Text = Get("Popup1Text").guiText;
		PopupTwo1Text = Get("PopupTwo1Text").guiText;
		PopupTwo2Text = Get("PopupTwo2Text").guiText;
		PopupShareHolder = GameObject.Find("PopupShare");
	}

	// Initiate Popup Screens
	public virtual void Popup(string TheHeadText, string TheText)
	{ // Show the Zero button version of the Popup menu.
		// PopupType 3 is the only type that keeps PopupShareHolder visible. See ShowPopup.
		PopupType = 0; ShoRec("PopupZero");
		ShowPopup(TheHeadText, TheText, string.Empty, false);
	}
	public virtual void Popup1(string TheHeadText, string TheText, string Instance)
	{ // Show the 1 button version of the Popup menu with standard text "OK" for the button.
		PopupType = 1; ShoRec("PopupOne"); Popup1Text.text = Loc.L("OK").ToUpper();
		ShowPopup(TheHeadText, TheText, Instance, false);
	}
	public virtual void Popup1(string TheHeadText, string TheText, string Instance, string ButtonOne)
	{ // Show the 1 button version of the Popup menu with wanted text for button (ie "Share")
		PopupType = 1; ShoRec("PopupOne"); Popup1Text.text = ButtonOne.ToUpper();
		ShowPopup(TheHeadText, TheText, Instance, false);
	}
	public virtual void Popup2(string TheHeadText, string TheText, string Instance)
	{ // Show the 2 button version of the Popup menu with standard text "Yes" and "No" for the two buttons.
		PopupType = 2; ShoRec("PopupTwo"); PopupTwo1Text.text = Loc.L("Yes").ToUpper();
		PopupTwo2Text.text = Loc.L("No").ToUpper();
		ShowPopup(TheHeadText, TheText, Instance, false);
	}
	public virtual void Popup2(string TheHeadText, string TheText, string Instance, string ButtonOne, string ButtonTwo)
	{ // Show the 2 button version of the Popup menu with wanted text for the two buttons (ie "Yes!" "No :(" )
		PopupType = 2; ShoRec("PopupTwo"); PopupTwo1Text.text = ButtonOne.ToUpper();
		PopupTwo2Text.text = ButtonTwo.ToUpper();
		ShowPopup(TheHeadText, TheText, Instance, false);
	}
	public virtual void PopupShare(string TheHeadText, string TheText, string Instance)
	{ // Show the share screen, note the speical "PopupShare" menu height.
		PopupType = 3; ShoRec("PopupShare"); 
		ShowPopup(TheHeadText, TheText, Instance, false);
	}
	
	// Show the Popup menu and begin it's sound, this only occurs by the above "Initiate Popup Screens" methods.
	public virtual void ShowPopup(string TheHeadText, string TheText, string Instance, bool DontBreakText)
	{
		if (PopupType != 3 && PopupShareHolder != null) { PopupShareHolder.SetActive(false); }
		PopupInstance = Instance;
		// Every caller passes false, so the text is always broken at PopupBreakLength.
		if (!DontBreakText) { TheText = BreakText(TheText, PopupBreakLength); } // Make sure the text gets broken.
		Sho("Popup"); // Show the Popup screen
		PopupHeadText.text = TheHeadText.ToUpper(); PopupText.text = TheText.ToUpper();
		if (BackSound != null) // Apply the Popup sound - It's a moving sound
		{
			// Uses the shared EffectsSource, which replaces any clip it was playing.
			// InitializeAudio must have run first.
			EffectsSource.clip = BackSound; EffectsSource.volume = BackVolume; EffectsSource.Play();
		}
	}
	// What happens when the popup screen is pressed, by GUIButton.
	public virtual void PopupWasPressed(string Name)
	{ // Hide the popup menu and perform corresponding actions based on the Popup screen type.
		// PopupInstance is matched by exact string, such as "Rate" from RateApp.
		if (Name == "PopupTwo1")
		{ 
			if (PopupInstance == "UnlockNotEnough")
			{
				SendMessage("ShowStore");
			}
			else if (PopupInstance == "Rate")
			{
				Flurry("RateApp,Rated,Yes");
				// Any storefront other than Google opens the Amazon link.
				if (AndroidStorefront() == AndroidStorefronts.Google)
					Application.OpenURL(GenerateGoogleLink(App.BundleID));
				else
					Application.OpenURL(GenerateAmazonLink(App.BundleID));
			}
			HidRec("Popup");
		}
		else if (Name == "PopupTwo2") 
		{ 
            if (PopupInstance == "Rate")
			{
				Flurry("RateApp,Rated,No");
			}
			HidRec("Popup");
		} 
		else if (Name == "Popup1") { HidRec("Popup"); } 
		else if (Name == "PopupShareFacebook") { HidRec("Popup"); } 
		else if (Name == "PopupShareTwitter") { HidRec("Popup"); }
	}
	public virtual void RateApp()
	{ // This is the message of the Rate App popup
		// The first button, "Rate", arrives as PopupTwo1 and opens the store.
		Menu.Popup2(Loc.L("RateHead"), Loc.L("RateBody"), "Rate", Loc.L("Rate"), Loc.L("No"));
	}

	// Fading Related Things
	public virtual void InitializeFade()
	{ // Create the GUITexture for the fade effect, used for transitioning between menus tranquilly
		var FadeParent = new GameObject("Fade");
		FadeParent.layer = GUI.layer;
		FadeParent.transform.position = new Vector3(0, 0, FadeDepth);
		// With zero x and y scale, the GUITexture is sized by its pixel inset alone.
		FadeParent.transform.localScale = new Vector3(0, 0, 1);
		FadeParent.transform.parent = GUI.transform;
		FadeTexture = (GUITexture)FadeParent.AddComponent("GUITexture");
		// The size is taken from the screen size at the time of this call.
		FadeTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		FadeTexture.texture = DarkTexture;
		VRSetupFade();

		// Additionally, set up a white overlay for flashback purposes
		LightTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		LightTexture.SetPixel(0, 0, Color.white);
		LightTexture.Apply();
	}
	// This is for fading from/to the current transparency to wanted transparency.
	public virtual IEnumerator Fade(float TargetAlpha)
	{ // Same thing but with the default speed.
		FadeTexture.texture = DarkTexture;
		FadeSpeed = 0.4f;
		// Starting and stopping by name means a new fade cancels one that is still running, since
		// every fade is started by name.
		StopCoroutine("FadeInOut");
		yield return StartCoroutine("FadeInOut", TargetAlpha);
	}
	public virtual IEnumerator Fade(float TargetAlpha, float Speed)
	{ // Starts fading to the wanted transparency with wanted speed.
		FadeTexture.texture = DarkTexture;
		FadeSpeed = Speed;
		StopCoroutine("FadeInOut");
		yield return StartCoroutine("FadeInOut", TargetAlpha);
	}
	public virtual IEnumerator FadeLight(float TargetAlpha)
	{ // Same thing but with the default speed.
		FadeTexture.texture = LightTexture;
		FadeSpeed = 0.4f;
		StopCoroutine("FadeInOut");
		yield return StartCoroutine("FadeInOut", TargetAlpha);
	}
	public virtual IEnumerator FadeLight(float TargetAlpha, float Speed)
	{ // Starts fading to the wanted transparency with wanted speed.
		FadeTexture.texture = LightTexture;
		FadeSpeed = Speed;
		StopCoroutine("FadeInOut");
		yield return StartCoroutine("FadeInOut", TargetAlpha);
	}
	public virtual IEnumerator FadeInOut(float TargetAlpha)
	{
		if (IsVR) { VRFade.renderer.sharedMaterial.mainTexture = FadeTexture.texture; }
		var CurrentAlpha = FadeTexture.color.a; // Store the CurrentAlpha
		FadeTexture.enabled = true; // FIRST, ENABLE THE OBJECT
		// IsFadingOut is set only when the alpha is rising.
		if (TargetAlpha > CurrentAlpha) { IsFadingOut = true; } // If we're trying to go outward aka fading in, prepare.
		// CurrentAlpha starts from the texture's alpha, which is already clamped to at most 0.5. A
		// target above 0.5 keeps looping after the screen is fully faded. For example, a target of
		// 1 at speed 0.4 runs for about 2.5 s, while the visible fade stops after about 1.25 s.
		// FadeSpeed must be positive, or the loop never ends.
		while (CurrentAlpha > TargetAlpha) // if the CurrentAlpha is greater than the target alpha
		{
			CurrentAlpha -= FadeSpeed * Time.deltaTime;
			// Copy the color from FadeTexture, set the clamped alpha, then apply it back.
			var Color1 = FadeTexture.color;
			var Color2 = Color1;
			var CurrentAlphaClamped = Mathf.Clamp(CurrentAlpha, 0, 0.5f);
			Color2.a = CurrentAlphaClamped;
			FadeTexture.color = Color2;
			yield return null; // Update the coroutine until next frame
		}
		while (CurrentAlpha < TargetAlpha) // if the CurrentAlpha is lower than the target alpha
		{
			CurrentAlpha += FadeSpeed * Time.deltaTime;
			// Copy the color from FadeTexture, set the clamped alpha, then apply it back.
			var Color1 = FadeTexture.color;
			var Color2 = Color1;
			var CurrentAlphaClamped = Mathf.Clamp(CurrentAlpha, 0, 0.5f);
			Color2.a = CurrentAlphaClamped;
			FadeTexture.color = Color2;
			yield return null; // Update the coroutine until next frame
		}
		// Disabled only when the target is exactly 0.
		if (TargetAlpha == 0) { FadeTexture.enabled = false; } // If we're done fading out, disable FadeTexture
		IsFadingOut = false; // We've finished, make sure this is false or BootFadeInOut will be stuck in waiting
	}

	public virtual void InitializeAudio()
	{
        EffectsSource = gameObject.AddComponent("AudioSource") as AudioSource;
		Mute = Saver.GetBoolean("Mute");
		// When not muted, the listener volume is left as it is.
		if (Mute) { AudioListener.volume = 0; }
	}

}
