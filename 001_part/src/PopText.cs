/// <summary>
/// Shows queued messages one at a time on a TextMesh that pops in and shrinks out. The static Text
/// forwards to the instance stored by Start, so it works only after some PopText has started.
/// messageList, colorList and durationList are parallel queues, and index 0 holds the message on
/// screen. AddText fills them and shows a first message at once. Update counts down its duration
/// while growing the scale toward 1 at 3 per second, then shrinks it at 6 per second to 0.2, drops
/// the head and shows the next. With the queues empty it zeros the scale and disables itself until
/// AddText enables it again.
/// </summary>
[System.Serializable]
public class PopText : UnityEngine.MonoBehaviour
{
    [System.NonSerialized]
    static PopText _ThisPopText;
    UnityEngine.Transform myTransform;
    public float msgTimer;
    public int messageCount;
    public UnityScript.Lang.Array messageList;
    public UnityScript.Lang.Array colorList;
    public UnityScript.Lang.Array durationList;
    public UnityEngine.TextMesh display;
    public bool work;
    public PopText()
    {
        this.messageList = new UnityScript.Lang.Array();
        this.colorList = new UnityScript.Lang.Array();
        this.durationList = new UnityScript.Lang.Array();
        return;
    }

    public virtual void Start()
    {
        PopText._ThisPopText = this;
        this.myTransform = this.transform;
        return;
    }

    public virtual void Update()
    {
        this.messageCount = this.messageList.length;
        if (this.work)
        {
            if ((this.msgTimer > 0))
            {
                this.msgTimer -= UnityEngine.Time.deltaTime;
                if ((this.myTransform.localScale.x < 1))
                {
                    this.myTransform.localScale += new UnityEngine.Vector3(3, 3, 3) * UnityEngine.Time.deltaTime;
                }
            }
            else
            {
                this.work = false;
            }
        }
        else
        {
            if ((this.myTransform.localScale.x > 0.2F))
            {
                this.myTransform.localScale -= new UnityEngine.Vector3(6, 6, 6) * UnityEngine.Time.deltaTime;
            }
            else
            {
                if ((this.messageList.length > 0))
                {
                    // The three queues are shifted together to stay aligned.
                    this.messageList.Shift();
                    this.colorList.Shift();
                    this.durationList.Shift();
                    if ((this.messageList.length > 0))
                    {
                        this.display.text = (string) this.messageList[0];
                        this.display.renderer.material.color = (UnityEngine.Color) this.colorList[0];
                        this.msgTimer = ((float) this.durationList[0]);
                        this.work = true;
                    }
                }
                else
                {
                    this.myTransform.localScale = UnityEngine.Vector3.zero;
                    this.enabled = false;
                }
            }
        }

        return ;
    }

    public static void Text(string msg, UnityEngine.Color color, float duration, int priority)
    {
        PopText._ThisPopText.AddText(msg, color, duration, priority);
        return;
    }

    public virtual void AddText(string msg, UnityEngine.Color color, float duration, int priority)
    {
        // Priority 0 jumps the queue. With two or more messages it takes index 1, right after the
        // one on screen, and the old index 1 moves to the end, so [A, B, C] plus D gives [A, D, C,
        // B].
        if ((priority == 0))
        {
            if ((this.messageList.length > 1))
            {
                this.messageList.Add(this.messageList[1]);
                this.colorList.Add(this.colorList[1]);
                this.durationList.Add(this.durationList[1]);
                this.messageList[1] = msg;
                this.colorList[1] = color;
                this.durationList[1] = duration;
            }
            else
            {
                this.messageList.Add(msg);
                this.colorList.Add(color);
                this.durationList.Add(duration);
            }
        }
        else
        {
            this.messageList.Add(msg);
            this.colorList.Add(color);
            this.durationList.Add(duration);
        }

        // Only a message that arrives to an empty queue is shown here; later ones wait for Update.
        if ((this.messageList.length == 1))
        {
            this.display.text = (string) this.messageList[0];
            this.display.renderer.material.color = (UnityEngine.Color) this.colorList[0];
            this.msgTimer = ((float) this.durationList[0]);
            this.enabled = true;
            this.work = true;
        }

        return ;
    }

    public virtual void Main()
    {
        return ;
    }

}
