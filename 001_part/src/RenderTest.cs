/// <summary>
/// A Unity component whose constructor, Start, Update and Main have empty bodies.
/// </summary>
[System.Serializable]
public class RenderTest : UnityEngine.MonoBehaviour {
	public RenderTest() { }
	public virtual void Start() { }
	public virtual void Update() { }
	public virtual void Main() { }
}
