/*
 * Each frame, after movement, keeps a shadow under the gt transform at a fixed height, adjusted by
 * ShadowOffset, and holds it at a fixed tilt.
 */
using System;

[Serializable]
public class Anvil : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform gt;
    public UnityEngine.Transform Shadow;
    public float ShadowOffset;
    public virtual void LateUpdate()
    {
        // Only x and z follow gt, so the shadow tracks the object horizontally but stays at one
        // height however high gt rises.
        Shadow.position    =    new UnityEngine.Vector3(gt.position.x, -5.26f + ShadowOffset, gt.position.z);
        // The rotation is reset every frame so that any rotation inherited or applied elsewhere
        // cannot tip the shadow off its flat orientation.
        this.Shadow.transform.eulerAngles    =    new UnityEngine.Vector3(90, 0, 0);
    }
    public virtual void Main()
    {
    }
}
