/// <summary>
/// Every frame, keeps world z pinned to the left or right viewport edge plus offset, taken at
/// viewport depth 0.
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
        UnityEngine.Vector3 tmp;
        UnityEngine.Vector3 tmp0;
        zLeftSide = UnityEngine.Camera.main.ViewportToWorldPoint(new UnityEngine.Vector3(0, 0, 0)).z;
        zRightSide = UnityEngine.Camera.main.ViewportToWorldPoint(new UnityEngine.Vector3(1, 0, 0)).z;
        if ((this.leftSide))
        {
            tmp = this.transform.position;
            tmp.z = this.offset + zLeftSide;
            this.transform.position = tmp;
        }
        else
        {
            tmp0 = this.transform.position;
            tmp0.z = this.offset + zRightSide;
            this.transform.position = tmp0;
        }

        return ;
    }

    public virtual void Main()
    {
        return ;
    }

}
