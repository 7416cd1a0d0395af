/// <summary>
/// Each frame sets this object's world z to the world z of the main camera's left edge (viewport x
/// 0) or right edge (viewport x 1), plus offset, keeping x and y, so the object stays pinned to
/// that screen side as the screen width changes.
/// </summary>
[System.Serializable]
public class ScreenGuiPos : UnityEngine.MonoBehaviour
{
    public bool leftSide;
    public float offset;
    public ScreenGuiPos()
    {
        this.leftSide = true;
        return;
    }

    public virtual void Update()
    {
        float zLeftSide;
        float zRightSide;
        UnityEngine.Vector3 leftPos;
        UnityEngine.Vector3 rightPos;
        zLeftSide = UnityEngine.Camera.main.ViewportToWorldPoint(new UnityEngine.Vector3(0, 0, 0)).z;
        zRightSide = UnityEngine.Camera.main.ViewportToWorldPoint(new UnityEngine.Vector3(1, 0, 0)).z;
        if ((this.leftSide))
        {
            leftPos = this.transform.position;
            leftPos.z = this.offset + zLeftSide;
            this.transform.position = leftPos;
        }
        else
        {
            rightPos = this.transform.position;
            rightPos.z = this.offset + zRightSide;
            this.transform.position = rightPos;
        }

        return ;
    }

    public virtual void Main()
    {
        return ;
    }

}
