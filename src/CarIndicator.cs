/*
 * Makes an object bob up and down around its starting local height while spinning steadily about
 * its own y axis.
 */
using System;

[Serializable]
public class CarIndicator : UnityEngine.MonoBehaviour
{
    float YPos;
    float Counter;
    public virtual void Start()
    {
        YPos    =    this.transform.localPosition.y;
    }
    public virtual void Update()
    {
        // The phase advances by 5 radians per second, so one full bob takes about 2π/5 ≈ 1.26
        // seconds.
        Counter += UnityEngine.Time.deltaTime * 5;
        UnityEngine.Vector3 Pos    =    this.transform.localPosition;
        // The height swings from 0.5 below to 0.5 above the height captured in Start.
        Pos.y    =    YPos + UnityEngine.Mathf.Sin(Counter) * 0.5f;
        this.transform.localPosition    =    Pos;
        // Spins at 50 degrees per second about the object's own y axis.
        this.transform.Rotate(new UnityEngine.Vector3(0, UnityEngine.Time.deltaTime * 50, 0));
    }
    public virtual void Main()
    {
    }
}
