/*
 * At startup, finds the child named Shadow. Then, each frame after movement, keeps it on the
 * outdoor ground directly beneath the balloon at a fixed tilt.
 */
using System;

[Serializable]
public class BalloonShadow : UnityEngine.MonoBehaviour
{
    UnityEngine.Transform Balloon;
    UnityEngine.Transform Shadow;
    public virtual void Start()
    {
        this.Balloon    =    this.transform;
        // Only direct children are searched. If several are named Shadow, the last one found wins.
        // LateUpdate depends on a match existing.
        foreach(UnityEngine.Transform Child in this.transform)
        {
            if(Child.name == "Shadow")
            {
                this.Shadow    =    Child;
            }
        }
    }
    public virtual void LateUpdate()
    {
        // The ground height comes from Game.OutdoorGroundPosition at the balloon's z, lifted by
        // 0.02 so the shadow sits just above the ground surface.
        this.Shadow.position    =    new UnityEngine.Vector3(this.Balloon.position.x, Game.OutdoorGroundPosition(this.Balloon.position.z) + 0.02f, this.Balloon.position.z);
        this.Shadow.transform.eulerAngles    =    new UnityEngine.Vector3(442.6583f, 0, 0);
    }
    public virtual void Main()
    {
    }
}
