using System;

[Serializable]
public class BalloonShadow : UnityEngine.MonoBehaviour
{
    UnityEngine.Transform Anvil;
    UnityEngine.Transform Shadow;
    public virtual void Start()
    {
        this.Anvil    =    this.transform;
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
        this.Shadow.position    =    new UnityEngine.Vector3(this.Anvil.position.x, Game.OutdoorGroundPosition(this.Anvil.position.z) + 0.02f, this.Anvil.position.z);
        this.Shadow.transform.eulerAngles    =    new UnityEngine.Vector3(442.6583f, 0, 0);
    }
    public virtual void Main()
    {
    }
}
