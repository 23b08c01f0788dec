/*
 * Lays out a GUI menu built from named GameObjects. Helpers switch entries of Parents and Children
 * on and off by name. ResizeTexture and ResizeText turn design coordinates and anchor codes read
 * from object names into screen positions scaled by Settings.Scale. The first layout pass
 * (FirstMenuInitialization true) records each element's design position, and later passes restore
 * those values by running index before rescaling, so elements must be visited in the same order on
 * every pass. Each laid-out element is appended to GUITexturesArray or GUITextsArray and handed to
 * VRCreateGUI, and VRSetupMenus later turns those lists into typed arrays paired by index with
 * their 3D counterparts.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;
using UnityEngine;

public partial class Menus : MonoBehaviour
{
	/// <summary>
	/// Takes the last two characters of SelectedButton when they parse as an integer, otherwise
	/// only the last one: "Button12" gives 12, while "Button3" fails on "n3" and gives 3. The name
	/// is expected to end in a digit, since int.Parse throws otherwise.
	/// </summary>
	public virtual int SelectedButtonNumber()
	{
		int part;
		return !int.TryParse(SelectedButton.Substring(SelectedButton.Length - 2, 2), out part)
			? int.Parse(SelectedButton.Substring(SelectedButton.Length - 1, 1))
			: int.Parse(SelectedButton.Substring(SelectedButton.Length - 2, 2));
	}

    /// <summary>
    /// OriginalState must be at least as long as MenuObjects; entries pair by index.
    /// </summary>
    public virtual void RestartMenus()
    {
        int i = default(int);
        for (; i < MenuObjects.Length; i++)
        {
            MenuObjects[i].SetActive(OriginalState[i]);
        }
    }

    /// <summary>
    /// Activates the first Parents entry with this name and then the first Children entry with it,
    /// so a name present in both lists turns on one object from each.
    /// </summary>
    public virtual void Sho(string MenuName)
    {
        GameObject CO = null;
        int i = default(int);
        for (; i < Parents.Length; i++)
        {
            if (MenuName == Parents[i].name)
            {
                Parents[i].SetActive(true);
                CO = Parents[i];
                break;
            }
        }
        int j = default(int);
        for (; j < Children.Length; j++)
        {
            if (MenuName == Children[j].name)
            {
                Children[j].SetActive(true);
                CO = Children[j];
                break;
            }
        }
    }

    public virtual void HoldSho(GameObject Obj)
    {
    }

    public virtual void Hid(string MenuName)
    {
        // "ALL" deactivates every entry of Parents only; Children keep their own active flags.
        if (MenuName == "ALL")
        {
            int i = default(int);
            for (; i < Parents.Length; i++)
            {
                Parents[i].SetActive(false);
            }
        }
        else
        {
            // Each list is searched separately and stops at its first match, mirroring Sho.
            int i_0 = default(int);
            for (; i_0 < Parents.Length; i_0++)
            {
                if (MenuName == Parents[i_0].name)
                {
                    Parents[i_0].SetActive(false);
                    break;
                }
            }
            int i_1 = default(int);
            for (; i_1 < Children.Length; i_1++)
            {
                if (MenuName == Children[i_1].name)
                {
                    Children[i_1].SetActive(false);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Unlike Sho, this does not stop at the first match: every Parents entry with the name is
    /// activated along with its descendants.
    /// </summary>
    public virtual void ShoRec(string MenuName)
    {
        int i = default(int);
        for (; i < Parents.Length; i++)
        {
            if (MenuName == Parents[i].name)
            {
                Parents[i].SetActive(true);
                TraverseChildren(Parents[i].transform, true);
            }
        }
    }

    public virtual void HidRec(string MenuName)
    {
        int i = default(int);
        for (; i < Parents.Length; i++)
        {
            if (MenuName == Parents[i].name)
            {
                Parents[i].SetActive(false);
                TraverseChildren(Parents[i].transform, false);
            }
        }
    }

    /// <summary>
    /// Recurses through the whole subtree, but only sets the active flag on descendants that have
    /// children of their own; leaf objects keep their flag and follow their parent's visibility in
    /// the hierarchy.
    /// </summary>
    public virtual void TraverseChildren(Transform TheParent, bool MakeActive)
    {
        foreach (Transform Child in TheParent)
        {
            if (Child.childCount != 0)
            {
                Child.gameObject.SetActive(MakeActive);
            }
            TraverseChildren(Child, MakeActive);
        }
    }

    /// <summary>
    /// Looks up in priority order: first a Child that is active in the hierarchy, then any Child,
    /// and finally a Parent, whose Transform is returned. For a Child, the GUITexture is returned
    /// if present, otherwise its GUIText. Logs and returns null when nothing matches.
    /// </summary>
    public virtual Component Get(string MenuName)
    {
        Component Comp = null;
        int i = default(int);
        for (; i < Children.Length; i++)
        {
            if (Children[i].activeInHierarchy && Children[i].name == MenuName)
            {
                if (Children[i].guiTexture)
                {
                    Comp = Children[i].guiTexture;
                }
                else
                {
                    Comp = Children[i].guiText;
                }
                return Comp;
            }
        }
        // Second pass, reached only when no active Child matched, so an inactive element with the
        // name is still found.
        i = 0;
        for (; i < Children.Length; i++)
        {
            if (Children[i].name == MenuName)
            {
                if (Children[i].guiTexture)
                {
                    Comp = Children[i].guiTexture;
                }
                else
                {
                    Comp = Children[i].guiText;
                }
                return Comp;
            }
        }
        int i_0 = default(int);
        for (; i_0 < Parents.Length; i_0++)
        {
            if (Parents[i_0].name == MenuName)
            {
                Comp = Parents[i_0].transform;
                return Comp;
            }
        }
        Debug.Log(MenuName + " not found");
        Comp = null;
        return Comp;
    }

    /// <summary>
    /// Places one GUITexture from tokens in its name, which is split on spaces: the first token is
    /// the asset name, a token in single quotes overrides it, a token starting with "S" skips the
    /// texture load, and a token like "1,-1" gives the X and Y anchors.
    /// </summary>
    public virtual void ResizeTexture(GUITexture Target)
    {
        bool GoBackUp = true;
        string[] SplitName = Target.gameObject.name.Split(new char[] { " "[0] });
        string ASSET_PATH = SplitName[0];
        // On passes after the first, the texture is cleared and is only set again by the load
        // further down.
        if (!FirstMenuInitialization)
        {
            Target.texture = null;
        }
        // EXIT and DARK become a full-screen overlay centred on the origin: on a 1136x640 screen
        // the inset is Rect(-568, -320, 1136, 640), drawn with DarkTexture.
        if (ASSET_PATH == "EXIT" || ASSET_PATH == "DARK")
        {
            Target.pixelInset = new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height);
            Target.texture = DarkTexture;
            GUITexturesArray.Add(Target);
            VRCreateGUI(Target.gameObject, true, true);
        }
        else
        {
            bool NoScale = default(bool);
            if (SplitName.Length > 1)
            {
                int i = 1;
                for (; i < SplitName.Length; i++)
                {
                    if (SplitName[i].StartsWith("S"))
                    {
                        NoScale = true;
                    }
                }
            }
            Transform posTrans = Target.transform;
            bool Searching = true;
            string[] Coords = null;
            // GoBackUp stays true, so this loops until a coordinate token is found. It scans this
            // object's name first, then each ancestor's name in turn.
            while (Searching == GoBackUp)
            {
                int i_0 = 1;
                for (; i_0 < SplitName.Length; i_0++)
                {
                    // Strips the first and last characters: "'Logo'" becomes "Logo". Ancestors'
                    // quoted tokens are checked too, until coordinates are found.
                    if (SplitName[i_0].StartsWith("'"))
                    {
                        ASSET_PATH = SplitName[i_0].Substring(1, SplitName[i_0].Length - 2);
                    }
                    string[] Parts = SplitName[i_0].Split(new char[] { ","[0] });
                    // A token whose first comma part is an integer supplies the coordinates:
                    // "1,-1" gives Coords ["1","-1"]. Every token of the name is still scanned, so
                    // the last such token in it wins.
                    if (int.TryParse(Parts[0], out _))
                    {
                        Coords = SplitName[i_0].Split(new char[] { ","[0] });
                        Searching = false;
                    }
                }
                // Moves up even in the iteration that found the coordinates; the loop test then
                // ends the search.
                posTrans = posTrans.parent;
                SplitName = posTrans.gameObject.name.Split(new char[] { " "[0] });
            }
            // For each axis, -1 anchors to the negative screen edge, 0 to the centre and 1 to the
            // positive edge. Any other value leaves that axis as restored.
            int XDir = int.Parse(Coords[0]);
            int YDir = int.Parse(Coords[1]);
            float Scale = Settings.Scale;
            if (ASSET_PATH == "MORE")
            {
                ASSET_PATH = ProcessMoreImage(Target);
            }
            Texture2D Tex = default(Texture2D);
            Vector2 PixelSize = default(Vector2);
            if (!NoScale)
            {
                // A non-English language first tries the copy under Localization/<Language>/. With
                // the "@2x~ipad" suffix it then falls back to the plain "@2x" asset, which is not
                // localized.
                if (Settings.Language != "English")
                {
                    Tex = ((Texture2D)Resources.Load("Localization/" + Settings.Language + "/" + ASSET_PATH + Settings.Suffix));
                    if (Tex == null && Settings.Suffix == "@2x~ipad")
                    {
                        Tex = ((Texture2D)Resources.Load(ASSET_PATH + "@2x"));
                    }
                }
                if (Tex == null)
                {
                    Tex = ((Texture2D)Resources.Load(ASSET_PATH + Settings.Suffix));
                    if (Tex == null && Settings.Suffix == "@2x~ipad")
                    {
                        Tex = ((Texture2D)Resources.Load(ASSET_PATH + "@2x"));
                    }
                }
                // An empty asset name skips both the error and the texture assignment.
                if (ASSET_PATH != string.Empty)
                {
                    if (Tex == null)
                    {
                        Debug.LogError("Couldn't find texture with name: " + ASSET_PATH);
                    }
                    else
                    {
                        PixelSize = new Vector2((float)Tex.width, (float)Tex.height);
                        Target.texture = Tex;
                    }
                }
            }
            // The first pass stores each design inset. Later passes read them back by
            // OriginalTextureIndex, which only advances here, so textures must be visited in the
            // first pass's order.
            if (FirstMenuInitialization)
            {
                OriginalTexturePositions.Add(Target.pixelInset);
            }
            else
            {
                Target.pixelInset = (Rect)RuntimeServices.Coerce(OriginalTexturePositions[OriginalTextureIndex], typeof(Rect));
                OriginalTextureIndex++;
            }
            // Halves are taken from the unscaled inset, before the resize below changes it.
            int HalfWidth = (int)(Target.pixelInset.width / 2);
            int HalfHeight = (int)(Target.pixelInset.height / 2);
            // Size becomes size/2*Scale: a 200-pixel-wide inset with Scale 1.5 becomes 150 wide.
            Target.pixelInset = new Rect(Target.pixelInset.x, Target.pixelInset.y, Target.pixelInset.width / 2 * Scale, Target.pixelInset.height / 2 * Scale);
            // Design space is 480x320, swapped to 320x480 in portrait.
            int BasedX = 480;
            int BasedY = 320;
            if (App.IsPortrait)
            {
                BasedX = 320;
                BasedY = 480;
            }
            int ScreenX = Screen.width;
            int ScreenY = Screen.height;
            // In VR the layout targets a virtual 480*Scale by 320*Scale screen instead of the real
            // one.
            if (IsVR)
            {
                ScreenX = (int)(480 * Scale);
                ScreenY = (int)(320 * Scale);
            }
            // Keeps the design distance from the left design edge, scaled by Scale/2. With x -470,
            // BasedX 480, Scale 2 and ScreenX 1136, the result is -568 + 10 = -558.
            if (XDir == -1)
            {
                Target.pixelInset = new Rect(-ScreenX / 2 - (-BasedX - Target.pixelInset.x) * Scale / 2, Target.pixelInset.y, Target.pixelInset.width, Target.pixelInset.height);
            }
            else if (XDir == 0)
            {
                // The centred position scales the offset (plus a quarter of the original width)
                // about the screen centre and then shifts back by a quarter of the new width.
                Target.pixelInset = new Rect((Target.pixelInset.x + HalfWidth / 2) * Scale / 2 - Target.pixelInset.width / 4, Target.pixelInset.y, Target.pixelInset.width, Target.pixelInset.height);
            }
            else if (XDir == 1)
            {
                // Mirrors the left case against the right edge, measuring from the element's far
                // side using HalfWidth and then subtracting half of the new width.
                Target.pixelInset = new Rect(ScreenX / 2 - (BasedX - Target.pixelInset.x - HalfWidth) * Scale / 2 - Target.pixelInset.width / 2, Target.pixelInset.y, Target.pixelInset.width, Target.pixelInset.height);
            }
            // Vertical placement uses the same three formulas on y, BasedY, ScreenY and
            // HalfHeight.
            if (YDir == -1)
            {
                Target.pixelInset = new Rect(Target.pixelInset.x, -ScreenY / 2 - (-BasedY - Target.pixelInset.y) * Scale / 2, Target.pixelInset.width, Target.pixelInset.height);
            }
            else if (YDir == 0)
            {
                Target.pixelInset = new Rect(Target.pixelInset.x, (Target.pixelInset.y + HalfHeight / 2) * Scale / 2 - Target.pixelInset.height / 4, Target.pixelInset.width, Target.pixelInset.height);
            }
            else if (YDir == 1)
            {
                Target.pixelInset = new Rect(Target.pixelInset.x, ScreenY / 2 - (BasedY - Target.pixelInset.y - HalfHeight) * Scale / 2 - Target.pixelInset.height / 2, Target.pixelInset.width, Target.pixelInset.height);
            }
            // The full-screen branch above passes true as the last argument to VRCreateGUI; this
            // path passes false.
            GUITexturesArray.Add(Target);
            VRCreateGUI(Target.gameObject, true, false);
        }
    }

    /// <summary>
    /// Name format "Asset x,y[,Colour]": the second token is split on commas. The first number goes
    /// to XDir, the horizontal anchor, and the second to YDir, the vertical one.
    /// Non-numeric parts set the material colour from the Colors entry whose Name matches.
    /// </summary>
    public virtual void ResizeText(GUIText Target)
    {
        bool GoBackUp = true;
        float Scale = Settings.Scale;
        string[] SplitName = Target.gameObject.name.Split(new char[] { " "[0] });
        string ASSET_PATH = SplitName[0];
        // -2 means "not given". A lone number sets only the horizontal anchor, and YDir stays
        // -2, so there is no vertical adjustment.
        int XDir = -2;
        int YDir = -2;
        if (SplitName.Length > 1)
        {
            SplitName = SplitName[1].Split(new char[] { ","[0] });
            for (int i = 0; i < SplitName.Length; i++)
            {
                if (!int.TryParse(SplitName[i], out _))
                {
                    int ColorIndex = default(int);
                    for (; ColorIndex < Colors.Length; ColorIndex++)
                    {
                        // Each matching Colors entry is applied in turn, so the last match in
                        // Colors decides the colour.
                        if (RuntimeServices.EqualityOperator(SplitName[i], Colors[ColorIndex].Name))
                        {
                            Target.material.color = Colors[ColorIndex].Col;
                        }
                    }
                }
                else
                {
                    if (XDir == -2)
                    {
                        XDir = int.Parse(SplitName[i]);
                    }
                    else
                    {
                        YDir = int.Parse(SplitName[i]);
                    }
                }
            }
        }
        // Without its own anchors, the text climbs to the nearest ancestor whose second name token
        // has a numeric second comma part, as in "Panel 1,0".
        if (XDir == -2)
        {
            Transform posTrans = Target.transform;
            bool Searching = true;
            while (Searching == GoBackUp)
            {
                if (SplitName.Length > 1 && int.TryParse(SplitName[1], out _))
                {
                    Searching = false;
                }
                else
                {
                    posTrans = posTrans.parent;
                    SplitName = posTrans.gameObject.name.Split(new char[] { " "[0] });
                    if (SplitName.Length > 1)
                    {
                        SplitName = SplitName[1].Split(new char[] { ","[0] });
                    }
                }
            }
            // Both anchors then come from that ancestor's token. A token in the text's own name
            // that has a colour but no number also satisfies this check once its second comma part
            // is numeric.
            XDir = int.Parse(SplitName[0]);
            YDir = int.Parse(SplitName[1]);
        }
        string[] Trans;
        // Each "key" in double quotes is replaced by Loc.L(key), one pair per pass until no pair
        // is left. If the key's second character is unchanged by ToUpper, the whole text is
        // uppercased: "PLAY" and "A1" are, "Play" is not.
        for (Trans = Target.text.Split(new char[] { "\""[0] }); Trans.Length > 2; Trans = Target.text.Split(new char[] { "\""[0] }))
        {
            Target.text = Target.text.Replace("\"" + Trans[1].ToString() + "\"", Loc.L(Trans[1].ToString()));
            if (Trans[1].ToString().Length > 1 && Trans[1].ToString()[1].ToString() == Trans[1].ToString()[1].ToString().ToUpper())
            {
                Target.text = Target.text.ToUpper();
            }
        }
        // Same record-then-restore scheme as the textures, with its own OriginalTextIndex, for
        // both offset and font size.
        if (FirstMenuInitialization)
        {
            OriginalTextPositions.Add(Target.pixelOffset);
            OriginalTextSizes.Add(Target.fontSize);
        }
        else
        {
            Target.pixelOffset = (Vector2)RuntimeServices.Coerce(OriginalTextPositions[OriginalTextIndex], typeof(Vector2));
            Target.fontSize = RuntimeServices.UnboxInt32(OriginalTextSizes[OriginalTextIndex]);
            OriginalTextIndex++;
        }
        // The font size follows the same halving rule: 24 with Scale 1.5 gives 18, and any
        // fraction is truncated.
        Target.fontSize = (int)(Target.fontSize * Scale / 2);
        int BasedX = 480;
        int BasedY = 320;
        if (App.IsPortrait)
        {
            BasedX = 320;
            BasedY = 480;
        }
        int ScreenX = Screen.width;
        int ScreenY = Screen.height;
        if (IsVR)
        {
            ScreenX = (int)(480 * Scale);
            ScreenY = (int)(320 * Scale);
        }
        // With no width term, a left-anchored offset x of -470, with Scale 2 and ScreenX 1136,
        // gives -568 + 10 = -558.
        if (XDir == -1)
        {
            Target.pixelOffset = new Vector2(-ScreenX / 2 - (-BasedX - Target.pixelOffset.x) * Scale / 2, Target.pixelOffset.y);
        }
        else if (XDir == 0)
        {
            // The centre anchor only scales the offset by Scale/2 about the screen centre.
            Target.pixelOffset = new Vector2(Target.pixelOffset.x * Scale / 2, Target.pixelOffset.y);
        }
        else if (XDir == 1)
        {
            // Right anchor: with x 400, BasedX 480, Scale 2 and ScreenX 1136, the result is 568 -
            // 80 = 488.
            Target.pixelOffset = new Vector2(ScreenX / 2 - (BasedX - Target.pixelOffset.x) * Scale / 2, Target.pixelOffset.y);
        }
        if (YDir == -1)
        {
            Target.pixelOffset = new Vector2(Target.pixelOffset.x, -ScreenY / 2 - (-BasedY - Target.pixelOffset.y) * Scale / 2);
        }
        else if (YDir == 0)
        {
            Target.pixelOffset = new Vector2(Target.pixelOffset.x, Target.pixelOffset.y * Scale / 2);
        }
        else if (YDir == 1)
        {
            Target.pixelOffset = new Vector2(Target.pixelOffset.x, ScreenY / 2 - (BasedY - Target.pixelOffset.y) * Scale / 2);
        }
        GUITextsArray.Add(Target);
        VRCreateGUI(Target.gameObject, false, false);
    }

    /// <summary>
    /// Puts a newline between every pair of characters: "ABC" becomes "A\nB\nC". An empty string
    /// comes back empty.
    /// </summary>
    public static string VerticalText(string TheText)
    {
        string NewText = string.Empty;
        int i = default(int);
        for (; i < TheText.Length; i++)
        {
            if (i != 0)
            {
                NewText += "\n";
            }
            NewText += TheText[i];
        }
        return NewText;
    }

    /// <summary>
    /// Every LineLength characters it looks back for the last space and puts a newline before it,
    /// keeping the space at the start of the next line; a word longer than a line stays whole.
    /// "aaa bbb ccc" with 5 gives "aaa\n bbb\n ccc".
    /// </summary>
    public virtual string BreakText(string text, int LineLength)
    {
        // After a break the scan restarts from the inserted newline. When the next window holds no
        // new space, LastIndexOf finds the space just moved. The check for a preceding '\n' stops
        // it from being broken a second time, and a space at index 0 is never used.
        for (int i = LineLength; i < text.Length; i += LineLength)
        {
            int SpaceIndex = text.LastIndexOf(" ", i);
            if (SpaceIndex > 0 && text[SpaceIndex - 1] != '\n')
            {
                text = text.Substring(0, SpaceIndex) + "\n" + text.Substring(SpaceIndex, text.Length - SpaceIndex);
                i = SpaceIndex;
            }
        }
        return text;
    }

    /// <summary>
    /// Runs synchronously up to its first yield: it spawns the rig from Resources, sets IsVR and
    /// applies the saved aiming choice, then waits five seconds before the last call.
    /// </summary>
    public static IEnumerator InitializeVR()
    {
        OVRCameraController = ((GameObject)Instantiate((GameObject)Resources.Load("VR/OVRCameraRig", typeof(GameObject)))).transform;
        IsVR = true;
        ToggleGamepadAiming(Saver.GetBoolean("GamepadAiming"));
        yield return (object)new WaitForSeconds(5);
        OVR_VrModeParms_SetAllowPowerSave(false);
    }

    /// <summary>
    /// Persists the choice under the "GamepadAiming" key, which InitializeVR reads back on the next
    /// start.
    /// </summary>
    public static void ToggleGamepadAiming(bool Set)
    {
        VRGamepadAiming = Set;
        Saver.Set("GamepadAiming", Set);
    }

    /// <summary>
    /// StartCoroutine_Auto runs InitializeVR up to its first yield before returning. IsVR and
    /// OVRCameraController are therefore already set when they are checked below.
    /// </summary>
    public virtual void SetupVR()
    {
        StartCoroutine_Auto(InitializeVR());
        if (IsVR)
        {
            Screen.lockCursor = true;
            // The eye anchors are looked for two levels below the rig's root, among the children
            // of each child.
            foreach (Transform Cam2 in OVRCameraController)
            {
                foreach (Transform Cam in Cam2)
                {
                    if (Cam.name == "LeftEyeAnchor")
                    {
                        OVRCameraLeft = Cam;
                    }
                    else if (Cam.name == "RightEyeAnchor")
                    {
                        OVRCameraRight = Cam;
                    }
                }
            }
            // Turns off this object's own camera, so only the rig's cameras render.
            GetComponent<Camera>().enabled = false;
            GUI3D = new GameObject("-GUI3D");
            GUI3D.transform.parent = GUI.transform;
            GUITexturesArray3D = new UnityScript.Lang.Array();
            GUITextsArray3D = new UnityScript.Lang.Array();
            // Materials are built from the shader source strings only to obtain the compiled
            // shaders.
            Material MyMaterial = new Material(VRTextureShaderString);
            VRTextureShader = MyMaterial.shader;
            MyMaterial = new Material(VRTextShaderString);
            VRTextShader = MyMaterial.shader;
            // The quad's collider is removed. The dot is parented to the rig on layer 7, and
            // render queue 4999 draws it after almost everything else.
            VRDot = GameObject.CreatePrimitive(PrimitiveType.Quad);
            Destroy(VRDot.collider);
            VRDot.name = "VRDot";
            VRDot.layer = 7;
            VRDot.transform.parent = OVRCameraController;
            VRDot.renderer.material = new Material(VRTextureShader);
            VRDot.renderer.sharedMaterial.renderQueue = 4999;
            Texture VrDotTex = ((Texture)Resources.Load("VR/VRDot" + Settings.Suffix));
            VRDot.renderer.sharedMaterial.mainTexture = VrDotTex;
            // Crosshair support is set up only when a "Guns" component sits on the same object;
            // VRSetupMenus relies on GunsModulePresent set here.
            if (GetComponent("Guns") != null)
            {
                GunsModulePresent = true;
                VRCrosshairParent = new GameObject("VRCrosshairParent");
                VRCrosshairParent.transform.parent = GUI3D.transform;
                VRCrosshairParent.transform.localPosition = Vector3.zero;
                VRCrosshairH = ((Texture2D)Resources.Load("VR/VRCrosshairH" + Settings.Suffix));
                VRCrosshairV = ((Texture2D)Resources.Load("VR/VRCrosshairV" + Settings.Suffix));
            }
        }
    }

    /// <summary>
    /// Walks up from Tex and returns the ancestor that sits directly under GUI. Tex must be a
    /// descendant of GUI, not GUI itself.
    /// </summary>
    public virtual GameObject VRFindMenuParent(GameObject Tex)
    {
        Transform Passed = Tex.transform;
        Transform Select = null;
        while (Passed.gameObject != GUI)
        {
            Select = Passed;
            Passed = Passed.transform.parent;
        }
        return Select.gameObject;
    }

    /// <summary>
    /// Needs SetupVR and all layout calls to have run first. The 2D lists and their 3D counterparts
    /// pair by index, so both must have been filled in the same order.
    /// </summary>
    public virtual void VRSetupMenus()
    {
        if (IsVR)
        {
            GUITextureParents = new GameObject[GUITexturesArray.length];
            GUITextures = new GUITexture[GUITexturesArray.length];
            GUITextures3D = new GameObject[GUITexturesArray.length];
            int i = default(int);
            for (; i < GUITextures.Length; i++)
            {
                GUITextures[i] = ((GUITexture)RuntimeServices.Coerce(GUITexturesArray[i], typeof(GUITexture)));
                GUITextures3D[i] = ((GameObject)RuntimeServices.Coerce(GUITexturesArray3D[i], typeof(GameObject)));
                GUITextureParents[i] = VRFindMenuParent(GUITextures[i].gameObject);
                if (GunsModulePresent)
                {
                    // Crosshair pieces are found by exact object name and moved under
                    // VRCrosshairParent, so they can be positioned as one group.
                    if (GUITextures[i].name == "GunsCrosshairH1")
                    {
                        VRCrosshairH1 = GUITextures3D[i].transform;
                        VRCrosshairH1.parent = VRCrosshairParent.transform;
                        GunsCrosshairH1 = GUITextures[i];
                    }
                    if (GUITextures[i].name == "GunsCrosshairH2")
                    {
                        VRCrosshairH2 = GUITextures3D[i].transform;
                        VRCrosshairH2.parent = VRCrosshairParent.transform;
                    }
                    if (GUITextures[i].name == "GunsCrosshairV1")
                    {
                        VRCrosshairV1 = GUITextures3D[i].transform;
                        VRCrosshairV1.parent = VRCrosshairParent.transform;
                    }
                    if (GUITextures[i].name == "GunsCrosshairV2")
                    {
                        VRCrosshairV2 = GUITextures3D[i].transform;
                        VRCrosshairV2.parent = VRCrosshairParent.transform;
                    }
                    if (GUITextures[i].name == "GunsReloadShoot")
                    {
                        VRGunsReloadShoot = GUITextures3D[i].transform;
                    }
                    if (GUITextures[i].name == "GunsReloadLookDown")
                    {
                        VRGunsReloadLookDown = GUITextures3D[i].transform;
                    }
                }
            }
            GUITextParents = new GameObject[GUITextsArray.length];
            GUITexts = new GUIText[GUITextsArray.length];
            GUITexts3D = new GameObject[GUITextsArray.length];
            GUITextsMeshes3D = new TextMesh[GUITextsArray.length];
            i = 0;
            for (; i < GUITexts.Length; i++)
            {
                GUITexts[i] = ((GUIText)RuntimeServices.Coerce(GUITextsArray[i], typeof(GUIText)));
                GUITexts3D[i] = ((GameObject)RuntimeServices.Coerce(GUITextsArray3D[i], typeof(GameObject)));
                // Caches each 3D text's TextMesh alongside it, under the same index.
                GUITextsMeshes3D[i] = ((TextMesh)GUITexts3D[i].GetComponent("TextMesh"));
                GUITextParents[i] = VRFindMenuParent(GUITexts[i].gameObject);
                if (GunsModulePresent)
                {
                    if (GUITexts[i].name == "GunsPointFont1")
                    {
                        VRPointFont1 = GUITexts3D[i].transform;
                    }
                    if (GUITexts[i].name == "GunsPointFontShadow1")
                    {
                        VRPointFontShadow1 = GUITexts3D[i].transform;
                    }
                    if (GUITexts[i].name == "GunsPointFont2")
                    {
                        VRPointFont2 = GUITexts3D[i].transform;
                    }
                    if (GUITexts[i].name == "GunsPointFontShadow2")
                    {
                        VRPointFontShadow2 = GUITexts3D[i].transform;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns a dark cube under GUI3D for fading in VR. Its collider is removed, and it is drawn on
    /// layer 7 with the VR texture shader.
    /// </summary>
    public virtual void VRSetupFade()
    {
        if (IsVR)
        {
            VRFade = (GameObject)Instantiate((GameObject)Resources.Load("VR/VRDarkCube", typeof(GameObject)));
            Destroy(VRFade.collider);
            VRFade.name = "Fade";
            VRFade.layer = 7;
            VRFade.transform.parent = GUI3D.transform;
            VRFade.renderer.material = new Material(VRTextureShader);
            // The queue follows FadeTexture's depth: a z of 5 gives 3015, and a z of 2.7 gives
            // 3012.7, truncated to 3012.
            VRFade.renderer.sharedMaterial.renderQueue = (int)(3000 + FadeTexture.transform.localPosition.z + 10);
        }
    }

    /// <summary>
    /// Only records the flag; this method does not show or hide the dot itself.
    /// </summary>
    public virtual void VRToggleDot(bool Visible)
    {
        UseVRDot = Visible;
    }
}
